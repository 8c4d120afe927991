/*
 * Hosts the case merge window and re-centers it on screen each time a binding pushes a new Width
 * or Height into it.
 */
using System.Windows;
using System.Windows.Data;
using ObroRo.Common.Presentation;

namespace ObroRo.CodeStat.UI.CaseMerge
{
    public partial class CaseMergeDialog : Window
    {
        public CaseMergeDialog()
        {
            InitializeComponent();
        }

        private void Window_OnTargetUpdated(object sender, DataTransferEventArgs e)
        {
            // Only Width and Height updates trigger re-centering; other bound properties are
            // ignored.
            switch (e.Property.Name)
            {
                case "Width":
                case "Height":
                    this.CenterOnScreen();
                    break;
            }
        }
    }
}
