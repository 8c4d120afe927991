/*
 * Extends the cardiac report header with an episode line. The base receives the caption, the
 * incomplete-episode count and the report data, and this class keeps the label and total shown for
 * episodes.
 */
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.Reports.Headers
{
    internal class CardiacEpisodeReportHeader : CardiacReportHeader
    {
        public CardiacEpisodeReportHeader(string reportCaption, string cardiacEpisodeLabel, int numberOfCardiacEpisodes, int numberOfIncompleteEpisodes, ISummaryReportData reportData)
            : base(reportCaption, numberOfIncompleteEpisodes, reportData)
        {
            CardiacEpisodeNameLabel = cardiacEpisodeLabel;
            CardiacEpisodeCount = numberOfCardiacEpisodes;
        }

        public string CardiacEpisodeNameLabel { get; private set; }
        public int CardiacEpisodeCount { get; private set; }
    }
}
