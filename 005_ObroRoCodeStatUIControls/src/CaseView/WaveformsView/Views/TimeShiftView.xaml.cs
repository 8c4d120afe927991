/*
 * WPF user control code-behind that only loads its XAML content when constructed.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.Views
{
    public partial class TimeShiftView : UserControl
    {
        public TimeShiftView()
        {
            InitializeComponent();
        }
    }
}
