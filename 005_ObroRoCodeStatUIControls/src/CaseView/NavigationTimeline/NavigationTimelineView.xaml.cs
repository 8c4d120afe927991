/*
 * Code-behind for a WPF user control; its constructor calls InitializeComponent to build the
 * layout defined in markup.
 */
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseView.NavigationTimeline {
    /// <summary>
    /// Interaction logic for NavigationTimelineView.xaml
    /// </summary>
    public partial class NavigationTimelineView: UserControl {
        public NavigationTimelineView() {
            InitializeComponent();
        }
    }
}
