/*
 * Code-behind for CaseEventsView that only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.Shared.Views
{
    public partial class CaseEventsView : UserControl
    {
        public CaseEventsView()
        {
            InitializeComponent();
        }
    }
}
