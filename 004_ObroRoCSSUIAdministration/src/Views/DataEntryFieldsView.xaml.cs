/*
 * Code-behind for a data entry fields user control; its constructor only loads the control's
 * markup through InitializeComponent.
 */
using System.Windows.Controls;
using ObroRo.Common.Presentation.Core;
using ObroRo.CSS.UI.Administration.Resources;
using ObroRo.CSS.UI.Administration.ViewModels;

namespace ObroRo.CSS.UI.Administration.Views
{
    /// <summary>
    /// Interaction logic for DataEntryFieldsView.xaml
    /// </summary>
    public partial class DataEntryFieldsView : UserControl
    {
        public DataEntryFieldsView()
        {
            InitializeComponent();
        }
    }
}
