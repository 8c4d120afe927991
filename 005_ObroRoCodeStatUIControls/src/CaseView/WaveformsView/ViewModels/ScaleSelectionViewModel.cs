/*
 * Lets the user pick a display scale for one scalable waveform signal and stores the choice in a
 * shared viewer proxy rather than in this object. The constructor builds the fixed list of scale
 * options from the viewer settings for the signal's lead type and units. It subscribes to the
 * proxy's viewer-set change event. When that event fires, a scale is chosen automatically if none
 * is set yet, and bindings are told that the selection and availability may have changed.
 * Previous/next stepping moves through the options in the order the settings return them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static ObroRo.CodeStatDataModel.BusinessLogic.UnitConverter;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Interop.LifeNetViewerConfig;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
	public class ScaleSelectionViewModel : ViewModelBase
	{
		private readonly ContinuousViewerDelayedBoundProxy _viewerProxy;
		private readonly bool _isGainScale;
		private readonly ScalableSignalType _signalType;
		private readonly EnumLocalizer<IScaleInfo>[] _scaleOptions;
		private readonly IScaleInfo _standardScale;

		public ScaleSelectionViewModel(
			ViewerSettings viewerSettings,
			ContinuousViewerDelayedBoundProxy viewerProxy,
			ScalableSignalType signalType)
			: base(signalType.ToLocalizableString())
		{
			if (viewerSettings == null)
			{
				throw new ArgumentNullException("viewerSettings");
			}
			if (viewerProxy == null)
			{
				throw new ArgumentNullException("viewerProxy");
			}

			_viewerProxy = viewerProxy;
			_signalType = signalType;
			IMeasurementUnits measurementUnits = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.MeasurementUnits;

			// Wraps each scale info from the settings in a localizer labelled by its own label,
			// keeping the settings' order, which SelectAdjacent and the Can* checks rely on.
			Func<Lead_Type, Units, EnumLocalizer<IScaleInfo>[]> getScaleInfos = (lead, units) =>
				((IEnumerable)((IViewerSettings)viewerSettings).GetScaleInfos(lead, units)).Cast<IScaleInfo>().Select(s => new EnumLocalizer<IScaleInfo>(s, s.GetLabel())).ToArray();

			switch (signalType)
			{
				case ScalableSignalType.Impedance:
					_scaleOptions = getScaleInfos(Lead_Type.LEADTYPE_IMPEDANCE, Units.UNITS_OHMS);
					break;
				case ScalableSignalType.ECG:
					_scaleOptions = getScaleInfos(Lead_Type.LEADTYPE_ECG, Units.UNITS_MM_M);
					// ECG must have exactly one option whose YScale equals 1 within the given
					// tolerance, or Single throws and construction fails; that option becomes the
					// standard scale.
					_standardScale = _scaleOptions.Single(s => Math.Abs(s.Value.YScale - 1f) < 1.401e-42f).Value;
					_isGainScale = true;
					break;
				case ScalableSignalType.CO2:
					_scaleOptions = getScaleInfos(Lead_Type.LEADTYPE_CO2, measurementUnits.EtCo2.ToViewerConfigUnits());
					break;
				case ScalableSignalType.IP:
					_scaleOptions = getScaleInfos(Lead_Type.LEADTYPE_IP, measurementUnits.Pressure.ToViewerConfigUnits());
					break;
				case ScalableSignalType.Depth:
					_scaleOptions = getScaleInfos(Lead_Type.LEADTYPE_DEPTH, measurementUnits.Depth.ToViewerConfigUnits());
					break;
				default:
					throw new ArgumentOutOfRangeException("signalType");
			}

			// Dispose removes this subscription, so the proxy does not keep calling a disposed
			// model.
			_viewerProxy.IsViewerSetChanged += ViewerProxyIsViewerSetChanged;
		}

		protected override void Dispose(bool disposing)
		{
			if (IsDisposed)
			{
				return;
			}

			try
			{
				// Event handlers are only removed on explicit disposal; base.Dispose runs even if
				// that removal throws.
				if (disposing)
				{
					_viewerProxy.IsViewerSetChanged -= ViewerProxyIsViewerSetChanged;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		private void ViewerProxyIsViewerSetChanged(object sender, EventArgs e)
		{
			AutoSelectScale();
			NotifyPropertyChanged(this.GetPropertyName(x => x.SelectedScale));
			NotifyPropertyChanged(this.GetPropertyName(x => x.IsSignalAvailable));
		}

		/// <summary>
		/// Keeps an existing selection untouched; only fills in a scale when the proxy holds none
		/// that matches an option.
		/// </summary>
		private void AutoSelectScale()
		{
			if (SelectedScale != null)
			{
				return;
			}

			if (_standardScale != null)
			{
				SelectedScale = _scaleOptions.Single(s => s.Value == _standardScale);
				return;
			}

			// The configured units are read again here, so CO2 and IP signal ranges are matched in
			// the same units the options were built with.
			IMeasurementUnits measurementUnits = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.MeasurementUnits;

			switch (_signalType)
			{
				case ScalableSignalType.Impedance:
					// Impedance, like ECG in the constructor, takes the single option with YScale
					// 1; Single throws if there is none or more than one.
					SelectedScale = _scaleOptions.Single(s => Math.Abs(s.Value.YScale - 1f) < 1.401e-42f);
					return;
				case ScalableSignalType.CO2:
					double co2MinInMmHg;
					double co2MaxInMmHg;
					// The proxy reports the range in mmHg; the next two lines convert it into the
					// configured EtCO2 unit before it is matched against the scales.
					_viewerProxy.GetSignalRange(Lead_Type.LEADTYPE_CO2, out co2MinInMmHg, out co2MaxInMmHg);
					co2MinInMmHg = CO2Converter.Convert(co2MinInMmHg, ETCO2_UNITS.ETCO2_UNITS_MMHG, measurementUnits.EtCo2);
					co2MaxInMmHg = CO2Converter.Convert(co2MaxInMmHg, ETCO2_UNITS.ETCO2_UNITS_MMHG, measurementUnits.EtCo2);
					SelectedScale = SelectBestMatchingScale(co2MinInMmHg, co2MaxInMmHg);
					return;
				case ScalableSignalType.IP:
					double pressureMinInMmHg;
					double pressureMaxInMmHg;
					_viewerProxy.GetSignalRange(Lead_Type.LEADTYPE_IP, out pressureMinInMmHg, out pressureMaxInMmHg);
					pressureMinInMmHg = PressureConverter.Convert(pressureMinInMmHg, BP_UNITS.BP_UNITS_MMHG, measurementUnits.Pressure);
					pressureMaxInMmHg = PressureConverter.Convert(pressureMaxInMmHg, BP_UNITS.BP_UNITS_MMHG, measurementUnits.Pressure);
					SelectedScale = SelectBestMatchingScale(pressureMinInMmHg, pressureMaxInMmHg);
					return;
				case ScalableSignalType.Depth:
					// Depth takes the first option; this throws if the settings returned no depth
					// scales.
					SelectedScale = _scaleOptions[0];
					return;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Scores each option by how far the signal range overruns it, then by how much spare room
		/// it leaves, and returns the first lowest. Example: for a signal of 0..45, a 0..40 scale
		/// has an overrun of 5, a 0..50 scale has margin 5, and a 0..100 scale has margin 55, so
		/// 0..50 wins. On equal scores the earlier option wins because OrderBy is stable. It throws
		/// if there are no options.
		/// </summary>
		private EnumLocalizer<IScaleInfo> SelectBestMatchingScale(double signalMin, double signalMax)
		{
			IScaleInfo scale = _scaleOptions
				.Select(so => new {ScaleInfo = so, LowerDelta = signalMin - so.Value.GetLowerBound()})
				.Select(a => new {a.ScaleInfo, a.LowerDelta, UpperDelta = a.ScaleInfo.Value.GetUpperBound() - signalMax})
				.Select(a => new {a.ScaleInfo, a.LowerDelta, a.UpperDelta, LowerMargin = a.LowerDelta > 1.401298464324817e-42 ? a.LowerDelta : 0.0})
				.Select(a => new {a.ScaleInfo, a.LowerDelta, a.UpperDelta, a.LowerMargin, UpperMargin = a.UpperDelta > 1.401298464324817e-42 ? a.UpperDelta : 0.0})
				.Select(a => new {a.ScaleInfo, a.UpperDelta, a.LowerMargin, a.UpperMargin, LowerOverrun = a.LowerDelta < -1.401298464324817e-42 ? -a.LowerDelta : 0.0})
				.Select(a => new {a.ScaleInfo, a.LowerMargin, a.UpperMargin, a.LowerOverrun, UpperOverrun = a.UpperDelta < -1.401298464324817e-42 ? -a.UpperDelta : 0.0})
				.OrderBy(a => a.LowerOverrun + a.UpperOverrun)
				.ThenBy(a => a.LowerMargin + a.UpperMargin)
				.Select(a => a.ScaleInfo.Value)
				.First();

			return _scaleOptions.Single(s => s.Value == scale);
		}

		public void SelectPrevious()
		{
			SelectAdjacent(false);
		}

		public void SelectNext()
		{
			SelectAdjacent(true);
		}

		private void SelectAdjacent(bool selectNext)
		{
			EnumLocalizer<IScaleInfo> currentSelectedScale = SelectedScale;

			// Next takes the element after the current one; previous takes the last element before
			// it. Stepping past either end yields null.
			EnumLocalizer<IScaleInfo> newSelectedScale =
				selectNext
					? _scaleOptions.SkipWhile(s => s != currentSelectedScale).Skip(1).FirstOrDefault()
					: _scaleOptions.TakeWhile(s => s != currentSelectedScale).LastOrDefault();

			// Callers are expected to check CanSelectNext or CanSelectPrevious first; stepping off
			// either end throws instead of wrapping around.
			if (newSelectedScale == null)
			{
				throw new InvalidOperationException();
			}

			SelectedScale = newSelectedScale;
		}

		public bool CanSelectPrevious()
		{
			return _scaleOptions.Count() > 0 && SelectedScale != null && SelectedScale != _scaleOptions[0];
		}

		public bool CanSelectNext()
		{
			return _scaleOptions.Count() > 0 && SelectedScale != null && SelectedScale != _scaleOptions[_scaleOptions.Length - 1];
		}

		public bool IsGainScale
		{
			get { return _isGainScale; }
		}

		public ScalableSignalType SignalType
		{
			get { return _signalType; }
		}

		public bool IsSignalAvailable
		{
			get { return _viewerProxy.IsScalableSignalAvailable(_signalType); }
		}

		public IEnumerable<EnumLocalizer<IScaleInfo>> ScaleOptions
		{
			get { return _scaleOptions; }
		}

		public EnumLocalizer<IScaleInfo> SelectedScale
		{
			// The proxy is the source of truth. The match is by reference identity, so a scale the
			// proxy holds that is not one of these option instances reads as null.
			get
			{
				IScaleInfo scale = _viewerProxy.GetScale(_signalType);
				return _scaleOptions.FirstOrDefault(localized => ReferenceEquals(localized.Value, scale));
			}
			set
			{
				// A null value leaves the proxy's scale unchanged but still raises the change
				// notification.
				IScaleInfo scale = value == null ? null : value.Value;
				if (scale != null)
				{
					_viewerProxy.SetScale(_signalType, scale);
				}
				NotifyPropertyChanged("SelectedScale");
			}
		}

		/// <summary>
		/// Only ECG has a standard scale, so this is always false for other signals; for ECG it is
		/// true when no scale or any non-standard scale is selected.
		/// </summary>
		[DependsOnProperty("SelectedScale")]
		public bool IsNonStandardScaleSelected
		{
			get
			{
				EnumLocalizer<IScaleInfo> enumLocalizer = SelectedScale;
				return _standardScale != null && (enumLocalizer == null || enumLocalizer.Value != _standardScale);
			}
		}
	}
}
