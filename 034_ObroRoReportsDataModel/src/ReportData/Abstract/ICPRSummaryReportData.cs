using System.Collections.Generic;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
    /// <summary>
    /// This interface entitles entities that can be used as source of data while building CPR summary report.
    /// </summary>
    public interface ICPRSummaryReportData : ISummaryReportData
    {
        /// <summary>
        /// Gets the reports CPR statistics.
        /// </summary>
        IEnumerable<IReportCPRStatisticsEntity> ByReportsStatistics { get; }

        /// <summary>
        /// Gets the device CPR statistics.
        /// </summary>
        IEnumerable<IDeviceCPRStatisticsEntity> ByDeviceStatistics { get; }

        /// <summary>
        /// Gets the report configuration.
        /// </summary>
        ICPRSummaryReportConfiguration ReportConfiguration { get; }
    }
}
