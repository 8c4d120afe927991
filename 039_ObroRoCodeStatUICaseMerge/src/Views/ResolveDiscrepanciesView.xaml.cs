/*
 * Code-behind that only loads this discrepancy view's XAML-defined layout through
 * InitializeComponent, with no logic.
 */
using System.Windows.Controls;
using System.Windows;
using ObroRo.CodeStat.UI.CaseMerge.ViewModels;

namespace ObroRo.CodeStat.UI.CaseMerge.Views
{
    public partial class ResolveDiscrepanciesView : UserControl
    {
        public ResolveDiscrepanciesView()
        {
            InitializeComponent();
        }
    }
}
