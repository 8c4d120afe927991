/*
 * Printer control that turns any WPF element into a report. The element is supplied through the
 * bindable FrameworkElement dependency property, and OnSignalSet wraps whatever it holds at that
 * moment in a FrameworkElementReport.
 */
using System.Windows;
using ObroRo.CodeStat.Reports.Reports.Abstract;
using ObroRo.CodeStat.Reports.Reports.CurrentViewReport;

namespace ObroRo.CodeStat.Reports.WPFIntegration
{
    public class FrameworkElementPrinter : ReportPrinter
    {
        public static readonly DependencyProperty FrameworkElementProperty =
            DependencyProperty.Register("FrameworkElement", typeof(FrameworkElement), typeof(FrameworkElementPrinter),
                                        new FrameworkPropertyMetadata(null));

        public FrameworkElement FrameworkElement
        {
            get { return (FrameworkElement) GetValue(FrameworkElementProperty); }
            set { SetValue(FrameworkElementProperty, value); }
        }

        /// <summary>
        /// A null element, which is the default, is passed on unchanged.
        /// </summary>
        protected override Report OnSignalSet()
        {
            var element = FrameworkElement;
            Report report = new FrameworkElementReport(element);
            return report;
        }
    }
}
