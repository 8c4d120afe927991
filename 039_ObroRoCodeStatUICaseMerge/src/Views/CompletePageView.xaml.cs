/*
 * Code-behind that only loads the page's markup.
 */
using System.Windows.Controls;


namespace ObroRo.CodeStat.UI.CaseMerge.Views
{
    public partial class CompletePageView : UserControl
    {
        public CompletePageView()
        {
            InitializeComponent();
        }
    }
}
