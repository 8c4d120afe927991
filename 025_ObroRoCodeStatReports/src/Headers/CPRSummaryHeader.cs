using ObroRo.CodeStat.Reports.Headers.Abstract;
using ObroRo.CodeStat.Reports.Reports;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.Reports.Headers
{
    /// <summary>
    /// Header for CPR Summary report
    /// </summary>
    internal class CPRSummaryHeader : SummaryReportHeaderBase, ICPRSummaryHeader
    {
        /// <summary>
        /// All header texts are fixed here from the report data and cannot change after
        /// construction.
        /// </summary>
        public CPRSummaryHeader(string reportCaption, ICPRSummaryReportData summaryReportData)
            : base(reportCaption, summaryReportData)
        {
            StatisticalParametersLabel = LocalizableStrings.StatisticalParameters;
            StatisticalParameters = summaryReportData.ReportConfiguration.SatatisticalParameter;

            CPRSummarySelectionCriteriaLabel = LocalizableStrings.CPRSummarySelectionCriteria;
            // The criteria are turned into one display string for the header. The label beside it
            // comes from localized resources.
            CPRSummarySelectionCriteria = ReportsConfigurationHelper.BuildCPRSummaryFilterLabel(summaryReportData.ReportConfiguration.Criteria);
        }

        #region ICPRSummaryHeader members

        /// <summary>
        /// Gets statistical parameters label to Label value
        /// </summary>
        public string StatisticalParametersLabel
        {
            get; private set;
        }

        public string StatisticalParameters
        {
            get; private set;
        }

        /// <summary>
        /// Gets CPR Summary selecion criteria label to CPRSummarySelectionCriteria
        /// </summary>
        public string CPRSummarySelectionCriteriaLabel
        {
            get;private set;
        }

        /// <summary>
        /// Gets selected citeria for summary report (lik filtering, sorting, etc.)
        /// </summary>
        public string CPRSummarySelectionCriteria
        {
            get; private set;
        }

        #endregion
    }
}
