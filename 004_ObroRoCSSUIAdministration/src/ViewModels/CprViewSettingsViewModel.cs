/*
 * Exposes the CPR configuration held by an IProductConfiguration as bindable properties, writing
 * every change straight into that configuration object. The constructor builds a two-level tree of
 * section rows, and each row refers by name to one of this class's boolean properties. Those
 * properties raise change notification under their own names, and the rows listen for it to keep
 * their checked and enabled state current. Enum-valued settings appear as pairs of booleans, one
 * per choice. The nullable pause threshold keeps a local flag, so an empty entry can be shown and
 * rejected by the indexer without overwriting the stored number.
 */
namespace ObroRo.CSS.UI.Administration.ViewModels {
    using LifeNetSettings.ConfigurationBag.Abstract;
    using System.Collections.ObjectModel;
    using Common.Presentation.MVVMCore;
    using Resources;
    using Interop.LifenetInterfaceDefs;

    public class CprViewSettingsViewModel : CprViewModelBase {
        private readonly IProductConfiguration _productConfiguration;
        private readonly ObservableCollection<CprViewSectionSettingViewModel> _sectionSettings = new ObservableCollection<CprViewSectionSettingViewModel>();
        /// <summary>
        /// Starts true so the threshold first reads the stored configuration value; it turns false
        /// only when the threshold is set to null.
        /// </summary>
        private bool _summaryCompressionPauseThresholdHasValue = true;

        public CprViewSettingsViewModel(IProductConfiguration productConfiguration, bool allowChanges)
            : base(LocalizableStrings.CprViewSettings, allowChanges) {
            _productConfiguration = productConfiguration;
            // Runs last in the constructor, because each section row reads this object's
            // properties by reflection and those read through _productConfiguration.
            CreateSectionSettings();
        }

        /// <summary>
        /// Every name passed here must match a bool property of this class, or the row constructor
        /// throws ArgumentException and construction of this view model fails. The order of the
        /// additions is the order of SectionSettings.
        /// </summary>
        private void CreateSectionSettings() {
            var sectionSetting = new CprViewSectionSettingViewModel(this, "SectionGaugesVisible", LocalizableStrings.CprViewSectionGauges);
            _sectionSettings.Add(sectionSetting);

            sectionSetting = new CprViewSectionSettingViewModel(this, "SectionInitialRhythmVisible", LocalizableStrings.CprViewSectionInitialRhythm);
            _sectionSettings.Add(sectionSetting);

            sectionSetting = new CprViewSectionSettingViewModel(this, "SectionTrendsVisible", LocalizableStrings.CprViewSectionTrends);
            _sectionSettings.Add(sectionSetting);

            sectionSetting = new CprViewSectionSettingViewModel(this, "SectionSummaryVisible", LocalizableStrings.CprViewSectionSummary);
            _sectionSettings.Add(sectionSetting);
            // Summary gets ten child rows and QuickView gets three; the other four sections have
            // no children.
            CreateSubSectionSettingsSummary(sectionSetting);

            sectionSetting = new CprViewSectionSettingViewModel(this, "SectionQuickViewVisible", LocalizableStrings.CprViewSectionQuickView);
            _sectionSettings.Add(sectionSetting);
            CreateSubSectionSettingsQuickView(sectionSetting);

            sectionSetting = new CprViewSectionSettingViewModel(this, "SectionShockVisible", LocalizableStrings.CprViewSectionShock);
            _sectionSettings.Add(sectionSetting);

            // Must run after the children are attached. Enabling a parent sets each child's
            // IsEnabled to the parent's IsChecked, so with SectionSummaryVisible false in the
            // configuration all ten summary rows start disabled. Children added after this loop
            // would keep the default of false.
            foreach (var setting in _sectionSettings) {
                setting.IsEnabled = true;
            }
        }

