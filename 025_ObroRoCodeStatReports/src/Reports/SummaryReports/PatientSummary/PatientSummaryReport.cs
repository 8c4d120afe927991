/*
 * Builds the patient summary RDLC report. The base class receives the main template path, a
 * summary header and a footer. PrepareReportDetails loads the age, gender and race subreport
 * templates under fixed names, adds the report configuration as the main dataset, and subscribes
 * to subreport processing. Each time a subreport renders, the handler matches its name and fills
 * its data sources from the patient data held by this instance.
 */
using System.IO;
using Microsoft.Reporting.WinForms;
using ObroRo.CodeStat.Reports.Footer;
using ObroRo.CodeStat.Reports.Headers;
using ObroRo.CodeStat.Reports.Localization;
using ObroRo.CodeStat.Reports.Reports.Abstract;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.CodeStat.Reports.Reports.SummaryReports.PatientSummary
{
    internal class PatientSummaryReport : SummaryBase
    {
        /// <summary>
        /// Names of embedded report templates, passed to
        /// ReportsConfigurationHelper.GetResourceStream; they must match the embedded resource
        /// names exactly.
        /// </summary>
        private const string AgeSummarySubPath =
            "ObroRo.CodeStat.Reports.Templates.AgeSummarySub.rdlc";

        private const string GenderSummarySubPath =
            "ObroRo.CodeStat.Reports.Templates.GenderSummarySub.rdlc";

        private const string RaceSummarySubPath =
            "ObroRo.CodeStat.Reports.Templates.RaceSummarySub.rdlc";

        private const string PatientSummarySubPath =
            "ObroRo.CodeStat.Reports.Templates.PatientSummarySub.rdlc";

        /// <summary>
        /// Subreport names used both when the definitions are loaded and in the processing switch;
        /// they must also match the subreport references inside the main template.
        /// </summary>
        private const string AgeSummarySub = "AgeSummarySub";
        private const string GenderSummarySub = "GenderSummarySub";
        private const string RaceSummarySub = "RaceSummarySub";

        /// <summary>
        /// Read on every subreport processing event, so it must stay valid for as long as the
        /// report renders.
        /// </summary>
        private readonly IPatientsSummaryReportData _reportData;

        public PatientSummaryReport(IPatientsSummaryReportData reportData)
            : base(PatientSummarySubPath,
                new SummaryReportHeaderBase(LocalizableStrings.PatientSummary, reportData), new ReportFooter(reportData),
                false)
        {
            _reportData = reportData;
        }

        private static void PrepareRaceSubReport(IPatientsSummaryReportData reportData,
            ReportDataSourceCollection dataSources)
        {
            // Dataset names such as RaceSummaryDataSet and Strings must equal the dataset names
            // declared in the subreport template, or the report cannot bind them.
            dataSources.Add(new ReportDataSource(@"RaceSummaryDataSet", reportData.PatientsByRaceDistribution));

            // The captions are wrapped in a one-element array because a data source needs a
            // collection; the template reads its single row.
            dataSources.Add(new ReportDataSource(@"Strings",
                new[] {new RaceSummarySubStrings()}));
        }

        /// <summary>
        /// Called for each subreport instance as it renders. e.ReportPath carries the subreport
        /// name, and a name that matches none of the cases adds no data sources.
        /// </summary>
        private void LocalReportSubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            switch (e.ReportPath)
            {
                case RaceSummarySub:
#pragma warning disable HeapAnalyzerImplicitParamsAllocationRule // Avoid implicit params arguments
                    PrepareRaceSubReport(_reportData, e.DataSources);
#pragma warning restore HeapAnalyzerImplicitParamsAllocationRule // Avoid implicit params arguments
                    break;
                case AgeSummarySub:
#pragma warning disable HeapAnalyzerImplicitParamsAllocationRule // Avoid implicit params arguments
                    PrepareAgeSubReport(_reportData, e.DataSources);
#pragma warning restore HeapAnalyzerImplicitParamsAllocationRule // Avoid implicit params arguments
                    break;
                case GenderSummarySub:
#pragma warning disable HeapAnalyzerImplicitParamsAllocationRule // Avoid implicit params arguments
                    PrepareGenderSubReport(_reportData, e.DataSources);
#pragma warning restore HeapAnalyzerImplicitParamsAllocationRule // Avoid implicit params arguments
                    break;
            }
        }

        private static void PrepareGenderSubReport(IPatientsSummaryReportData reportData,
            ReportDataSourceCollection dataSources)
        {
            dataSources.Add(new ReportDataSource(@"GenderSummaryDataSet",
                reportData.PatientsByGenderDistribution));
            dataSources.Add(new ReportDataSource(@"Strings", new[] {new GenderSummarySubStrings()}));
        }

        private static void PrepareAgeSubReport(IPatientsSummaryReportData reportData,
            ReportDataSourceCollection dataSources)
        {
            dataSources.Add(new ReportDataSource(@"AgeSummaryDataSet", reportData.PatientsByAgeDistribution));
            dataSources.Add(new ReportDataSource(@"Strings", new[] {new AgeSummarySubStrings()}));
            // The single age statistic is also wrapped in a one-element array so the template can
            // bind it as a one-row dataset.
            dataSources.Add(new ReportDataSource(@"AgeStatisticDataSet", new[] {reportData.AgeStatistic}));
        }

        /// <summary>
        /// The definitions must be loaded before rendering, so the names used in the switch can
        /// resolve to templates.
        /// </summary>
        private static void PrepareSubReports(LocalReport localReport)
        {
            localReport.LoadSubreportDefinition(AgeSummarySub,
                ReportsConfigurationHelper.GetResourceStream(AgeSummarySubPath));
            localReport.LoadSubreportDefinition(RaceSummarySub,
                ReportsConfigurationHelper.GetResourceStream(RaceSummarySubPath));
            localReport.LoadSubreportDefinition(GenderSummarySub,
                ReportsConfigurationHelper.GetResourceStream(GenderSummarySubPath));
        }

        private static void PrepareContainerDataSet(LocalReport report,
            IPatientSummaryReportConfiguration reportConfiguration)
        {
            // The configuration object becomes the one row of the main report's
            // ReportConfigDataSet.
            report.DataSources.Add(new ReportDataSource(@"ReportConfigDataSet",
                new[] {reportConfiguration}));
        }

        protected override void PrepareReportDetails(LocalReport report)
        {
            PrepareSubReports(report);
            PrepareContainerDataSet(report, _reportData.ReportConfiguration);
            // Subscribes after the definitions and the main dataset are set up; the subreport data
            // is supplied lazily through this handler.
            report.SubreportProcessing += LocalReportSubreportProcessing;
        }
    }
}
