/*
 * Printer control for device reports. The data arrives through the bindable DeviceReportData
 * dependency property, and OnSignalSet hands it to ViewerPrintOutReportBase.Create to build the
 * report.
 */
using System.Windows;
using ObroRo.CodeStat.Reports.Reports.Abstract;
using ObroRo.CodeStat.Reports.Reports.CaseReports;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.Reports.WPFIntegration
{
    public class DeviceReportPrinter : ReportPrinter
    {
        public static readonly DependencyProperty DeviceReportDataProperty = DependencyProperty.Register("DeviceReportData", typeof(IDeviceReportData), typeof(DeviceReportPrinter), new FrameworkPropertyMetadata(null));

        public IDeviceReportData DeviceReportData
        {
            get { return (IDeviceReportData)GetValue(DeviceReportDataProperty); }
            // The wrapper only calls SetValue, because WPF bindings and styles set the value
            // without going through this setter.
            set
            {
                SetValue(DeviceReportDataProperty, value);
            }
        }

        protected override Report OnSignalSet()
        {
            var data = DeviceReportData;
            return ViewerPrintOutReportBase.Create(data);
        }
    }
}
