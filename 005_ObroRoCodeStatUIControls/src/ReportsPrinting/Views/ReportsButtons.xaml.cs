/*
 * Code-behind for the ReportsButtons user control; it only builds the XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.Views
{
    /// <summary>
    /// Interaction logic for ReportsButtons.xaml
    /// </summary>
    public partial class ReportsButtons : UserControl
    {
        public ReportsButtons()
        {
            InitializeComponent();
        }
    }
}
