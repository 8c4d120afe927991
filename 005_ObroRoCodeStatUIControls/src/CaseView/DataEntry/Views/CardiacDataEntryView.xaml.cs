/*
 * Code-behind for the cardiac data entry view. Its constructor only loads the XAML-defined layout
 * through InitializeComponent.
 */
using System.Windows.Controls;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;

namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.Views
{
    /// <summary>
    /// Interaction logic for CardiacDataEntryView.xaml.
    /// </summary>
    public partial class CardiacDataEntryView : UserControl
    {
        public CardiacDataEntryView()
        {
            InitializeComponent();
        }
    }
}
