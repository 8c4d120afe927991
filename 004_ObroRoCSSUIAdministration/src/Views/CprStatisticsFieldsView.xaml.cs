/*
 * Code-behind for the CPR statistics fields control; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace ObroRo.CSS.UI.Administration.Views
{
    /// <summary>
    /// Interaction logic for CprStatisticsFieldsView.xaml
    /// </summary>
    public partial class CprStatisticsFieldsView : UserControl
    {
        public CprStatisticsFieldsView()
        {
            InitializeComponent();
        }
    }
}
