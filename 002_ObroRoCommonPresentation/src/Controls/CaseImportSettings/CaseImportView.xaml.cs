/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace ObroRo.Common.Presentation.Controls.CaseImportSettings
{
    /// <summary>
    /// Interaction logic for CaseImportView.xaml
    /// </summary>
    public partial class CaseImportView : UserControl
    {
        public CaseImportView()
        {
            InitializeComponent();
        }
    }
}
