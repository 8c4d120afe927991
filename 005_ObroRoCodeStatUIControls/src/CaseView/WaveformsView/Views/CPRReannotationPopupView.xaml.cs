/*
 * Code-behind for the CPR reannotation popup view; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.Views
{
    public partial class CPRReannotationPopupView : UserControl
    {
        public CPRReannotationPopupView()
        {
            InitializeComponent();
        }
    }
}
