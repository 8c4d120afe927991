using System.Windows;
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.Views
{
    /// <summary>
    /// Interaction logic for CaseViewReportsSettingsView.xaml
    /// </summary>
    public partial class CaseViewReportsSettingsView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaseViewReportsSettingsView"/> class.
        /// </summary>
        public CaseViewReportsSettingsView()
        {
            // Builds the settings view from its XAML; this class holds no further logic.
            InitializeComponent();
        }
    }
}
