/*
 * Holds the choices made for printing a case: which reports to print and their display settings.
 * Each CPR report type gets its own selected, patient-info and dials flags, kept in a dictionary
 * that the constructor fills for every enum value. All other reports use plain properties. The
 * constructor takes the twelve-lead defaults from the application configuration service.
 * SetLNDeviceReportTypeSelected turns an external printed-report type into the matching flag, and
 * some of those types set a CPR dictionary entry instead of, or as well as, a property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Interop.LifeNetViewerConfig;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting
{
    public class PrintCaseReportSettingsHolder : IPrintCaseReportSettingsHolder
    {
        // wrapper maintained because we need an IsSelected flag per CPR report type
        private class CprReportConfig
        {
            /// <summary>
            /// One entry per CPR report type; the three values change only through the setter
            /// methods of the holder.
            /// </summary>
            public bool SuppressPatientInfo { get; set; }
            public bool ShowCPRDials { get; set; }
            public bool IsSelected { get; set; }
        }

        /// <summary>
        /// Filled in the constructor with a key for every enum value, so the indexers in the
        /// getters and setters fail only for an integer cast to an undefined CPRReportType.
        /// </summary>
        private readonly IDictionary<CPRReportType, CprReportConfig> _cprReportsSelected = new Dictionary<CPRReportType, CprReportConfig>();

        // Initialization / Constructor
        public PrintCaseReportSettingsHolder()
        {
            foreach (CPRReportType cprReportType in Enum.GetValues(typeof (CPRReportType)))
            {
                // Every CPR report starts unselected, with patient info shown and dials shown.
                _cprReportsSelected.Add(cprReportType, new CprReportConfig() { IsSelected = false, SuppressPatientInfo = false, ShowCPRDials = true });
            }

            // get the appropriate settings from defaults
            IDeviceReportSettings deviceReportSettings = (ApplicationWideServices.Lookup<IConfigurationService>()).Configuration.FeatureSpecificSettings.DeviceReportSettings;
            TwelveLeadSweepSpeed = deviceReportSettings.SweepSpeedEnum;
            TwelveLeadFormat = deviceReportSettings.TwelveLeadViewerConfig.TwelveLeadChannelsEnum;
            TwelveLeadType = deviceReportSettings.TwelveLeadViewerConfig.TwelveLeadTypeEnum;
        }

        /// <summary>
        /// Changes only the selected flag for this type, not the other two flags.
        /// </summary>
        public void SetCprReportPrintSettings(CPRReportType cprReportType, bool isSelected)
        {
            _cprReportsSelected[cprReportType].IsSelected = isSelected;
        }
        public void SetSuppressPatientInfo(CPRReportType cprReportType, bool isSuppressPatientInfo)
        {
            _cprReportsSelected[cprReportType].SuppressPatientInfo = isSuppressPatientInfo;
        }
        public void SetShowCPRDials(CPRReportType cprReportType, bool isCPRDialsShown)
        {
            _cprReportsSelected[cprReportType].ShowCPRDials = isCPRDialsShown;
        }

        #region Properties
        /// <summary>
        /// Plain auto-properties with no change notification; each starts false.
        /// </summary>
        public bool IsTwelveLeadSelected { get; set; }
        public bool IsContinuousECGSelected { get; set; }
        public bool IsContinuousCompleteReportSelected { get; set; }
        public bool IsContinuousSummaryReportSelected { get; set; }
        public bool IsContinuousWithCVEventsSelected { get; set; }
        public bool IsCodeSummaryReportSelected { get; set; }
        public bool IsTrendSummaryReportSelected { get; set; }
        public bool IsTrueCPRReportSelected { get; set; }
        public bool PrintTrueCPRReportAsContinuous { get; set; }
        public bool IsTestLogReportReportSelected { get; set; }
        public bool IsEventLogReportReportSelected { get; set; }
        public bool IsCaseReportReportSelected { get; set; }

        /// <summary>
        /// The three queries read the per-type entry, so a type never set returns the constructor
        /// defaults.
        /// </summary>
        public bool IsCprReportSelected(CPRReportType cprReportType)
        {
            return _cprReportsSelected[cprReportType].IsSelected;
        }
        public bool IsSuppressPatientInfo(CPRReportType cprReportType)
        {
            return _cprReportsSelected[cprReportType].SuppressPatientInfo;
        }
        public bool IsCPRDialsShown(CPRReportType cprReportType)
        {
            return _cprReportsSelected[cprReportType].ShowCPRDials;
        }
        /// <summary>
        /// Null until a caller assigns them.
        /// </summary>
        public IEnumerable<RegionId> SelectedContinuousRegions { get; set; }
        public IEnumerable<TrueCPRChannel> SelectedTrueCPRChannels { get; set; }
        public IEnumerable<IScaleInfo> ScaleInfos { get; set; }

        public SweepSpeed TwelveLeadSweepSpeed { get; set; }
        public SweepSpeed ContinuousSweepSpeed { get; set; }
        public string ContinuousEcgFilterId { get; set; }
        public string ContinuousEcgFilterName { get; set; }
        public ImpedanceView ContinuousImpedanceViewMode { get; set; }
        public TwelveLeadFormat TwelveLeadFormat { get; set; }
        public TwelveLeadType TwelveLeadType { get; set; }

        /// <summary>
        /// Null when no time zero has been set.
        /// </summary>
        public DateTime? EventLogTimeZero { get; set; }
        #endregion

        // API for use with n-Form Event Manager

        public void SetLNDeviceReportTypeSelected(LNPrintedReportType reportType, bool isSelected)
        {
            // Report types not listed here are ignored. For example, LN_COMPRESSIONSUMMARY_REPORTS
            // sets both IsTrueCPRReportSelected and the TrueCPR dictionary entry.
            // LN_CPRTIMESUMMARY_REPORTS and LN_CPRSUMMARY_REPORTS set only the ByPeriod and
            // ByMinute entries. No property here is set for the continuous ECG, event log or case
            // report.
            switch (reportType)
            {
                case LNPrintedReportType.LN_CONTINUOUS_REPORTS:
                    IsContinuousCompleteReportSelected = isSelected;
                    break;
                case LNPrintedReportType.LN_CONTSUMMARY_REPORTS:
                    IsContinuousSummaryReportSelected = isSelected;
                    break;
                case LNPrintedReportType.LN_CODESUMMARY_REPORTS:
                    IsCodeSummaryReportSelected = isSelected;
                    break;
                case LNPrintedReportType.LN_TRENDSUMMARY_REPORTS:
                    IsTrendSummaryReportSelected = isSelected;
                    break;
                case LNPrintedReportType.LN_TWELVELEAD_REPORTS:
                    IsTwelveLeadSelected = isSelected;
                    break;
                case LNPrintedReportType.LN_COMPRESSIONSUMMARY_REPORTS:
                    IsTrueCPRReportSelected = isSelected;
                    SetCprReportPrintSettings(CPRReportType.TrueCPR, isSelected);
                    break;
                case LNPrintedReportType.LN_CPRTIMESUMMARY_REPORTS:
                    SetCprReportPrintSettings(CPRReportType.ByPeriod, isSelected);
                    break;
                case LNPrintedReportType.LN_CPRSUMMARY_REPORTS:
                    SetCprReportPrintSettings(CPRReportType.ByMinute, isSelected);
                    break;
                case LNPrintedReportType.LN_TESTLOG_REPORTS:
                    IsTestLogReportReportSelected = isSelected;
                    break;
            }
            return;
        }

        #region Hotfix for CS-22577 Following issues are introduced as a result of the hotfix for CS-22567
        /// <summary>
        /// This property is used only for User Interface and nothing else, 
        /// this hotfix doesn't support multiple device reports when more than 1 LifePak 
        /// device is connected with CodeStat. This is the property which binds to the UI view model
        /// to provide its values. The only external method to palce the correct value in this function
        /// is placed in the opening event of the PrintPreviewWindow in file 
        /// - PrintPreviewWindow.xaml.cs. This is done through LifePakPreviewWindowHelper.cs 
        /// </summary>
        public object TrueCPRViewer { get; set; }
        #endregion Hotfix for CS-22577
    }
}
