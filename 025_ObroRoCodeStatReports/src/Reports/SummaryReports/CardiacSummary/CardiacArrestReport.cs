/*
 * Builds the cardiac arrest summary report on CardiacBase from two embedded RDLC templates, one
 * for the data flow of complete episodes and one for incomplete cases. The header receives the
 * episode total, truncated to int, and the number of incomplete cases. CardiacBase calls the two
 * Prepare overrides to fill each sub-report's data sources, whose names must match the datasets
 * declared in the matching template.
 */
using System.Linq;
using ObroRo.CodeStat.Reports.Footer;
using ObroRo.CodeStat.Reports.Footer.Abstract;
using ObroRo.CodeStat.Reports.Headers;
using ObroRo.CodeStat.Reports.Localization;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.CodeStat.Reports.Headers.Abstract;

namespace ObroRo.CodeStat.Reports.Reports.SummaryReports.CardiacSummary
{
    using Microsoft.Reporting.WinForms;

    internal class CardiacArrestReport : CardiacBase
    {
        private const string CardiacArrestDataFlowPath = "ObroRo.CodeStat.Reports.Templates.CardiacArrestDataFlow.rdlc";

        private const string CardiacArrestIncompletPath = "ObroRo.CodeStat.Reports.Templates.CardiacArrestIncomplete.rdlc";

        private readonly ICardiacArrestFlowReportData _reportData;

        /// <summary>
        /// IncompleteCases is enumerated here by Count() and is passed again as a data source
        /// later, so the sequence is read more than once.
        /// </summary>
        internal CardiacArrestReport(ICardiacArrestFlowReportData reportData)
            : base(CardiacArrestDataFlowPath, CardiacArrestIncompletPath, new CardiacEpisodeReportHeader(LocalizableStrings.CardiacArrestReport, LocalizableStrings.NumberOfCardiacArrests, (int)reportData.CardiacArrestFlowEntity.EpisodesNumberTotal, reportData.IncompleteCases.Count(), reportData), new ReportFooter(reportData))
        {
            _reportData = reportData;
        }

        protected override void PrepareCompleteSubReport(ReportDataSourceCollection dataSourceCollection)
        {
            // The template binds the same flow entity under three dataset names, and each one is
            // wrapped in a single-element array because a data source takes a collection.
            dataSourceCollection.Add(new ReportDataSource("CardiacEpisodeDataSet", new[] { _reportData.CardiacArrestFlowEntity }));
            dataSourceCollection.Add(new ReportDataSource("CardiacArrest", new[] { _reportData.CardiacArrestFlowEntity }));
            dataSourceCollection.Add(new ReportDataSource("AdmitDataSet", new[] { _reportData.CardiacArrestFlowEntity }));
            dataSourceCollection.Add(new ReportDataSource("OutcomeDataSet", new[] { _reportData.AdmittedOutcomeDetails }));
            // The strings object receives the initial rhythm type and bystander CPR settings from
            // the summary configuration.
            dataSourceCollection.Add(new ReportDataSource("Strings", new[] { new CardiacArrestSubStrings(_reportData.CardiacArrestSummaryConfiguration.InitialRythmType, _reportData.CardiacArrestSummaryConfiguration.BystanderCPR) }));
        }

        protected override void PrepareIncompleteSubReport(ReportDataSourceCollection dataSourceCollection)
        {
            // Unlike the complete sub-report, the incomplete cases go in as the full collection,
            // one row per case.
            dataSourceCollection.Add(new ReportDataSource("CardiacArrestIncompleteDataSet", _reportData.IncompleteCases));
            dataSourceCollection.Add(new ReportDataSource("Strings", new[] { new CardiacArrestIncompleteSubStrings() }));
        }
    }
}
