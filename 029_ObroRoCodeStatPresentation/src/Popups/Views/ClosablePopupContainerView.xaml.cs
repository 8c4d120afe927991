/*
 * Code-behind for a XAML user control whose constructor only builds the control from its markup.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.Presentation.Popups.Views
{
    public partial class ClosablePopupContainerView : UserControl
    {
        public ClosablePopupContainerView()
        {
            InitializeComponent();
        }
    }
}
