/*
 * Arguments for a timeline navigation request, holding a target position named for device time and
 * a NavigateWithOffset flag; both are set only by the constructor and are read-only afterwards.
 */
using System;

namespace ObroRo.CodeStat.UI.Controls.CaseView
{
    /// <summary>
    /// Event arguments for timeline navigation event.
    /// </summary>
    public class TimelineNavigationEventArgs : EventArgs
    {
        public DateTime NavigationPositionDeviceTime { get; private set; }
        public bool NavigateWithOffset { get; private set; }

        public TimelineNavigationEventArgs(DateTime navigationPositionDeviceTime, bool navigateWithOffset)
        {
            NavigationPositionDeviceTime = navigationPositionDeviceTime;
            NavigateWithOffset = navigateWithOffset;
        }
    }
}
