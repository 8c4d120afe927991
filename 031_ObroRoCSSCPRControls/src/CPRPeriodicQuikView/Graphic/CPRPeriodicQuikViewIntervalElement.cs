using System;
using System.Collections;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic
{
    /// <summary>
    /// An element with a length; the wrapped timeline can split it into one segment per visible
    /// line it crosses.
    /// </summary>
    internal abstract class CPRPeriodicQuikViewIntervalElement : CPRPeriodicQuikViewElement
    {
        #region Interval element properties

        public TimeSpan Duration
        {
            get
            {
                return _duration;
            }
            set
            {
                _duration = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Base first so the point cache is current, then the segments are rebuilt; both Time and
        /// Duration changes end here.
        /// </summary>
        protected override void OnChanged()
        {
            base.OnChanged();

            SplitToSubintervals();
        }

        #endregion

        /// <summary>
        /// Determine what subintervals interval element consist of (on 
        /// lines in subject that has already been initialized)
        /// </summary>
        protected void SplitToSubintervals()
        {
            if (_lines == null)
            {
                return;
            }
            var intervalStartTime = _time;
            var intervalEndTime = _time + _duration;
            var currVisRow = 0;

            _subintervals.Clear();
            foreach (var line in _lines)
            {
                if (line.Visible)
                {
                    // intersect the line interval with the current interval

                    if (intervalStartTime >= line.EndTime || intervalEndTime < line.StartTime)
                    {
                        // there is no intersection -> do nothing
                    }
                    else
                    {
                        // An interval ending exactly at a line start still gets a zero-width
                        // segment at that line's left edge.
                        Subinterval subIntrv = new Subinterval();

                        // Clip the interval to this line; hidden lines are skipped and take no
                        // row.
                        var startTime = intervalStartTime > line.StartTime ? intervalStartTime : line.StartTime;
                        // An end beyond the line stops 1 ms before EndTime, which belongs to the
                        // next line, so the segment ends just short of the full width.
                        var endTime = intervalEndTime < line.EndTime ? intervalEndTime : line.EndTime - TimeSpan.FromMilliseconds(1);

                        subIntrv.startPosX = GetElementOffsetX(startTime - line.StartTime);
                        subIntrv.endPosX = GetElementOffsetX(endTime - line.StartTime);
                        subIntrv.posY = CPRQuikViewPeriodLine.Height * currVisRow + CPRQuikViewPeriodLine.ZeroLineOffset; 

                        _subintervals.Add(subIntrv);
                    }
                    ++currVisRow;
                }
            }
        }

        protected TimeSpan _duration = TimeSpan.Zero;
        protected ArrayList _subintervals = new ArrayList();

        /// <summary>
        /// Describes a relative subinterval on a line
        /// </summary>
        /// <remarks>
        /// Used temporarily to keep positions of subintervals relative to timeline lines
        /// </remarks>
        protected struct Subinterval
        {
            /// <summary>
            /// X position of the subinterval start
            /// </summary>
            public float startPosX;

            /// <summary>
            /// X position of the subinterval end
            /// </summary>
            public float endPosX;

            /// <summary>
            /// Y position of the subinterval which is also line Y position
            /// </summary>
            public float posY;
        }
    }
}
