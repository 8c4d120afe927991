/*
 * Code-behind for the data entry user control; it does nothing beyond loading the layout defined
 * in markup.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.Views
{
    /// <summary>
    /// Interaction logic for DataEntryView.xaml
    /// </summary>
    public partial class DataEntryView : UserControl
    {
        public DataEntryView()
        {
            InitializeComponent();
        }
    }
}
