/*
 * Builds the case list summary report from a single embedded RDLC template on SummaryBase, with a
 * plain summary header and the standard footer.
 */
using Microsoft.Reporting.WinForms;
using ObroRo.CodeStat.Reports.Footer;
using ObroRo.CodeStat.Reports.Headers;
using ObroRo.CodeStat.Reports.Localization;
using ObroRo.CodeStat.Reports.Reports.Abstract;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.Reports.Reports.SummaryReports.CaseList
{
    internal class CaseListReport : SummaryBase
    {
        private const string CaseList = "ObroRo.CodeStat.Reports.Templates.CaseList.rdlc";
        private readonly ICaseListReportData _reportData;

        public CaseListReport(ICaseListReportData reportData)
            : base(CaseList, new SummaryReportHeaderBase(LocalizableStrings.CaseListReport, reportData), new ReportFooter(reportData), true)
        {
            _reportData = reportData;
        }

        /// <summary>
        /// The case entities fill the "CaseListDataSet" table, and one CaseListStrings instance
        /// supplies the captions. The names must match the template's datasets.
        /// </summary>
        protected override void PrepareReportDetails(LocalReport report)
        {
            report.DataSources.Add(new ReportDataSource("CaseListDataSet", _reportData.CaseListReportEntities));
            report.DataSources.Add(new ReportDataSource("Strings", new[] { new CaseListStrings() }));
        }
    }
}
