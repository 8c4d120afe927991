/*
 * Chooses the report to print for a case from the runtime type of CaseReportData: event log data
 * gives an EventLogReport and case summary data gives a CaseReport. ReportPrinter calls
 * OnSignalSet when the print signal is set and then previews or prints the returned report.
 */
using System.Windows;
using ObroRo.CodeStat.Reports.Reports.Abstract;
using ObroRo.CodeStat.Reports.Reports.CaseReports;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.Reports.WPFIntegration
{
    /// <summary>
    /// Printer for case reports.
    /// </summary>
    public class CaseReportPrinter : ReportPrinter
    {
        #region Members

        /// <summary>
        /// Identifies the CaseReportData dependency property.
        /// </summary>
        public static readonly DependencyProperty CaseReportDataProperty =
            DependencyProperty.Register("CaseReportData", typeof(ICaseReportData), typeof(CaseReportPrinter),
                new FrameworkPropertyMetadata(null));

        #endregion

        #region Properties

        /// <summary>
        /// Case reports information.
        /// </summary>
        public ICaseReportData CaseReportData
        {
            get { return (ICaseReportData)GetValue(CaseReportDataProperty); }
            set { SetValue(CaseReportDataProperty, value); }
        }

        #endregion

        #region SummaryBaseImplementation

        /// <summary>
        /// Called when a signal has been set
        /// </summary>
        protected override Report OnSignalSet()
        {
            var caseReportData = CaseReportData;
            SummaryBase report = null;

            // Both checks run in turn. If the data implemented both interfaces, the case report
            // would win because it is assigned second.
            if (caseReportData is IEventLogReportData)
            {
                report = new EventLogReport((IEventLogReportData)caseReportData);
            }

            if (caseReportData is ICaseSummaryReportData)
            {
                report = new CaseReport((ICaseSummaryReportData)caseReportData);
            }

            // Null when the data is unset or of neither type; the base handler then throws
            // ArgumentException.
            return report;
        }

        #endregion
    }
}
