using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseView.Common.Views
{
    /// <summary>
    /// Interaction logic for InitialRhythmAnnotationView.xaml
    /// </summary>
    public partial class InitialRhythmAnnotationView : UserControl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public InitialRhythmAnnotationView()
        {
            // The markup declares no content, so this only initializes an empty control.
            InitializeComponent();
        }
    }
}
