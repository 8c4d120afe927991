using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
    /// <summary>
    /// This interface entitles entities that can be used as source of data while building CPR View report.
    /// </summary>
    public interface ICPRViewReportData : IDeviceReportData
    {
        /// <summary>
        /// Gets the report configuration.
        /// </summary>
        ICPRViewReportConfiguration ReportConfiguration { get; }
    }
}
