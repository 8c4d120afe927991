/*
 * Code-behind for the EMS response data-entry view; the constructor only loads its markup via
 * InitializeComponent.
 */
using System.Windows;

namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.Views
{
    /// <summary>
    /// Interaction logic for ResponseEmsDataEntryView.xaml
    /// </summary>
    public partial class ResponseEmsDataEntryView
    {
        public ResponseEmsDataEntryView()
        {
            InitializeComponent();
        }
    }
}
