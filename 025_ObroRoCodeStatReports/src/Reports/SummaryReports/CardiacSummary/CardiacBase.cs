/*
 * Base for cardiac summary reports rendered with a Microsoft Reporting LocalReport, each made of a
 * main definition plus two subreports, one for complete data and one for incomplete data.
 * PrepareReportDetails loads both subreport definitions from embedded resources under fixed names
 * and subscribes to SubreportProcessing. Whenever the engine renders a subreport, the handler
 * routes by that name to the matching abstract method, where subclasses add the data sources it
 * needs.
 */
using Microsoft.Reporting.WinForms;
using ObroRo.CodeStat.Reports.Headers.Abstract;
using ObroRo.CodeStat.Reports.Localization;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.CodeStat.Reports.Footer.Abstract;
using ObroRo.CodeStat.Reports.Reports.Abstract;

namespace ObroRo.CodeStat.Reports.Reports.SummaryReports.CardiacSummary
{
    internal abstract class CardiacBase : SummaryBase
    {
        /// <summary>
        /// Main definition used when a subclass passes no definition of its own.
        /// </summary>
        private const string CardiacSummaryPath = "ObroRo.CodeStat.Reports.Templates.CardiacSummarySub.rdlc";
        /// <summary>
        /// These names must match the subreport names used in the main definition, because the
        /// processing handler compares e.ReportPath against them.
        /// </summary>
        private const string CompleteDataSub = "CompleteData";
        private const string InCompleteDataSub = "InCompleteData";
        private readonly string _completeSubReportPath;
        private readonly string _incompleteSubReportPath;

        protected CardiacBase(string completeSubReportPath, string incompleteSubReportPath, string reportBodyDef,
                              IHeader reportHeader, IReportFooter reportFooter)
            : base(reportBodyDef, reportHeader, reportFooter, false)
        {
            _completeSubReportPath = completeSubReportPath;
            _incompleteSubReportPath = incompleteSubReportPath;
        }

        protected CardiacBase(string completeSubReportPath, string incompleteSubReportPath, IHeader reportHeader,
                              IReportFooter reportFooter)
            : this(completeSubReportPath, incompleteSubReportPath, CardiacSummaryPath, reportHeader, reportFooter)
        {
        }

        protected override void PrepareReportDetails(LocalReport report)
        {

            report.LoadSubreportDefinition(CompleteDataSub, ReportsConfigurationHelper.GetResourceStream(_completeSubReportPath));
            report.LoadSubreportDefinition(InCompleteDataSub, ReportsConfigurationHelper.GetResourceStream(_incompleteSubReportPath));

            report.SubreportProcessing += ReportSubreportProcessing;
            // Makes the viewer show full subreport error text instead of a generic message.
            report.ShowDetailedSubreportMessages = true;
        }

        private void ReportSubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            // Any other subreport name gets no data sources from this handler.
            switch (e.ReportPath)
            {
                case CompleteDataSub:
                    PrepareCompleteSubReport(e.DataSources);
                    break;
                case InCompleteDataSub:
                    PrepareIncompleteSubReport(e.DataSources);
                    break;
            }
        }

        protected abstract void PrepareCompleteSubReport(ReportDataSourceCollection dataSourceCollection);

        protected abstract void PrepareIncompleteSubReport(ReportDataSourceCollection dataSourceCollection);
    }
}
