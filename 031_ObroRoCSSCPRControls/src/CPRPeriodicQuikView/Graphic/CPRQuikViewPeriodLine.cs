using System;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic
{
    /// <summary>
    /// Describes a period on a time line
    /// </summary>
    public class CPRQuikViewPeriodLine
    {
        #region Construction and Finalization

        public CPRQuikViewPeriodLine(DateTime startTime, TimeSpan duration)
        {
            _startTime = startTime;
            _duration = duration;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Defaults to true. Hidden lines take no row, so every later visible line moves up one
        /// row.
        /// </summary>
        internal bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }

        /// <summary>
        /// Start time of the period
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return _startTime;
            }
        }

        /// <summary>
        /// End time of the period
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                // Elements treat this as exclusive: a time equal to EndTime belongs to the next
                // line.
                return _startTime + _duration;
            }
        }

        /// <summary>
        /// Duration of the period
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                return _duration;
            }
        }

        public static int Height
        {
            get
            {
                return PeriodLineHeight;
            }
        }

        public static int ZeroLineOffset
        {
            get
            {
                return _zeroLineOffset;
            }
        }


        public static int PiontsPer10Sec
        {
            get
            {
                return PointsPer10Sec;
            }
        }

        #endregion

        private const int PeriodLineHeight = 30;
        private const int _zeroLineOffset = 15;
        private const int PointsPer10Sec = 47;

        #region Private data members

        private readonly DateTime _startTime;
        private readonly TimeSpan _duration;
        private bool _visible = true;

        #endregion

    }
}
