/*
 * Cardiac survival versus response time report. It gives the cardiac base its three embedded
 * definitions, a header showing how many incomplete cases the data holds, and the standard footer.
 * When the engine processes each subreport, the matching override adds two data sources. One is
 * the case rows, either the incomplete cases or the survival entity. The other is a one-element
 * "Strings" array with that subreport's localized labels, built from the report configuration.
 */
namespace ObroRo.CodeStat.Reports.Reports.SummaryReports.CardiacSummary
{
    using Microsoft.Reporting.WinForms;
    using ObroRo.CodeStat.Reports.Headers;
    using ReportsDataModel.ReportData.Abstract;
    using Localization;
    using Resources;
    using System.Linq;

    internal class CardiacSurvivalVsResponseTimeReport : CardiacBase
    {
        private const string CardiacSurvivalVsResponseTimePath = "ObroRo.CodeStat.Reports.Templates.CardiacSurvivalVsResponseTime.rdlc";
        private const string CardiacSurvivalVsResponseTimeCompleteSubPath = "ObroRo.CodeStat.Reports.Templates.CardiacSurvivalVsResponseTimeCompleteSub.rdlc";
        private const string CardiacSurvivalVsResponseTimeIncompleteSubPath = "ObroRo.CodeStat.Reports.Templates.CardiacSurvivalVsResponseTimeIncompleteSub.rdlc";

        private readonly ICardiacSurvivalVsResponseTimeReportData _reportData;

        internal CardiacSurvivalVsResponseTimeReport(ICardiacSurvivalVsResponseTimeReportData reportData) :
            base(CardiacSurvivalVsResponseTimeCompleteSubPath, CardiacSurvivalVsResponseTimeIncompleteSubPath, CardiacSurvivalVsResponseTimePath,
            new CardiacReportHeader(LocalizableStrings.CardiacSurvivalVsResponseTimeReport, reportData.IncompleteCases.Count(), reportData),
            new Footer.ReportFooter(reportData))
        {
            _reportData = reportData;
        }

        private static void PrepareInCompleteSub(ICardiacSurvivalVsResponseTimeReportData reportData, ReportDataSourceCollection dataSources)
        {
            dataSources.Add(new ReportDataSource("IncompleteDataSet", reportData.IncompleteCases));
            // Data source names must match the dataset names in the subreport definition. Both
            // subreports use "Strings", and each is bound in its own processing event.
            dataSources.Add(new ReportDataSource("Strings", new[]
                {
                    new CardiacSurvivalVsResponseTimeIncompleteSubStrings(reportData.Configuration),
                }));
        }

        private static void PrepareCompleteSub(ICardiacSurvivalVsResponseTimeReportData reportData, ReportDataSourceCollection dataSources)
        {
            dataSources.Add(new ReportDataSource("CompleteDataSet", reportData.CardiacSurvivalVsResponseTimeEntity));
            dataSources.Add(new ReportDataSource("Strings", new[]
                {
                    new CardiacSurvivalVsResponseTimeCompleteSubStrings(reportData.Configuration)
                }));
        }

        protected override void PrepareCompleteSubReport(ReportDataSourceCollection dataSourceCollection)
        {
            PrepareCompleteSub(_reportData, dataSourceCollection);
        }

        protected override void PrepareIncompleteSubReport(ReportDataSourceCollection dataSourceCollection)
        {
            PrepareInCompleteSub(_reportData, dataSourceCollection);
        }
    }
}
