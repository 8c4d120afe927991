using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.Shared.Views {
    /// <summary>
    /// Interaction logic for OptionSelectionView.xaml
    /// </summary>
    public partial class OptionSelectionView: UserControl {
        /// <summary>
        /// Loads the XAML; the control's content exists only after this call.
        /// </summary>
        public OptionSelectionView() {
            InitializeComponent();
        }
    }
}
