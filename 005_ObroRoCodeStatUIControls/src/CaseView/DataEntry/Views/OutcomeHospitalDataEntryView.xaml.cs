/*
 * Code-behind for a data entry view whose only work is InitializeComponent, which loads its
 * markup-defined content.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.Views
{
    /// <summary>
    /// Interaction logic for OutcomeHospitalDataEntryView.xaml
    /// </summary>
    public partial class OutcomeHospitalDataEntryView
    {
        public OutcomeHospitalDataEntryView()
        {
            InitializeComponent();
        }
    }
}
