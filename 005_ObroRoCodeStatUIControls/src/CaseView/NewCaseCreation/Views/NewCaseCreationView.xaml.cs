/*
 * Code-behind for the new case creation view; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseView.NewCaseCreation.Views
{
    public partial class NewCaseCreationView : UserControl
    {
        public NewCaseCreationView()
        {
            InitializeComponent();
        }
    }
}
