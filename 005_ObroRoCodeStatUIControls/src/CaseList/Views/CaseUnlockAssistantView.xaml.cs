/*
 * Code-behind for the case unlock assistant view; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseList.Views
{
    public partial class CaseUnlockAssistantView : UserControl
    {
        public CaseUnlockAssistantView()
        {
            InitializeComponent();
        }
    }
}
