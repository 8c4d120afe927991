using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.Views
{
    /// <summary>
    /// View that shows the device report.
    /// </summary>
    public partial class DeviceReportView : UserControl
    {
        /// <summary>Initializes a new instance of the <see cref="DeviceReportView"/> class.</summary>
        public DeviceReportView()
        {
            // Loads the XAML markup that defines this control.
            InitializeComponent();
        }
    }
}
