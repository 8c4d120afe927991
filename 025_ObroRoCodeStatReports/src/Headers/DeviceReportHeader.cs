/*
 * Builds the header shown on a single device report. A static helper picks the caption from the
 * report entity type and the configured printed-report type, and the constructor passes that
 * caption to the base header. The constructor then copies localized label texts and the report
 * data's values into properties. Those properties have private setters, so the header is fixed
 * once it is built.
 */
using System;
using LC = ObroRo.CodeStat.Reports.Resources.LocalizableStrings;
using ObroRo.CodeStat.Reports.Headers.Abstract;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.CodeStat.Reports.Headers
{
    internal class DeviceReportHeader : DeviceDataReportHeader, IDeviceReportHeader
    {
        /// <summary>
        /// Checks run in a fixed order and the first match wins. Both continuous entity types
        /// return the continuous-complete caption unless DeviceReportType is
        /// LN_CONTSUMMARY_REPORTS, whatever the entity type says. Next come the two TrueCPR printed
        /// types, then the trend-summary entity type. Anything else falls back to the entity's own
        /// label.
        /// </summary>
        private static String GetReportCaption(IDeviceReportData deviceReportData)
        {
            if (deviceReportData.ReportEntity.Type == ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE || deviceReportData.ReportEntity.Type == ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY)
            {
                if (deviceReportData.ReportConfiguration.DeviceReportType != LNPrintedReportType.LN_CONTSUMMARY_REPORTS)
                {
                    return LC.ContinuousComplete;
                }
                return LC.ContinuousSummary;
            }

            // The comparison value is a single bit at the REPORT_TYPE_TRUE_CPR ordinal; an ordinal of 5
            // would give 32. It matches only when DeviceReportType equals exactly that bit.
            if(deviceReportData.ReportConfiguration.DeviceReportType == (LNPrintedReportType)(1 << (Int32)ReportType.REPORT_TYPE_TRUE_CPR))
            {
                return LC.TrueCPRSummary;
            }

            if(deviceReportData.ReportConfiguration.DeviceReportType == LNPrintedReportType.LNPrintedReport_TrueCpr_Continuous)
            {
                return LC.TrueCPRContinuous;
            }

            if(deviceReportData.ReportEntity.Type == ReportType.REPORT_TYPE_TREND_SUMMARY)
            {
                return LC.TrendSummary;
            }
            return deviceReportData.ReportEntity.GetLabel();
        }


        /// <summary>
        /// The caption is computed by a static method because it has to exist before the base
        /// constructor runs, when no instance state is available yet.
        /// </summary>
        public DeviceReportHeader(IDeviceReportData reportData)
            : base(GetReportCaption(reportData), reportData)
        {
            PowerOnLabel = LC.PowerOn;
            // The patient name, incident ID and patient ID labels get a trailing colon. The
            // power-on and frequency labels are used exactly as the resource gives them.
            PatientNameLabel = LC.PatientName + ":";
            IncidentIdLabel = LC.IncidentId + ":";
            PatientIdLabel = LC.PatientId + ":";
            // A system adjustment takes precedence, so when both flags are set the label says the
            // system adjusted the times.
            if (reportData.IsSystemTimeAdjustmentUsed)
            {
                TimeAdjustmentLabel = LC.TimesHaveBeenAdjustedByTheSystem;
            }
            else if(reportData.IsUserTimeAdjustmentUsed)
            {
                TimeAdjustmentLabel = LC.TimesHaveBeenAdjustedByTheUser;
            }
            else
            {
                // When neither kind of adjustment was used, the label is empty rather than null.
                TimeAdjustmentLabel = String.Empty;
            }
            
            FrequencyLabel = LC.FrequencyLabel;

            PaddlesFrequency = reportData.PaddlesFrequency;
            ECGFrequency = reportData.EcgFrequency;
            IncidentId = reportData.IncidentId;
            PatientId = reportData.PatientId;
            PatientName = reportData.PatientName;
            PowerOn = reportData.PowerOnTime.ToString();
            // Visibility is read from the report data's separate IsTimeAdjustmentUsed flag, not
            // derived from which label text was chosen above.
            IsTimeAdjustmentLabelVisible = reportData.IsTimeAdjustmentUsed;

            SpeedSize = reportData.Speed;
            SpeedSizeLabel = LC.SpeedSize;
            EcgFilterName = reportData.EcgFilterName;
            EcgFilterLabel = LC.ReportHeaderLabelEcgFilter;
        }

        public string PowerOnLabel { get; private set; }
        public string PowerOn { get; private set; }


        public String SpeedSizeLabel { get; private set; }
        public String SpeedSize { get; private set; }

        public String EcgFilterName { get; private set; }
        public String EcgFilterLabel { get; private set; }

        public string IncidentIdLabel { get; private set; }
        public string PatientIdLabel { get; private set; }
        public string PatientNameLabel { get; private set; }
        public string IncidentId { get; private set; }
        public string PatientId { get; private set; }
        public string PatientName { get; private set; }
        public string TimeAdjustmentLabel { get; private set; }
        public Boolean IsTimeAdjustmentLabelVisible { get; private set; }

        public string FrequencyLabel { get; private set; }
        public string PaddlesFrequency { get; private set; }
        public string ECGFrequency { get; private set; }
    }    
}
