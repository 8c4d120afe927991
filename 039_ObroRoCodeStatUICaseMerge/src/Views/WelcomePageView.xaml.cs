/*
 * Code-behind that only loads this welcome page's XAML-defined layout.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.CaseMerge.Views
{
    public partial class WelcomePageView : UserControl
    {
        public WelcomePageView()
        {
            InitializeComponent();
        }
    }
}
