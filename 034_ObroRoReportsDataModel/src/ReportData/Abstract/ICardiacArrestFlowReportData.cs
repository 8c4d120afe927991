using System.Collections.Generic;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
    /// <summary>
    /// This interface entitles entities that can be used as source of data while building Cardiac Arrest Survival Report.
    /// </summary>
    public interface ICardiacArrestFlowReportData : ISummaryReportData
    {
        /// <summary>
        /// Gets the cardiac arrest flow entity.
        /// </summary>
        ICardiacArrestFlowEntity CardiacArrestFlowEntity { get; }

        /// <summary>
        /// Gets the incomplete cases.
        /// </summary>
        IEnumerable<ICardiacArrestIncompleteCaseEntity> IncompleteCases { get; }

        /// <summary>
        /// Gets the cardiac arrest survival report configuration.
        /// </summary>
        ICardiacArrestSummaryConfiguration CardiacArrestSummaryConfiguration { get; }

        /// <summary>
        /// Gets the admitted outcome details.
        /// </summary>
        IOutcomeFlowEntity AdmittedOutcomeDetails { get; }
    }
}
