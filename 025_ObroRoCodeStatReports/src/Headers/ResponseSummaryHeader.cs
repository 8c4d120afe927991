/*
 * Builds the header for the response summary report: the caption and data go to the shared summary
 * header base, and the response count with its localized label is added on top.
 */
using ObroRo.CodeStat.Reports.Headers.Abstract;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.Reports.Headers
{
    internal class ResponseSummaryHeader:SummaryReportHeaderBase,IResponseSummaryHeader
    {
        public ResponseSummaryHeader(string reportCaption, IResponseSummaryReportData summaryReportData)
            : base(reportCaption, summaryReportData)
        {
            ResponseCountLabel = LocalizableStrings.ResponseCount;
            ResponseCount = summaryReportData.GetResponseCount();
        }

        public int ResponseCount { get; private set; }

        public string ResponseCountLabel { get; private set; }
    }
}
