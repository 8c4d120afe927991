using System;
using ObroRo.CodeStatDataModel;

namespace ObroRo.Common.Presentation.Timeline
{
	#region TimelineHelper

	/// <summary>
    /// Provides conversions timeline position &lt;-&gt; absolute value.
    /// </summary>
    public static class TimelineHelper
    {
        /// <summary>
        /// Tries to convert absolute date on timeline to relative position.
        /// </summary>
        /// <param name="timeline">Timeline itself.</param>
        /// <param name="time">Absolute position on the timeline.</param>
        /// <returns>Relative position if it is possible. Null, if not.</returns>
        public static double? TimeToRelativePosition(this ITimelineProvider timeline, DateTime? time)
        {
            TimeInterval timelineLimits = timeline.TimelineBounds;
            // A timeline whose Duration is zero or negative counts as empty. Both an empty
            // timeline and a null time give null.
            if ((timelineLimits.Duration <= TimeSpan.Zero) || !time.HasValue)
            {
                return null;
            }
            double position = TimeToRelativePositionWithoutCheck(timeline, time.Value);
            // Positions outside [0, 1] give null, with both ends inclusive. For a 1 h timeline
            // starting at 10:00, 10:30 gives 0.5, 11:00 gives 1.0, and 11:01 gives null.
            return (position >= 0.0) && (position <= 1.0) ? position : (double?) null;
        }

        /// <summary>
        /// Converts absolute date on timeline to relative position without range checking.
        /// </summary>
        /// <param name="timeline">Timeline itself.</param>
        /// <param name="time">Absolute position on the timeline.</param>
        /// <returns>Relative position. Zero, if the timeline is empty.</returns>
        public static double TimeToRelativePositionWithoutCheck(this ITimelineProvider timeline, DateTime time)
        {
            TimeInterval timelineLimits = timeline.TimelineBounds;
            // The result can be negative or above 1 for times outside the bounds. The ratio is
            // taken in ticks.
            return (timelineLimits.Duration <= TimeSpan.Zero) ? 0.0 : System.Convert.ToDouble((time - timelineLimits.StartTime).Ticks) / timelineLimits.Duration.Ticks ;
        }

        /// <summary>
        /// Tries to convert relative position on timeline to absolute position.
        /// </summary>
        /// <param name="timeline">Timeline itself.</param>
        /// <param name="position">Relative position on the timeline [0..1].</param>
        /// <returns>Absolute position if it is possible. Null, if not.</returns>
        public static DateTime? RelativePositionToTime(this ITimelineProvider timeline, double position)
        {
            // There is no empty-timeline check here. A zero Duration maps every accepted position
            // to StartTime.
            if (position < 0.0 || position > 1.0)
            {
                return null;
            }
            TimeInterval timelineLimits = timeline.TimelineBounds;
            // Adding 0.5 before truncating rounds to the nearest tick. With a Duration of 3 ticks,
            // position 0.5 gives 1.5 + 0.5 = 2 ticks.
            return timelineLimits.StartTime + TimeSpan.FromTicks((long)(timelineLimits.Duration.Ticks * position + 0.5));
        }
    }
	#endregion
}
