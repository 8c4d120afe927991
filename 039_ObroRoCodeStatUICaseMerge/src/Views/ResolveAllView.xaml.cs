/*
 * Code-behind that only loads this resolve-all view's XAML-defined layout.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.CaseMerge.Views
{
    public partial class ResolveAllView : UserControl
    {
        public ResolveAllView()
        {
            InitializeComponent();
        }
    }
}
