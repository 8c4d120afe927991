/*
 * Code-behind for the event timeline user control. Its constructor only loads the XAML markup
 * through InitializeComponent, and it holds no logic of its own.
 */
using System.Windows.Controls;

using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CSS.ToolBox.Collections;

using System.Windows;
using System.Windows.Media.Animation;

namespace ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline
{
    /// <summary>
    /// Interaction logic for EventTimelineView.xaml
    /// </summary>
    public partial class EventTimelineView : UserControl
    {
        public EventTimelineView()
        {
            InitializeComponent();
        }
    }
}
