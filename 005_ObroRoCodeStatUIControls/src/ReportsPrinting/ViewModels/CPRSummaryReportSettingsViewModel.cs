/*
 * Backs the CPR summary report settings dialog, which offers a case filter choice (all cases, or
 * cases that match or do not match criteria) and, for the two criteria filters, a list of CPR
 * statistics that can be checked. The constructor builds the three filter options and reads the
 * CPR and TrueCPR configuration, which later decides which statistics appear in the list.
 * UISettings.Bind then ties the attributed index and flags properties to the stored UI settings.
 * Choosing a filter turns the statistics list on or off, and print, preview and XML output stay
 * disabled while the list is on with nothing checked. XML output closes the popup and raises
 * OutputToXMLRequest for a subscriber to act on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common.FeatureKey.Abstract;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Resources;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
using ObroRo.ReportsDataModel.Enumerations;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels
{
	public class CPRSummaryReportSettingsViewModel : ReportSettingsViewModelBase
	{
		private DelegateCommand _outputToXMLCommand;
		private readonly ICprConfigurationSettings _cprConfiguration;
		private readonly ITrueCprConfigurationSettings _trueCprConfiguration;
		private OptionViewModel<CPRSummaryCaseFilter> _selectedCPRSummaryCaseFilter;
		/// <summary>
		/// True only while the selected filter is MatchCriteria or DoNotMatchCriteria; it decides
		/// whether CanPrint and CanPrintPreview look at the statistics list at all.
		/// </summary>
		private bool _isCPRStatisticsToEvaluateEnabled;
		public CPRSummaryReportSettingsViewModel(UIPropertyBag uiSettings, IRootContext rootContext, Action<ReportSettingsViewModelBase> print,
			Action<ReportSettingsViewModelBase, Action> preview)
			: base(uiSettings, rootContext, print, preview)
		{
			// The order of this list matters because SelectedCPRSummaryCaseFilterIndex stores a
			// position in it: index 0 is All, 1 is DoNotMatchCriteria and 2 is MatchCriteria.
			CPRSummaryCaseFilterList = new List<OptionViewModel<CPRSummaryCaseFilter>>
				{
					new OptionViewModel<CPRSummaryCaseFilter>(CPRSummaryCaseFilterExtension.ToLocalizedString(CPRSummaryCaseFilter.All), CPRSummaryCaseFilter.All),
					new OptionViewModel<CPRSummaryCaseFilter>(CPRSummaryCaseFilterExtension.ToLocalizedString(CPRSummaryCaseFilter.DoNotMatchCriteria), CPRSummaryCaseFilter.DoNotMatchCriteria),
					new OptionViewModel<CPRSummaryCaseFilter>(CPRSummaryCaseFilterExtension.ToLocalizedString(CPRSummaryCaseFilter.MatchCriteria), CPRSummaryCaseFilter.MatchCriteria),

				};
			// Both configuration objects are kept for the SelectedStatisticsToEvaluate setter,
			// which uses their visibility flags to decide which statistics are listed.
			var configurationService = ApplicationWideServices.Lookup<IConfigurationService>();
			_cprConfiguration = configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration;
			_trueCprConfiguration = configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration;
			
			DisplayName = LocalizableReportsPrintingStrings.CPRSummaryReportDialogCaption;
			// Bind runs after the filter list and both configuration objects are assigned, because
			// the setters of the bound properties read all of them.
			UISettings.Bind(this, true);
		}

		protected override bool CanPrint()
		{
			if(!base.CanPrint())
				return false;


			// With a criteria filter selected, printing needs at least one checked statistic; with
			// All, the statistics are ignored.
			if(IsCPRStatisticsToEvaluateEnabled)
				return CPRStatisticsList.Any(v => v.IsStatisticsToEvaluateChecked);

			return true;
		}

		protected override bool CanPrintPreview()
		{
			if (!base.CanPrintPreview())
			{
				return false;
			}

			// Same rule as CanPrint, applied only after the base preview check has passed.
			if (IsCPRStatisticsToEvaluateEnabled)
				return CPRStatisticsList.Any(v => v.IsStatisticsToEvaluateChecked);

			return true;
		}

		public ICommand OutputToXMLCommand
		{
			get
			{
				// Created once, on first access. The action runs inside HandleExceptions, and
				// CanOutputReportToXML serves as the command's can-execute test.
				return _outputToXMLCommand ?? (_outputToXMLCommand = new DelegateCommand(() => HandleExceptions(() => OutputReportToXML()), CanOutputReportToXML));
			}
		}

		/// <summary>
		/// OutputReportToXML sets IsWorkingWithPopupFinished, so after one XML output this test
		/// returns false. It also requires both printing and preview to be allowed.
		/// </summary>
		private bool CanOutputReportToXML()
		{
			return !IsWorkingWithPopupFinished 
				&& CanPrint()
				&& CanPrintPreview();
		}

		private void OutputReportToXML()
		{
			// Refuses direct calls made while the command itself would be disabled.
			if (!CanOutputReportToXML())
				throw new InvalidOperationException();

			// The flag is set before the popup-closed notification and the XML request, so the
			// command already reports itself disabled when their handlers run.
			IsWorkingWithPopupFinished = true;
			InvokePopupClosed();
			InvokeOutputToXML();
		}

		public event EventHandler OutputToXMLRequest;

		private void InvokeOutputToXML()
		{
			// Copying the delegate to a local keeps it from becoming null between the check and
			// the call if a handler unsubscribes in between.
			EventHandler handler = OutputToXMLRequest;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		public List<OptionViewModel<CPRSummaryCaseFilter>> CPRSummaryCaseFilterList
		{
			get;
			private set;
		}

		public OptionViewModel<CPRSummaryCaseFilter> SelectedCPRSummaryCaseFilter
		{
			get
			{
				return _selectedCPRSummaryCaseFilter;
			}
			set
			{
				// The rest runs only when ChangeRefProperty reports a real change, so setting the
				// same option again neither toggles the list nor re-announces the index.
				if (ChangeRefProperty("SelectedCPRSummaryCaseFilter", ref _selectedCPRSummaryCaseFilter, value))
				{
					// Both criteria filters need statistics to compare cases against, so they
					// enable the list; All disables it.
					if (value.Value == CPRSummaryCaseFilter.MatchCriteria ||
						value.Value == CPRSummaryCaseFilter.DoNotMatchCriteria)
					{
						IsCPRStatisticsToEvaluateEnabled = true;
					}
					else
					{
						IsCPRStatisticsToEvaluateEnabled = false;
					}
					// The index is derived from this selection, so its change is announced here
					// for the UI settings binding and for any view bound to it.
					NotifyPropertyChanged("SelectedCPRSummaryCaseFilterIndex");
				}
			}
		}

		public bool IsCPRStatisticsToEvaluateEnabled
		{
			get
			{
				return _isCPRStatisticsToEvaluateEnabled;
			}
			private set
			{
				ChangeValueProperty("IsCPRStatisticsToEvaluateEnabled",ref _isCPRStatisticsToEvaluateEnabled,value);
			}
		}

		/// <summary>
		/// Assigned only by the SelectedStatisticsToEvaluate setter, which replaces the whole list
		/// each time.
		/// </summary>
		public List<CPRStatisticsToEvaluateItem> CPRStatisticsList
		{
			get;
			private set;
		}

		[BoundWithUIPropertyBag(DefaultValue = "0")]
		public int SelectedCPRSummaryCaseFilterIndex
		{
			// IndexOf returns -1 when the selection is null or is not one of the list entries.
			get { return CPRSummaryCaseFilterList.IndexOf(SelectedCPRSummaryCaseFilter); }
			set
			{
				// Negative values are ignored. The stored default 0 selects All, and an index at
				// or beyond the list count throws from the list indexer.
				if (value >= 0)
					SelectedCPRSummaryCaseFilter = CPRSummaryCaseFilterList[value];
			}
		}

		[BoundWithUIPropertyBag(DefaultValue = "Unspecified")]
		public StatisticsToEvaluate SelectedStatisticsToEvaluate
		{
			// ORs together the flags of the checked items, starting from Unspecified. For example,
			// with CompressionRate and VentilationRate checked, the result is CompressionRate |
			// VentilationRate. Statistics left out of the list never contribute.
			get { return CPRStatisticsList.Where(cprStatisticsToEvaluateItem => cprStatisticsToEvaluateItem.IsStatisticsToEvaluateChecked).Aggregate(StatisticsToEvaluate.Unspecified, (current, cprStatisticsToEvaluateItem) => current | cprStatisticsToEvaluateItem.StatisticsToEvaluate); }

			set
			{
				// Each assignment rebuilds the list from scratch, dropping the earlier items
				// together with their event subscriptions.
				CPRStatisticsList = new List<CPRStatisticsToEvaluateItem>();
				var statisticsToEvaluateEnumArray = Enum.GetValues(typeof(StatisticsToEvaluate));
				// Read here because CompressionsWithFullRecoil needs this feature key in addition
				// to its TrueCPR visibility flag.
				var isViewCPRUpdateTracksEnabled = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo.IsEnabled(TraitTypeEnum.ViewCPRSettings);
				foreach (StatisticsToEvaluate statisticsToEvaluate in statisticsToEvaluateEnumArray)
				{
					// Unspecified is the getter's starting value, not a statistic to choose, so it
					// gets no item.
					if (statisticsToEvaluate != StatisticsToEvaluate.Unspecified)
					{
						// An item starts checked only when every bit of its flag is present in
						// value. For example, value CompressionRate | CPRRatio checks those two
						// items and leaves the others unchecked.
						var maskedValue = (value & statisticsToEvaluate);
						var statisticToEvaluateItem=new CPRStatisticsToEvaluateItem(new EnumLocalizer<StatisticsToEvaluate>(statisticsToEvaluate, StatisticsToEvaluateExtension.ToLocalizedString(statisticsToEvaluate)), maskedValue == statisticsToEvaluate);
						// Every checkbox change re-announces the combined
						// SelectedStatisticsToEvaluate so its stored setting and bound views
						// follow the new combination.
						statisticToEvaluateItem.StatisticsToEvaluateChanged += (sender, e) => NotifyPropertyChanged("SelectedStatisticsToEvaluate");

						// An item is listed only when its statistic's visibility flag is on in the
						// CPR or TrueCPR configuration. A statistic with no clause here is never
						// listed, and a bit set in value for an unlisted statistic is gone the
						// next time the getter runs.
						if ((_cprConfiguration.IsCompressionsRatioVisible && statisticsToEvaluate == StatisticsToEvaluate.CompressionsRatio) ||
							(_cprConfiguration.IsCompressionRateVisible && statisticsToEvaluate == StatisticsToEvaluate.CompressionRate) ||
							(_cprConfiguration.IsCompressionsMinuteVisible && statisticsToEvaluate == StatisticsToEvaluate.CompressionsPerMinute) ||
							(_cprConfiguration.IsCPRRatioVisible && statisticsToEvaluate == StatisticsToEvaluate.CPRRatio) ||
							(_cprConfiguration.IsPromptedCPRRatioVisible && statisticsToEvaluate == StatisticsToEvaluate.PromptedCPRRatio) ||
							(_cprConfiguration.IsPromptedCompressionsRatioVisible && statisticsToEvaluate == StatisticsToEvaluate.PromptedCompressionsRatio) ||
							(_cprConfiguration.IsVentilationRateVisible && statisticsToEvaluate == StatisticsToEvaluate.VentilationRate) ||
							(_cprConfiguration.IsVentilationsMinuteVisible && statisticsToEvaluate == StatisticsToEvaluate.VentilationsPerMinute) ||
							(_trueCprConfiguration.IsCompressionDepthVisible && statisticsToEvaluate == StatisticsToEvaluate.CompressionDepth) ||
							(_trueCprConfiguration.IsCompressionDepthPercentageInTargetVisible && statisticsToEvaluate == StatisticsToEvaluate.ComressionDepthInTarget) ||
							(_trueCprConfiguration.IsGoodCompressionsVisible && statisticsToEvaluate == StatisticsToEvaluate.GoodCompressions) ||
							(_trueCprConfiguration.IsCompressionsWithFullRecoilVisible && statisticsToEvaluate == StatisticsToEvaluate.CompressionsWithFullRecoil && isViewCPRUpdateTracksEnabled))
						{
							CPRStatisticsList.Add(statisticToEvaluateItem);
						}
					}
				}
			}
		}

		/// <summary>
		/// Class defining the ViewModel for an item of the statistics to evaluate. A ViewModel is associated to each different enum value in StatisticsToEvaluate
		/// </summary>
		public class CPRStatisticsToEvaluateItem : ViewModelBase
		{
			private bool _isStatisticsToEvaluateChecked;

			/// <summary>
			/// Takes the enum value and its localized label from the EnumLocalizer. The initial
			/// check state goes straight into the field, so construction raises no change event.
			/// </summary>
			public CPRStatisticsToEvaluateItem(EnumLocalizer<StatisticsToEvaluate> statisticsToEvaluate, bool isStatisticsToEvaluateChecked)
			{
				StatisticsToEvaluate = statisticsToEvaluate.Value;
				DisplayName = statisticsToEvaluate.LocalizedValue;
				_isStatisticsToEvaluateChecked = isStatisticsToEvaluateChecked;
			}

			/// <summary>
			/// Gets an StatisticsToEvaluate enum value.
			/// </summary>
			public StatisticsToEvaluate StatisticsToEvaluate { get; private set; }

			/// <summary>
			/// Checked property. Notifies its parent when its state changes
			/// </summary>
			public bool IsStatisticsToEvaluateChecked
			{
				get
				{
					return _isStatisticsToEvaluateChecked;
				}
				set
				{
					// OnStatisticsToEvaluateChanged runs only when the value actually changes.
					if (ChangeValueProperty("IsStatisticsToEvaluateChecked", ref _isStatisticsToEvaluateChecked, value))
					{
						OnStatisticsToEvaluateChanged();
					}
				}
			}

			/// <summary>
			/// Event triggered when its IsStatisticsToEvaluateChecked changes
			/// </summary>
			public event EventHandler StatisticsToEvaluateChanged;

			/// <summary>
			/// Raise event which notifies the parent the statistics to evaluate has changed
			/// </summary>
			private void OnStatisticsToEvaluateChanged()
			{
				// The parent subscribes to this event right after constructing the item, in the
				// SelectedStatisticsToEvaluate setter.
				StatisticsToEvaluateChanged(this, EventArgs.Empty);
			}
		}
	}
}
