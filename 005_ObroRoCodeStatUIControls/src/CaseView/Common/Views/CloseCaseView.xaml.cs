/*
 * Code-behind for the close-case view; its constructor only calls InitializeComponent to build the
 * markup-defined interface, adding no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using ObroRo.CodeStat.UI.Controls.CaseView.Common.ViewModels;

namespace ObroRo.CodeStat.UI.Controls.CaseView.Common.Views
{
    /// <summary>
    /// Interaction logic for CloseCaseView.xaml
    /// </summary>
    public partial class CloseCaseView
    {        
        public CloseCaseView()
        {
            InitializeComponent();
        }
    }
}
