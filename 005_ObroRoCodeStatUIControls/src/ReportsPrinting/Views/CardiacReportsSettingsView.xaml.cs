/*
 * Code-behind for the cardiac reports settings user control; the constructor only calls
 * InitializeComponent to build the control from its XAML markup, with no further logic.
 */
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Controls;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.Views
{
    /// <summary>
    /// Interaction logic for CardiacReportsSettingsView.xaml
    /// </summary>
    public partial class CardiacReportsSettingsView : UserControl
    {
        public CardiacReportsSettingsView()
        {
            InitializeComponent();
        }
    }
}
