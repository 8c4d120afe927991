/*
 * Code-behind for the response summary report settings user control; its constructor only loads
 * the XAML layout.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.Views
{
    public partial class ResponseSummaryReportSettingsView : UserControl
    {
        public ResponseSummaryReportSettingsView()
        {
            InitializeComponent();
        }
    }
}
