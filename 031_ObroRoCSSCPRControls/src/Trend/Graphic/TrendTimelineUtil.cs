/*
 * Maps device times to horizontal pixel positions, and back, for a timeline that spreads a start
 * time and a duration across a view rectangle. It uses one pixels-per-second scale, fixed in the
 * constructor.
 */
using System;
using System.Drawing;

namespace ObroRo.CSS.CPRControls.Trend.Graphic
{
    internal class TrendTimelineUtil
    {
        public TrendTimelineUtil(DateTime startDeviceTime, TimeSpan duration, Rectangle viewRect)
        {
            _viewRect = viewRect;
            _startDeviceTime = startDeviceTime;
            _duration = duration;
            // Example: a 600 px view covering 300 s gives 2 px/s. A zero duration makes this
            // double division infinite or NaN instead of throwing.
            _pixelsPerSecond = viewRect.Width / duration.TotalSeconds;
        }

        public DateTime Start
        {
            get { return _startDeviceTime; }
        }

        public DateTime End
        {
            get { return _startDeviceTime + _duration; }
        }

        public TimeSpan Duration
        {
            get { return _duration; }
        }

        public double GetIntervalWidthPx(TimeSpan intervalDuration)
        {
            return intervalDuration.TotalSeconds * _pixelsPerSecond;
        }

        public int GetTimelinePositionPxInt(DateTime deviceTime)
        {
            var duration = deviceTime.Subtract(_startDeviceTime);
            var positionPx = _viewRect.X + duration.TotalSeconds * _pixelsPerSecond;
            // Truncates toward zero. A time exactly at End lands on Right and is moved back one
            // pixel so it stays inside the view; at 2 px/s and X 0, 300 s gives 600, which becomes
            // 599.
            int positionXPx = (int)positionPx;
            if (positionXPx == _viewRect.Right)
            {
                positionXPx--;
            }
            return positionXPx;
        }

        public DateTime GetDeviceTime(int positionXPx)
        {
            // Adds half a pixel so the result is the time at the middle of the pixel column rather
            // than at its left edge.
            var duration = TimeSpan.FromSeconds((positionXPx - _viewRect.X + 0.5) / _pixelsPerSecond);
            return _startDeviceTime + duration;
        }

        public bool IsValueFitTimeline(Rectangle valueRect)
        {
            // True when the rectangle overlaps the view horizontally at all; Y is not checked.
            return valueRect.Right > _viewRect.Left && valueRect.Left < _viewRect.Right;
        }

        public bool Contains(Point pt)
        {
            return _viewRect.Contains(pt);
        }

        private Rectangle _viewRect;
        private readonly DateTime _startDeviceTime;
        private readonly TimeSpan _duration;
        private readonly double _pixelsPerSecond;
    }
}