        /// <summary>
        /// Children go into parent.Childs only; they are not added to SectionSettings, so the row
        /// tree is the only place they are reachable.
        /// </summary>
        private void CreateSubSectionSettingsQuickView(CprViewSectionSettingViewModel parent) {
            var subSectionSetting = new CprViewSectionSettingViewModel(this, "SectionQuickViewLegendVisible", LocalizableStrings.CprViewSectionQuickViewLegend);
            parent.Childs.Add(subSectionSetting);

            subSectionSetting = new CprViewSectionSettingViewModel(this, "SectionIntervalTableCommentVisible", LocalizableStrings.CprViewSectionIntervalTableComments);
            parent.Childs.Add(subSectionSetting);

            subSectionSetting = new CprViewSectionSettingViewModel(this, "SectionDeviceAnnotationLegendVisible", LocalizableStrings.CprViewSectionDeviceAnnotations);
            parent.Childs.Add(subSectionSetting);
        }

        /// <summary>
        /// Each row name here is a property of this class. The same pattern of create then add to
        /// parent.Childs is repeated for each of the ten summary rows.
        /// </summary>
        private void CreateSubSectionSettingsSummary(CprViewSectionSettingViewModel parent) {
            var subSectionSetting = new CprViewSectionSettingViewModel(this, "SummaryCprNeededVisible", LocalizableStrings.CprNeeded);
            parent.Childs.Add(subSectionSetting);

            subSectionSetting = new CprViewSectionSettingViewModel(this, "SummaryCprDoneVisible", LocalizableStrings.CprDone);
            parent.Childs.Add(subSectionSetting);

            subSectionSetting = new CprViewSectionSettingViewModel(this, "SummaryCprNotDoneVisible", LocalizableStrings.CprNotDone);
            parent.Childs.Add(subSectionSetting);

            subSectionSetting = new CprViewSectionSettingViewModel(this, "SummaryCompressionsDoneVisible", LocalizableStrings.CompressionsDone);
            parent.Childs.Add(subSectionSetting);

            subSectionSetting = new CprViewSectionSettingViewModel(this, "SummaryCompressionsNotDoneVisible", LocalizableStrings.CompressionsNotDone);
            parent.Childs.Add(subSectionSetting);

            subSectionSetting = new CprViewSectionSettingViewModel(this, "SummaryCompressionsNotDefinedVisible", LocalizableStrings.CompressionsNotDefined);
            parent.Childs.Add(subSectionSetting);

            subSectionSetting = new CprViewSectionSettingViewModel(this, "SummaryCompressionCountVisible", LocalizableStrings.SummaryCompressionCount);
            parent.Childs.Add(subSectionSetting);

            subSectionSetting = new CprViewSectionSettingViewModel(this, "SummaryLongestPauseVisible", LocalizableStrings.SummaryLongestPause);
            parent.Childs.Add(subSectionSetting);

            // A row type assignable to the base row that takes a second property name,
            // SummaryCompressionPauseThreshold, besides the checkbox property.
            subSectionSetting = new CprViewSectionSettingParamNullableIntegerViewModel(this, "SummaryNumberOfCompressionPausesVisible", "SummaryCompressionPauseThreshold", LocalizableStrings.SummaryNumberOfCompressionPauses);
            parent.Childs.Add(subSectionSetting);

            // The comments section is placed under the summary section rather than at the top
            // level.
            subSectionSetting = new CprViewSectionSettingViewModel(this, "SectionCommentsVisible", LocalizableStrings.CprViewSectionComments);
            parent.Childs.Add(subSectionSetting);
        }

        /// <summary>
        /// Returns the same collection instance for the life of the object; rows are added to it
        /// only during construction.
        /// </summary>
        public ObservableCollection<CprViewSectionSettingViewModel> SectionSettings {
            get {
                return _sectionSettings;
            }
        }

        /// <summary>
        /// True only for ByPeriod. Writing false stores ByMinute, so while the stored type is one
        /// of these two values this property and CprViewMinute read as opposites.
        /// </summary>
        public bool CprViewPeriod {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.DefaultCPRReportType == CPRReportType.ByPeriod;
            }
            set {
                // Writes the shared DefaultCPRReportType that CprViewMinute also reads, but raises
                // notification only under this property's name.
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.DefaultCPRReportType = value ? CPRReportType.ByPeriod : CPRReportType.ByMinute;
                NotifyPropertyChanged("CprViewPeriod");
            }
        }

