/*
 * Code-behind for a user control whose layout and behavior come entirely from its markup.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseView.Common.Views
{
    public partial class CustomScalingView : UserControl
    {
        public CustomScalingView()
        {
            InitializeComponent();
        }
    }
}
