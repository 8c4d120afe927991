/*
 * Extends the shared summary report header with an incomplete-data label and a count of incomplete
 * episodes, which the caller supplies; the caption and report data pass to the base unchanged.
 */
namespace ObroRo.CodeStat.Reports.Headers
{
    using ObroRo.CodeStat.Reports.Resources;
    using ReportsDataModel.ReportData.Abstract;

    internal class CardiacReportHeader : SummaryReportHeaderBase
    {
        public CardiacReportHeader(string reportCaption, int numberOfIncompleteEpisodes, ISummaryReportData reportData)
            : base(reportCaption, reportData)
        {
            IncompleteDataLabel = LocalizableStrings.IncompleteData;
            IncompleteDataCount = numberOfIncompleteEpisodes;
        }

        public string IncompleteDataLabel { get; private set; }
        public int IncompleteDataCount { get; private set; }
    }
}
