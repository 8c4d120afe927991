/*
 * Exposes CPR view report data as a WPF dependency property and, when asked, builds a
 * CPRViewReport from whatever value is bound at that moment.
 */
using System.Windows;
using ObroRo.CodeStat.Reports.Reports.Abstract;
using ObroRo.CodeStat.Reports.Reports.CaseReports;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.Reports.WPFIntegration
{
    public class CPRViewReportPrinter : ReportPrinter
    {
        /// <summary>
        /// Registered with a null default, so an unbound printer hands null to the report
        /// constructor.
        /// </summary>
        public static readonly DependencyProperty CPRViewReportDataProperty = DependencyProperty.Register(
            @"CPRViewReportData", typeof(ICPRViewReportData), typeof(CPRViewReportPrinter),
            new FrameworkPropertyMetadata(null));

        public ICPRViewReportData CPRViewReportData
        {
            get { return (ICPRViewReportData) GetValue(CPRViewReportDataProperty); }
            set { SetValue(CPRViewReportDataProperty, value); }
        }

        /// <summary>
        /// Reads the property once and passes it on unchanged, together with true, creating a new
        /// report on every call.
        /// </summary>
        protected override Report OnSignalSet()
        {
            var cprViewReportData = CPRViewReportData;
            return new CPRViewReport(cprViewReportData, true);
        }
    }
}
