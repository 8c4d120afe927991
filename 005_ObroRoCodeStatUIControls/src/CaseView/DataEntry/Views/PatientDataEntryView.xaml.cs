/*
 * Code-behind for a WPF user control that only loads its XAML-defined layout when constructed.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.Views
{
    public partial class PatientDataEntryView : UserControl
    {
        public PatientDataEntryView()
        {
            InitializeComponent();
        }
    }
}
