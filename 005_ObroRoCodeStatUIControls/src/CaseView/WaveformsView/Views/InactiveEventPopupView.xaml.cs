/*
 * Code-behind for a WPF user control whose constructor only loads its XAML markup.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.Views
{
    public partial class InactiveEventPopupView : UserControl
    {
        public InactiveEventPopupView()
        {
            InitializeComponent();
        }
    }
}
