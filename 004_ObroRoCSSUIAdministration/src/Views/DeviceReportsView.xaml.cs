/*
 * Code-behind for a user control whose constructor only calls InitializeComponent to build the UI
 * defined in XAML.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;

namespace ObroRo.CSS.UI.Administration.Views
{
    /// <summary>
    /// Interaction logic for DeviceReportsView.xaml
    /// </summary>
    public partial class DeviceReportsView : UserControl
    {
        public DeviceReportsView()
        {
            InitializeComponent();
        }
    }
}
