/*
 * Holds the header fields shared by summary reports: the database name, the total and selected
 * case counts, the needs-assistance count, and the selection criteria text. Each value sits next
 * to its localized label. The constructor hands the caption to the Header base and copies every
 * value once. The properties have private setters and cannot change afterwards.
 */
using ObroRo.CodeStat.Reports.Headers.Abstract;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using LC = ObroRo.CodeStat.Reports.Resources.LocalizableStrings;

namespace ObroRo.CodeStat.Reports.Headers
{
    /// <summary>
    /// Contains common Summary properties 
    /// </summary>
    internal class SummaryReportHeaderBase : Header, ISummaryHeaderBase
    {
        /// <summary>
        /// The case filter's Label is read during construction, so summaryReportData.CaseFilter
        /// must be set before a header is built.
        /// </summary>
        protected internal SummaryReportHeaderBase(string reportCaption, ISummaryReportData summaryReportData)
            : base(reportCaption)
        {
            DatabaseCaseCountLabel = LC.CaseCount;
            SelectedCaseCountLabel = LC.SelectedCaseCount;
            SelectionCriteriaLabel = LC.SelectionCriteria;
            NeedsAssistanceCaseCountLabel = LC.NeedAssisCaseCount;

            DatabaseCaseCount = summaryReportData.TotalDatabaseCaseCount;
            SelectedCaseCount = summaryReportData.SelectedCaseCount;
            SelectionCriteriaString = summaryReportData.CaseFilter.Label;

            DatabaseNameLabel = LC.DatabaseNameLabel;
            DatabaseName = summaryReportData.DatabaseName;
            
            NeedsAssistanceCaseCount = summaryReportData.NeedsAssistanceCaseCount;
        }


        public string DatabaseCaseCountLabel { get; private set; }
        public int DatabaseCaseCount { get; private set; }
        public string SelectedCaseCountLabel { get; private set; }
        public int SelectedCaseCount { get; private set; }
        public string SelectionCriteriaLabel { get; private set; }
        public string SelectionCriteriaString { get; private set; }
        public string NeedsAssistanceCaseCountLabel { get; private set; }
        public int NeedsAssistanceCaseCount { get; private set; }
        public string DatabaseNameLabel { get; private set; }
        public string DatabaseName { get; private set; }
    }
}
