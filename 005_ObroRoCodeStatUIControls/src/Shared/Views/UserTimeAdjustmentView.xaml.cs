/*
 * Code-behind for the user time adjustment view; its constructor only loads the XAML markup.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.Shared.Views
{
    /// <summary>
    /// Interaction logic for UserTimeAdjustmentView.xaml
    /// </summary>
    public partial class UserTimeAdjustmentView : UserControl
    {
        public UserTimeAdjustmentView()
        {
            InitializeComponent();
        }
    }
}