        /// <summary>
        /// The mirror of CprViewPeriod on the same configuration field: true only for ByMinute, and
        /// writing false stores ByPeriod.
        /// </summary>
        public bool CprViewMinute {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.DefaultCPRReportType == CPRReportType.ByMinute;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.DefaultCPRReportType = value ? CPRReportType.ByMinute : CPRReportType.ByPeriod;
                NotifyPropertyChanged("CprViewMinute");
            }
        }

        /// <summary>
        /// Maps the ReportViewMode enum to a boolean: true only for COMPRESSIONS_FIRST, and writing
        /// false stores PAUSE_FIRST.
        /// </summary>
        public bool CompressionsFirst {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.ReportViewMode == CPRReportViewMode.COMPRESSIONS_FIRST;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.ReportViewMode = value ? CPRReportViewMode.COMPRESSIONS_FIRST : CPRReportViewMode.PAUSE_FIRST;
                NotifyPropertyChanged("CompressionsFirst");
            }
        }

        /// <summary>
        /// The opposite side of CompressionsFirst on the same ReportViewMode field; writing false
        /// stores COMPRESSIONS_FIRST.
        /// </summary>
        public bool PausesFirst {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.ReportViewMode == CPRReportViewMode.PAUSE_FIRST;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.ReportViewMode = value ? CPRReportViewMode.PAUSE_FIRST : CPRReportViewMode.COMPRESSIONS_FIRST;
                NotifyPropertyChanged("PausesFirst");
            }
        }

        /// <summary>
        /// True only when QuickViewDisplayTime is the actual-time mode; writing false switches the
        /// configuration to elapsed time.
        /// </summary>
        public bool DisplayActualTime {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.QuickViewDisplayTime == DisplayTimeMode.DisplayTimeActualTime;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.QuickViewDisplayTime = value ? DisplayTimeMode.DisplayTimeActualTime : DisplayTimeMode.DisplayTimeElapsedTime;
                NotifyPropertyChanged("DisplayActualTime");
            }
        }

        /// <summary>
        /// The opposite side of DisplayActualTime on the same QuickViewDisplayTime field; writing
        /// false switches to actual time.
        /// </summary>
        public bool DisplayElapsedTime {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.QuickViewDisplayTime == DisplayTimeMode.DisplayTimeElapsedTime;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.QuickViewDisplayTime = value ? DisplayTimeMode.DisplayTimeElapsedTime : DisplayTimeMode.DisplayTimeActualTime;
                NotifyPropertyChanged("DisplayElapsedTime");
            }
        }

        /// <summary>
        /// Section visibility properties pass straight through to the configuration field. Their
        /// names must stay equal to the names passed to the rows in CreateSectionSettings, since
        /// rows find them by reflection and match PropertyChanged by name.
        /// </summary>
        public bool SectionGaugesVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionGaugesVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionGaugesVisible = value;
                // This notification is what makes the matching section row announce IsChecked
                // again and recompute its children's enabled state.
                NotifyPropertyChanged("SectionGaugesVisible");
            }
        }

        public bool SectionInitialRhythmVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionInitialRhythmVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionInitialRhythmVisible = value;
                NotifyPropertyChanged("SectionInitialRhythmVisible");
            }
        }

        public bool SectionTrendsVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionTrendsVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionTrendsVisible = value;
                NotifyPropertyChanged("SectionTrendsVisible");
            }
        }

        public bool SectionQuickViewLegendVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionQuickViewLegendVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionQuickViewLegendVisible = value;
                NotifyPropertyChanged("SectionQuickViewLegendVisible");
            }
        }

        public bool SectionQuickViewVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionQuickViewVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionQuickViewVisible = value;
                NotifyPropertyChanged("SectionQuickViewVisible");
            }
        }

        public bool SectionSummaryVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionSummaryVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionSummaryVisible = value;
                NotifyPropertyChanged("SectionSummaryVisible");
            }
        }

        public bool SectionShockVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionShockVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionShockVisible = value;
                NotifyPropertyChanged("SectionShockVisible");
            }
        }

        /// <summary>
        /// The row looks this property up by its own name, but the value is stored in the
        /// configuration field AddAnnotationsToCprByPeriodComments, so the two names differ on
        /// purpose of the mapping here.
        /// </summary>
        public bool SectionDeviceAnnotationLegendVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.AddAnnotationsToCprByPeriodComments;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.AddAnnotationsToCprByPeriodComments = value;
                NotifyPropertyChanged("SectionDeviceAnnotationLegendVisible");
            }
        }

        public bool SummaryCprNeededVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryCprNeededVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryCprNeededVisible = value;
                NotifyPropertyChanged("SummaryCprNeededVisible");
            }
        }

        public bool SummaryCprDoneVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryCprDoneVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryCprDoneVisible = value;
                NotifyPropertyChanged("SummaryCprDoneVisible");
            }
        }

        public bool SummaryCprNotDoneVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryCprNotDoneVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryCprNotDoneVisible = value;
                NotifyPropertyChanged("SummaryCprNotDoneVisible");
            }
        }

        public bool SummaryCompressionsDoneVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryCompressionsDoneVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryCompressionsDoneVisible = value;
                NotifyPropertyChanged("SummaryCompressionsDoneVisible");
            }
        }

        public bool SummaryCompressionsNotDoneVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryCompressionsNotDoneVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryCompressionsNotDoneVisible = value;
                NotifyPropertyChanged("SummaryCompressionsNotDoneVisible");
            }
        }

        public bool SummaryCompressionsNotDefinedVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryCompressionsNotDefinedVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryCompressionsNotDefinedVisible = value;
                NotifyPropertyChanged("SummaryCompressionsNotDefinedVisible");
            }
        }

        public bool SummaryCompressionCountVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryCompressionCountVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryCompressionCountVisible = value;
                NotifyPropertyChanged("SummaryCompressionCountVisible");
            }
        }

        public bool SummaryLongestPauseVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryLongestPauseVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryLongestPauseVisible = value;
                NotifyPropertyChanged("SummaryLongestPauseVisible");
            }
        }

        /// <summary>
        /// The checkbox half of the compression-pause row; the number shown with it comes from
        /// SummaryCompressionPauseThreshold.
        /// </summary>
        public bool SummaryNumberOfCompressionPausesVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryNumberOfCompressionPausesVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryNumberOfCompressionPausesVisible = value;
                NotifyPropertyChanged("SummaryNumberOfCompressionPausesVisible");
            }
        }

        /// <summary>
        /// Reads null while the local flag is false, even though the configuration still holds a
        /// number. Otherwise it returns the stored integer.
        /// </summary>
        public int? SummaryCompressionPauseThreshold {
            get {
                if (!_summaryCompressionPauseThresholdHasValue) {
                    return null;
                }

                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryCompressionPauseThreshold;
            }
            set {
                // Setting null only clears the flag and leaves the configuration value as it was.
                // For example, if the stored threshold is 10 and the field is cleared, the getter
                // returns null, validation fails, and the configuration still holds 10 until a new
                // number is entered.
                _summaryCompressionPauseThresholdHasValue = value.HasValue;
                if (value.HasValue) {
                    _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryCompressionPauseThreshold = value.Value;
                }
                NotifyPropertyChanged("SummaryCompressionPauseThreshold");
            }
        }

        public bool SectionCommentsVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionCommentsVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionCommentsVisible = value;
                NotifyPropertyChanged("SectionCommentsVisible");
            }
        }

        public bool SectionIntervalTableCommentVisible {
            get {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionIntervalTableCommentVisible;
            }
            set {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionIntervalTableCommentVisible = value;
                NotifyPropertyChanged("SectionIntervalTableCommentVisible");
            }
        }

        /// <summary>
        /// Only SummaryCompressionPauseThreshold has a rule; every other name, including the
        /// section property names the rows pass in, is reported as succeeded.
        /// </summary>
        public override string this[string propName] {
            get {
                switch (propName) {
                    case "SummaryCompressionPauseThreshold":
                        // Fails on null or on values below 1: 0 fails, while 5 passes. The message
                        // is built from the bounds 1 and 99.
                        if ((SummaryCompressionPauseThreshold == null) || (SummaryCompressionPauseThreshold.Value < 1)) {
                            return ValidationFailed(propName, string.Format(LocalizableStrings.ValueMustBeInTheRange, 1, 99));
                        }
                        break;
                }

                return ValidationSucceeded(propName);
            }
        }
    }
}
