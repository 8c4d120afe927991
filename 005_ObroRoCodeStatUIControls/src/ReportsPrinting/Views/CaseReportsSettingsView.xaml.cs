/*
 * Code-behind for the case report settings user control; it does nothing beyond loading its
 * markup-defined content.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.Views
{
    /// <summary>
    /// Interaction logic for CaseReportsSettingsView.xaml
    /// </summary>
    public partial class CaseReportsSettingsView : UserControl
    {
        public CaseReportsSettingsView()
        {
            InitializeComponent();
        }
    }
}
