using ObroRo.ReportsDataModel.Enumerations;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
    /// <summary>
    /// This interface entitles entities that can be used for defining criteria used in CPR Summary report.
    /// </summary>
    public interface ICPRSummaryCriteria
    {
        /// <summary>
        /// Gets the case filter.
        /// </summary>
        CPRSummaryCaseFilter CaseFilter { get; }

        /// <summary>
        /// Gets the statistics to evaluate.
        /// </summary>
        StatisticsToEvaluate StatisticsToEvaluate { get; }
    }
}
