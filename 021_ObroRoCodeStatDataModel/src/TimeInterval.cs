using System;

namespace ObroRo.CodeStatDataModel
{
    /// <summary>
    /// Represents a time interval.
    /// </summary>
    public struct TimeInterval
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeInterval"/> struct.
        /// </summary>
        /// <param name="startTime">The start time.</param>
        /// <param name="duration">The duration.</param>
        public TimeInterval(DateTime startTime, TimeSpan duration)
            : this()
        {
            StartTime = startTime;
            Duration = duration;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the in point (start time).
        /// </summary>
        /// <value>
        /// The start time.
        /// </value>
        public DateTime StartTime { get; private set; }

        /// <summary>
        /// Gets the duration.
        /// </summary>
        /// <value>
        /// The duration.
        /// </value>
        public TimeSpan Duration { get; private set; }

        /// <summary>
        /// Gets the end time.
        /// </summary>
        /// <value>
        /// The end time.
        /// </value>
        public DateTime EndTime
        {
            // Computed on each call rather than stored, so shifting the start also shifts the end.
            get { return StartTime + Duration; }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Determines whether the time interval contains the specified time (including the end points <see cref="TimeInterval.StartTime"/> and <see cref="TimeInterval.EndTime"/>).
        /// </summary>
        /// <param name="time">The time.</param>
        /// <returns>
        /// True if the specified time is in range [<see cref="TimeInterval.StartTime"/>, <see cref="TimeInterval.EndTime"/>]; otherwise false.
        /// </returns>
        public bool Contains(DateTime time)
        {
            var duration = time - StartTime;
            // Both ends are included. Example: start 10:00 and duration 5 min contain 10:00 and
            // 10:05 but not 10:05:01.
            return duration >= TimeSpan.Zero && duration <= Duration;
        }

        /// <summary>
        /// Determines whether the time interval intersects the specified time interval.
        /// </summary>
        /// <param name="interval">The interval.</param>
        /// <returns>
        /// True if the specified interval intersects this one.
        /// </returns>
        public bool Intersects(TimeInterval interval)
        {
            // Intervals are closed here, so intervals that only touch at an end point count as
            // intersecting.
            return StartTime <= interval.EndTime && interval.StartTime <= EndTime;
        }

        /// <summary>
        /// Finds the intersection between time intervals if they intersect.
        /// </summary>
        /// <param name="interval">The interval.</param>
        /// <returns>
        /// Time interval representing intersection between both intervals (excluding their origins match).
        /// </returns>
        public TimeInterval? FindIntersection(TimeInterval interval)
        {
            var start = StartTime > interval.StartTime ? StartTime : interval.StartTime;
            var end = EndTime < interval.EndTime ? EndTime : interval.EndTime;
            var duration = end - start;

            // A zero-length overlap gives null. Example: [10:00, 10:05] and [10:05, 10:10]
            // intersect per Intersects, but this method returns null for them.
            return duration > TimeSpan.Zero ? new TimeInterval(start, duration) : (TimeInterval?)null;
        }

        /// <summary>
        /// Returns time interval moved by the specified time period.
        /// </summary>
        /// <param name="interval">The interval.</param>
        /// <param name="offset">The offset.</param>
        /// <returns>
        /// Time interval
        /// </returns>
        public static TimeInterval operator +(TimeInterval interval, TimeSpan offset)
        {
            // Only the start moves; the duration stays the same.
            return new TimeInterval(interval.StartTime + offset, interval.Duration);
        }

        /// <summary>
        /// Returns time interval moved by the specified time period.
        /// </summary>
        /// <param name="interval">The interval.</param>
        /// <param name="offset">The offset.</param>
        /// <returns></returns>
        public static TimeInterval operator -(TimeInterval interval, TimeSpan offset)
        {
            return interval + (-offset);
        }

        #endregion
    }
}
