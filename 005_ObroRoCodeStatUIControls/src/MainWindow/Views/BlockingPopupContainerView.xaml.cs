/*
 * Code-behind for a XAML view; its constructor only loads the markup through InitializeComponent.
 */
using System.Windows;
using ObroRo.CodeStat.Presentation.Core;

namespace ObroRo.CodeStat.UI.Controls.MainWindow.Views
{
    public partial class BlockingPopupContainerView
    {
        public BlockingPopupContainerView()
        {
            InitializeComponent( );
        }
    }
}
