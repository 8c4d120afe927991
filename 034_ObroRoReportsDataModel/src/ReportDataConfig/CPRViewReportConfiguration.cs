/*
 * Read-only holder for the CPR view report's options: the report type, whether patient information
 * is suppressed and whether CPR dials are shown. CPRViewReportData builds one per report in its
 * constructor.
 */
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportDataConfig
{
    internal class CPRViewReportConfiguration : ICPRViewReportConfiguration
    {
        public CPRViewReportConfiguration(CPRReportType reportType, bool suppressPatientInfo, bool showCPRDials)
        {
            ReportType = reportType;
            SuppressPatientInfo = suppressPatientInfo;
            ShowCPRDials = showCPRDials;
        }

        public bool SuppressPatientInfo { get; private set; }
        public bool ShowCPRDials { get; private set; }
        public CPRReportType ReportType { get; private set; }
    }
}
