using System.Collections.Generic;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
    /// <summary>
    /// This interface entitles entities that can be used as source of data while building Survival to Response Time Report.
    /// </summary>
    public interface ICardiacSurvivalVsResponseTimeReportData : ISummaryReportData
    {
        /// <summary>
        /// Gets the cardiac survival vs response time entity.
        /// </summary>
        IEnumerable<ICardiacSurvivalVsResponseTimeEntity> CardiacSurvivalVsResponseTimeEntity { get; }

        /// <summary>
        /// Gets the incomplete cases.
        /// </summary>
        IEnumerable<ICardiacSurvivalVsResponseTimeIncompleteCaseEntity> IncompleteCases { get; }

        /// <summary>
        /// Gets the cardiac survival vs response time report configuration.
        /// </summary>
        ICardiacSurvivalVsResponseTimeSummaryConfiguration Configuration { get; }
    }
}
