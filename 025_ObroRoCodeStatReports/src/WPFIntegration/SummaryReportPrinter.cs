/*
 * Printer control that picks the concrete summary report for the data bound to SummaryReportData.
 * OnSignalSet tests the data against seven report-data interfaces in a fixed order. It then
 * constructs the matching report class, passing the data cast to that interface.
 */
using System.Windows;
using ObroRo.CodeStat.Reports.Reports.Abstract;
using ObroRo.CodeStat.Reports.Reports.SummaryReports.CaseList;
using ObroRo.CodeStat.Reports.Reports.SummaryReports.CPRSummary;
using ObroRo.CodeStat.Reports.Reports.SummaryReports.PatientSummary;
using ObroRo.CodeStat.Reports.Reports.SummaryReports.ResponseSummary;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.CodeStat.Reports.Reports.SummaryReports.CardiacSummary;

namespace ObroRo.CodeStat.Reports.WPFIntegration
{
    public class SummaryReportPrinter:ReportPrinter
    {
        public static readonly DependencyProperty SummaryReportDataProperty = DependencyProperty.Register("SummaryReportData", typeof (ISummaryReportData), typeof (SummaryReportPrinter), new FrameworkPropertyMetadata(null));

        public ISummaryReportData SummaryReportData
        {
            get { return (ISummaryReportData)GetValue(SummaryReportDataProperty); }
            set
            {
                SetValue(SummaryReportDataProperty, value);
            }
        }

        /// <summary>
        /// The first matching interface wins: data implementing both IPatientsSummaryReportData and
        /// ICaseListReportData, for example, yields a PatientSummaryReport. A new report type needs
        /// its own branch, placed ahead of any interface it also implements if it should take
        /// priority.
        /// </summary>
        protected override Report OnSignalSet()
        {
            var data = SummaryReportData;
            Report report=null;
            if (data is IPatientsSummaryReportData)
            {
                report = new PatientSummaryReport((IPatientsSummaryReportData) data);
            }
            else if (data is ICPRSummaryReportData)
            {
                report = new CPRSummaryReport((ICPRSummaryReportData) data);
            }
            else if (data is IResponseSummaryReportData)
            {
                report = new ResponseSummaryReport((IResponseSummaryReportData) data);
            }
            else if (data is ICardiacArrestFlowReportData)
            {
                report = new CardiacArrestReport((ICardiacArrestFlowReportData) data);
            }
            else if (data is ICaseListReportData)
            {
                report = new CaseListReport((ICaseListReportData) data);
            }
            else if (data is ICardiacSurvivalVsResponseTimeReportData)
            {
                report = new CardiacSurvivalVsResponseTimeReport((ICardiacSurvivalVsResponseTimeReportData) data);
            }
            else if (data is ICardiacMyocardialInfarctionReportData)
            {
                report = new CardiacMIReport((ICardiacMyocardialInfarctionReportData) data);
            }
            // Null data, or data matching none of the interfaces, leaves report at null, and that
            // null is returned as is.
            return report;
        }
    }
}
