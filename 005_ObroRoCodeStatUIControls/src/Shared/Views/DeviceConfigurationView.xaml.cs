/*
 * Code-behind for the device configuration user control; constructing it only loads the layout
 * declared in its markup.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.Shared.Views
{
    /// <summary>
    /// Interaction logic for DeviceConfigurationView.xaml
    /// </summary>
    public partial class DeviceConfigurationView : UserControl
    {
        public DeviceConfigurationView()
        {
            InitializeComponent();
        }
    }
}
