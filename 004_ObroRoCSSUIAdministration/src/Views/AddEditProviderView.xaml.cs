/*
 * Code-behind for a window whose constructor only calls InitializeComponent to load the layout
 * defined in its XAML.
 */
using System.CodeDom.Compiler;
using System.Windows;

namespace ObroRo.CSS.UI.Administration.Views
{
    /// <summary>
    /// Interaction logic for AddEditProviderView.xaml
    /// </summary>
    public partial class AddEditProviderView : Window
    {
        public AddEditProviderView()
        {
            InitializeComponent();
        }
    }
}
