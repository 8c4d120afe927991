/*
 * Code-behind for a user control whose constructor only calls InitializeComponent to build the
 * layout from its XAML markup.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;

namespace ObroRo.CSS.UI.Administration.Views
{
    /// <summary>
    /// Interaction logic for UserAnnotationsView.xaml
    /// </summary>
    public partial class UserAnnotationsView : UserControl
    {
        public UserAnnotationsView()
        {
            InitializeComponent();
        }
    }
}
