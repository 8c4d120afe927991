/*
 * Holds the drawing settings shared by all grids: mode flags, the graphics target, colors and pen
 * widths from the active color scheme, and sizes in logical units scaled by a calibration factor.
 * Calibrated sizes are computed on first read and cached, with zero meaning not yet computed.
 * ResetCalibration clears every cache, while setting BoxSize clears only the box width. The factor
 * is 1 when printing and otherwise comes from the calibration setting for the graphics resolution,
 * so Graphics and IsPrinting should be set before any size is read.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using ObroRo.CSS.Renderer;
using ObroRo.CSS.Renderer.ComTypes;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Calibration.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;
using ObroRo.TrueCPRViewCtrl.Properties;

namespace ObroRo.TrueCPRViewCtrl
{
	[DebuggerDisplay("Parameters")]
	internal class ViewerParameters
	{
		/// <summary>
		/// Base lengths before calibration; the Hm properties multiply them by CalibrationFactor.
		/// </summary>
		private const int LongLugLength = 200;
		private const int ShortLugLength = 75;
		private const int GapBetweenGrids = 250;
		private const float BasePenWidth = 25;

		/// <summary>
		/// BoxSize defaults to BoxSize5Mm, and box height always uses BoxSize5Mm whatever BoxSize
		/// is.
		/// </summary>
		internal const int BoxSize5Mm = 500;
		internal const int BoxSize4Mm = 400;

		/// <summary>
		/// Unscaled font sizes; the getters multiply them by CalibrationFactor on every read.
		/// </summary>
		private const float DefaultLabelFontSize = 400;
		private const float DefaultSmallLabelFontSize = 300;

		/// <summary>
		/// Set once in the constructor, so later changes to the depth unit setting do not reach
		/// GetWaveformLabel.
		/// </summary>
		private readonly bool _isDepthInCm;

		private int _boxSize;
		private float _labelFontSize;
		private float _smallLabelFontSize;

		/// <summary>
		/// Captured when Graphics is set and used for the calibration lookup.
		/// </summary>
		private int _resolutionWidth;
		private int _resolutionHeight;

		private IGraphics _graphics;

		private double _calibrationFactor;
		private double _longLugLengthHm;
		private double _shortLugLengthHm;
		private double _gapBetweenGridsHm;
		private double _boxWidthCalibratedHm;
		private double _boxHeightCalibratedHm;

		/// <summary>
		/// Looked up from the application-wide service locator when the instance is created.
		/// </summary>
		private readonly IFeatureSpecificSettings _settings = CSS.ToolBox.ServiceLocator.ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings;

		internal ViewerParameters()
		{
			BoxSize = BoxSize5Mm;
			LabelFontSize = DefaultLabelFontSize;
			SmallLabelFontSize = DefaultSmallLabelFontSize;
			_isDepthInCm = Settings.MeasurementUnits.Depth == DEPTH_UNITS.DEPTH_UNITS_CM;
		}

		internal int BoxSize
		{
			get { return _boxSize; }
			set
			{
				// Zero makes BoxWidthCalibratedHm recompute from the new size; the box height
				// cache is not touched.
				_boxWidthCalibratedHm = 0; //force recalculation
				_boxSize = value;
			}
		}

		internal IFeatureSpecificSettings Settings
		{
			get { return _settings; }
		}

		internal float LabelFontSize
		{
			// The setter stores the unscaled size and the getter scales it; for example, 400 at
			// factor 1.5 reads as 600.
			get { return (float) (_labelFontSize*CalibrationFactor); }
			set { _labelFontSize = value; }
		}

		internal float SmallLabelFontSize
		{
			get { return (float) (_smallLabelFontSize*CalibrationFactor); }
			set { _smallLabelFontSize = value; }
		}

		internal double DateTimeAdjustmentDays { get; set; }

		private IColorScheme ColorScheme
		{
			get
			{
				// Chosen on every read, so switching IsPrinting changes every color and width
				// property at once.
				return IsPrinting ? Settings.PrintColorSchemasConfig.ActiveScheme : Settings.DisplayColorSchemasConfig.ActiveScheme;
			}
		}

		internal Color FrameColor
		{
			// Summary mode uses the grid color for the frame, otherwise the scheme's fore color.
			get { return IsSummary ? GridColor : ColorScheme.ForeColor; }
		}

		internal Color TimemarksFontColor
		{
			get { return IsSummary ? Pens.Black.Color : ColorScheme.ForeColor; }
		}

		internal Color DepthWaveformColor
		{
			get { return ColorScheme.GetColor(Lead_Type.LEADTYPE_DEPTH); }
		}

		internal float DepthWaveformWidth
		{
			// Scheme widths are multiplied by BasePenWidth; a width of 2 gives a 50-unit pen.
			get { return ColorScheme.GetWidth(Lead_Type.LEADTYPE_DEPTH) * BasePenWidth; }
		}

		internal Color RateWaveformColor
		{
			get { return ColorScheme.GetColor(Lead_Type.COMPRESSION_RATE); }
		}

		internal float RateWaveformWidth
		{
			get { return ColorScheme.GetWidth(Lead_Type.COMPRESSION_RATE) * BasePenWidth; }
		}

		internal Color ForceWaveformColor
		{
			get { return ColorScheme.GetColor(Lead_Type.LEADTYPE_FORCE); }
		}

		internal float ForceWaveformWidth
		{
			get { return ColorScheme.GetWidth(Lead_Type.LEADTYPE_FORCE) * BasePenWidth; }
		}

		internal Color ChestHeightXDimensionWaveformColor
		{
			get { return ColorScheme.GetColor(Lead_Type.LEADTYPE_XCOMPRESSION); }
		}

		internal float ChestHeightXDimensionWaveformWidth
		{
			get { return ColorScheme.GetWidth(Lead_Type.LEADTYPE_XCOMPRESSION) * BasePenWidth; }
		}

		internal Color ChestHeightHMethodWaveformColor
		{
			get { return ColorScheme.GetColor(Lead_Type.LEADTYPE_HOMELINE); }
		}

		internal float ChestHeightHMethodWaveformWidth
		{
			get { return ColorScheme.GetWidth(Lead_Type.LEADTYPE_HOMELINE) * BasePenWidth; }
		}

		internal Color GridColor
		{
			get { return ColorScheme.GridColor; }
		}

		internal Color LabelColor
		{
			get { return ColorScheme.ForeColor; }
		}

		internal Color BackColor
		{
			get { return ColorScheme.BackColor; }
		}

		internal Color GoalColor
		{
			get { return ColorScheme.TargetZoneColor; }
		}

		internal Color RecoilIndicationColor
		{
			get { return ColorScheme.RecoilIndicatorColor; }
		}

		internal Color PauseIndicationColor
		{
			get { return ColorScheme.PauseIndicatorColor; }
		}

		internal bool DrawDots { get; set; }

		internal bool IsPrinting { get; set; }

		internal bool IsSummary { get; set; }

		internal IGraphics Graphics
		{
			get { return _graphics; }
			set
			{
				_graphics = value;
				// The value's Resolution is read immediately, so Graphics must not be set to null.
				_resolutionWidth = _graphics.Resolution.Width;
				_resolutionHeight = _graphics.Resolution.Height;
			}
		}

		internal double CalibrationFactor
		{
            get
            {
	            // Zero means not yet computed. The setting's CalFactor is divided by 10000, and a
	            // missing setting gives 1.
	            if (_calibrationFactor == 0)
	            {
		            if (IsPrinting)
		            {
			            _calibrationFactor = 1;
		            }
		            else
		            {
			            ICalibrationSetting setting = Settings.Calibration.GetCalibrationSetting(_resolutionWidth, _resolutionHeight);
			            _calibrationFactor = (setting == null) ? 1 : (setting.CalFactor / 10000);
		            }
	            }
	            return _calibrationFactor;
            }
        }

		internal double LongLugLengthHm
		{
			get
			{
				// Cached on first read; for example, factor 1.5 gives 300.
				return _longLugLengthHm == 0 ? _longLugLengthHm = LongLugLength * CalibrationFactor : _longLugLengthHm;
			}
		}

		internal double ShortLugLengthHm
		{
			get
			{
				return _shortLugLengthHm == 0 ? _shortLugLengthHm = ShortLugLength * CalibrationFactor : _shortLugLengthHm;
			}
		}

		internal double GapBetweenGridsHm
		{
			get
			{
				return _gapBetweenGridsHm == 0 ? _gapBetweenGridsHm = GapBetweenGrids * CalibrationFactor : _gapBetweenGridsHm;
			}
		}

		internal double BoxWidthCalibratedHm
		{
			get
			{
                // BoxSize times the factor; for example, BoxSize4Mm at factor 1 gives 400.
                return _boxWidthCalibratedHm == 0 ? _boxWidthCalibratedHm = BoxSize * CalibrationFactor : _boxWidthCalibratedHm;
			}
		}

		internal double BoxHeightCalibratedHm
		{
			get
			{
                return _boxHeightCalibratedHm == 0 ? _boxHeightCalibratedHm = BoxSize5Mm * CalibrationFactor : _boxHeightCalibratedHm;
			}
		}

		internal int HorizontalBoxCount { get; set; }

		/// <summary>
		/// Rate, RecoilIndication and Force return fixed labels. The other listed channels fill
		/// their format with the cm or inch unit name, and any other channel throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		internal string GetWaveformLabel(TrueCPRChannel waveform)
		{
			string format;
			switch (waveform)
			{
				case TrueCPRChannel.Depth:
					format = Resources.DepthLeadLabelFormat;
					break;
				case TrueCPRChannel.Rate:
					return Resources.RateLeadLabel;
				case TrueCPRChannel.RecoilIndication:
					return Resources.RecoilIndicationGridLabel;
				case TrueCPRChannel.Force:
					return Resources.ForceLeadLabel;
				case TrueCPRChannel.ChestHeight_Hmethod:
					format = Resources.ChestHeightHMethodLeadLabelFormat;
					break;
				case TrueCPRChannel.ChestHeight_Xdimension:
					format = Resources.ChestHeightXDimensionLeadLabelFormat;
					break;
				case TrueCPRChannel.ChestHeightPeaks_Hmethod:
					format = Resources.ChestHeightPeaksHMethodLeadLabelFormat;
					break;
				case TrueCPRChannel.ChestHeightPeaks_Xdimension:
					format = Resources.ChestHeightPeaksXDimensionLeadLabelFormat;
					break;
				case TrueCPRChannel.ChestHeightPeaksAmpRatio_Hmethod:
					format = Resources.ChestHeightRatioHMethodLeadLabelFormat;
					break;
				case TrueCPRChannel.ChestHeightPeaksAmpRatio_Xdimension:
					format = Resources.ChestHeightRatioXDimensionLeadLabelFormat;
					break;
				default:
					throw new ArgumentOutOfRangeException("waveform");
			}
			return string.Format(format, _isDepthInCm ? Resources.DepthUnitsCm : Resources.DepthUnitsInch);
		}

		/// <summary>
		/// Needed after Graphics or IsPrinting changes, because the cached sizes would otherwise
		/// keep the old factor until the next read after this reset.
		/// </summary>
		internal void ResetCalibration()
		{
			_calibrationFactor = 0;
			_longLugLengthHm = 0;
			_shortLugLengthHm = 0;
			_gapBetweenGridsHm = 0;
			_boxWidthCalibratedHm = 0;
			_boxHeightCalibratedHm = 0;
		}
	}
}
