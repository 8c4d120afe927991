/*
 * Code-behind for the import assistant view; its constructor only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.ImportAssistant.Views
{
    /// <summary>
    /// Interaction logic for ImportAssistantView.xaml
    /// </summary>
    public partial class ImportAssistantView : UserControl
    {
        public ImportAssistantView()
        {
            InitializeComponent();
        }
    }
}
