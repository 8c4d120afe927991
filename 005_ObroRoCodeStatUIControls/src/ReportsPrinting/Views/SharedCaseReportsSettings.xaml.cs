/*
 * Code-behind for a WPF user control; its constructor calls InitializeComponent to build the
 * layout defined in markup.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.Views {
    /// <summary>
    /// Interaction logic for SharedCaseReportsSettings.xaml
    /// </summary>
    public partial class SharedCaseReportsSettings: UserControl {
        public SharedCaseReportsSettings() {
            InitializeComponent();
        }
    }
}
