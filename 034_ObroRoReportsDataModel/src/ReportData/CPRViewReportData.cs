/*
 * Report data for the CPR view. It passes 0 and the report entity to the DeviceReportData base,
 * and wraps the report type, patient-info suppression and the dials flag in a read-only
 * configuration built once in the constructor.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportData
{
    public class CPRViewReportData : DeviceReportData, ICPRViewReportData
    {
        public CPRViewReportData(IReportEntity reportEntity, CPRReportType reportType, bool suppressPatientInfo, bool showCPRDials)
            : base(0, reportEntity)
        {
            ReportConfiguration = new CPRViewReportConfiguration(reportType, suppressPatientInfo, showCPRDials);
        }

        public ICPRViewReportConfiguration ReportConfiguration { get; private set; }
    }
}
