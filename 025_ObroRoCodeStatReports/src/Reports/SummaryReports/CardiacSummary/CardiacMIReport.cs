/*
 * Builds the myocardial infarction summary report on CardiacBase from two embedded RDLC templates:
 * a data flow for complete episodes and a list of incomplete cases. The header shows the episode
 * total, cast to int, and the count of incomplete details. The protected overrides forward to
 * private overloads that take the report data as a parameter, and they fill data sources whose
 * names must match the datasets in each template.
 */
using System.Linq;
using Microsoft.Reporting.WinForms;
using ObroRo.CodeStat.Reports.Footer;
using ObroRo.CodeStat.Reports.Footer.Abstract;
using ObroRo.CodeStat.Reports.Headers;
using ObroRo.CodeStat.Reports.Headers.Abstract;
using ObroRo.CodeStat.Reports.Localization;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.Reports.Reports.SummaryReports.CardiacSummary
{
    internal class CardiacMIReport : CardiacBase
    {
        private const string CardiacMIDataFlowPath = "ObroRo.CodeStat.Reports.Templates.CardiacMIDataFlow.rdlc";

        private const string CardiacMIIncompletePath = "ObroRo.CodeStat.Reports.Templates.CardiacMIIncomplete.rdlc";

        private readonly ICardiacMyocardialInfarctionReportData _reportData;

        /// <summary>
        /// IncompleteDetails is counted here and passed again as a data source, so it is enumerated
        /// more than once.
        /// </summary>
        public CardiacMIReport(ICardiacMyocardialInfarctionReportData reportData)
            : base(CardiacMIDataFlowPath, CardiacMIIncompletePath, new CardiacEpisodeReportHeader(LocalizableStrings.CardiacMIReport, LocalizableStrings.NumberOfMICasesLabel, (int)reportData.DataFlowDetails.EpisodesNumberTotal, reportData.IncompleteDetails.Count(), reportData), new ReportFooter(reportData))
        {
            _reportData = reportData;
        }

        /// <summary>
        /// Static because it uses only its parameters. The incomplete details become one table, and
        /// the captions a single-element "Strings" set.
        /// </summary>
        private static void PrepareIncompleteSubReport(ICardiacMyocardialInfarctionReportData reportData, ReportDataSourceCollection dataSources)
        {
            dataSources.Add(new ReportDataSource("IncompleteDataSet", reportData.IncompleteDetails));
            dataSources.Add(new ReportDataSource("Strings", new[] { new CardiacMIIncompleteSubStrings() }));
        }

        /// <summary>
        /// The flow details back three dataset names, and the two therapy outcome sets come from
        /// separate properties. The strings object is built from _reportData, not from the
        /// parameter, and the override passes that same object.
        /// </summary>
        private void PrepareCompleteSubReport(ICardiacMyocardialInfarctionReportData reportData, ReportDataSourceCollection dataSources)
        {
            var conditionFlowDetails = reportData.DataFlowDetails;
            dataSources.Add(new ReportDataSource("CardiacEpisodeDataSet", new[] { conditionFlowDetails }));
            dataSources.Add(new ReportDataSource("CardiacMI", new[] { conditionFlowDetails }));
            dataSources.Add(new ReportDataSource("OutcomeCurrentTherapyDataSet", new[] { reportData.CurrentTherapyOutcomeDetails }));
            dataSources.Add(new ReportDataSource("OutcomeOtherTherapyDataSet", new[] { reportData.OtherTherapyOutcomeDetails }));
            dataSources.Add(new ReportDataSource("AdmitDataSet", new[] { conditionFlowDetails }));
            dataSources.Add(new ReportDataSource("Strings", new[] { new CardiacMIDataFlowSubStrings(_reportData) }));
        }

        /// <summary>
        /// Forwards to the overload above with the stored report data.
        /// </summary>
        protected override void PrepareCompleteSubReport(ReportDataSourceCollection dataSourceCollection)
        {
            PrepareCompleteSubReport(_reportData, dataSourceCollection);
        }

        protected override void PrepareIncompleteSubReport(ReportDataSourceCollection dataSourceCollection)
        {
            PrepareIncompleteSubReport(_reportData, dataSourceCollection);
        }
    }
}
