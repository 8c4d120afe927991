/*
 * Code-behind for the CPR summary report settings view; the constructor only builds the control
 * from its XAML through InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.Views
{
    /// <summary>
    /// Interaction logic for CPRSummaryReportSettingsView.xaml
    /// </summary>
    public partial class CPRSummaryReportSettingsView : UserControl
    {
        public CPRSummaryReportSettingsView()
        {
            InitializeComponent();
        }
    }
}
