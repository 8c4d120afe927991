/*
 * Code-behind for the CPR view; its constructor only runs InitializeComponent to build the view
 * from its XAML markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStat.UI.Controls.Shared.Views;

namespace ObroRo.CodeStat.UI.Controls.CaseView.CPRView.Views
{
    /// <summary>
    /// Interaction logic for CPRView.xaml
    /// </summary>
    public partial class CPRView
    {
        public CPRView()
        {
            InitializeComponent();
        }
    }
}
