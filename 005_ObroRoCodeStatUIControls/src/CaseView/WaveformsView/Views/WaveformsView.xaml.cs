using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.Views
{
    /// <summary>
    /// Interaction logic for WaveformsView.xaml
    /// </summary>
    public partial class WaveformsView
    {
        public WaveformsView()
        {
            // Builds the view from WaveformsView.xaml. Named elements exist only after this call.
            InitializeComponent();
        }
    }
}
