using System.Windows;
using System.Windows.Controls;

namespace ObroRo.Common.Presentation.Controls.ChannelSelection
{
    /// <summary>
    /// Interaction logic for TrueCPRChannelSelectionView.xaml
    /// </summary>
    public partial class TrueCPRChannelSelectionView : UserControl
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="TrueCPRChannelSelectionView"/> class.
        /// </summary>
        public TrueCPRChannelSelectionView()
        {
            // Loads the XAML content. Elements named in the markup stay null until this call.
            InitializeComponent();
        }

        #endregion
    }
}
