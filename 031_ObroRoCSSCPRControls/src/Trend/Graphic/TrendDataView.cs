/*
 * Turns trend values, each a device time with a low and a high value, into pixel bars for a trend
 * chart. Callers add values, then call Refresh with the timeline mapping, the value scale and the
 * plot rectangle to rebuild the cached bars, and then call Draw, which only paints that cache
 * inside a clip rectangle. Refresh sorts the values by time, sizes every bar from the smallest gap
 * between neighbours, and flags bars whose range leaves the scale so Draw can add an overrun strip
 * at the top or bottom. NoData reads the cache, so it changes only on Refresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ObroRo.CSS.CPRControls.Trend.Graphic
{
    internal class TrendDataView
    {
        public TimeSpan ExpectedValuesDistance
        {
            get { return _expectedValuesDistance; }
            set { _expectedValuesDistance = value; }
        }

        public bool NoData
        {
            get { return _trendBarsCache.Count == 0; }
        }

        const double RelativeBarWidth = 0.6;
        const int OverrunRectHeightPx = 3;

        public void AddValue(TrendValue value)
        {
            _trendValues.Add(value);
        }

        public void Clear()
        {
            _trendValues.Clear();
        }

        public void Draw(Graphics gr, Brush valueBarBrush, Brush valueOverrunBrush, Pen valueBarOutlinePen)
        {
            // The graphics state is saved so that Restore undoes the clip set next.
            var prevGrState = gr.Save();

            gr.SetClip(_clipRect);

            foreach (var bar in _trendBarsCache)
            {
                DrawBar(gr, valueBarBrush, valueOverrunBrush, valueBarOutlinePen, bar);
            }

            gr.Restore(prevGrState);
        }

        private void DrawBar(Graphics gr, Brush valueBarBrush, Brush valueOverrunBrush, Pen valueBarOutlinePen, TrendBarViewInfo bar)
        {
            var barRect = bar.BarRectPx;
            // Shrinks the bar by one pixel because DrawRectangle outlines one pixel past the given
            // size. A bar of height 1 becomes 0 and is drawn as a single line, and a negative
            // height draws no body.
            barRect.Width -= 1;
            barRect.Height -= 1;
            if (barRect.Height > 0)
            {
                gr.FillRectangle(valueBarBrush, barRect);
                gr.DrawRectangle(valueBarOutlinePen, barRect);
            }
            else if (barRect.Height == 0)
            {
                gr.DrawLine(valueBarOutlinePen, barRect.Left - 0.49f, barRect.Top, barRect.Right + 0.49f, barRect.Y);
            }

            if (bar.OverrunLow)
            {
                // Overrun strips lie just outside the values area but inside the widened clip.
                // Example: values at Y 100 with height 50 give a clip from 96 to 153, a low strip
                // starting at 150 and a high strip starting at 97, each 2 pixels tall.
                var overrunRect = new Rectangle(barRect.X, _clipRect.Bottom - OverrunRectHeightPx, barRect.Width,
                                                OverrunRectHeightPx - 1);
                gr.FillRectangle(valueOverrunBrush, overrunRect);
                gr.DrawRectangle(valueBarOutlinePen, overrunRect);
            }
            if (bar.OverrunHigh)
            {
                var overrunRect = new Rectangle(barRect.X, _clipRect.Top + 1, barRect.Width,
                                                OverrunRectHeightPx - 1);
                gr.FillRectangle(valueOverrunBrush, overrunRect);
                gr.DrawRectangle(valueBarOutlinePen, overrunRect);
            }
        }

        public void Refresh(TrendTimelineUtil timelineUtil, TrendScale scale, Rectangle valuesRect)
        {
            _clipRect = valuesRect;
            // Widens the clip 4 pixels above and 3 below the values area so the overrun strips
            // stay visible.
            _clipRect.Y -= 4;
            _clipRect.Height += 7;

            _trendValues.Sort(CompareValuesByTime);
            var minValuesDistance = GetMinValuesDistance();

            _trendBarsCache.Clear();
            // A bar is 60% of the pixel width of the smallest gap, plus one, and at least 2
            // pixels. Example: a 30 s gap at 2 px/s is 60 px, giving (int)36 + 1 = 37.
            var barWidth = (int)(timelineUtil.GetIntervalWidthPx(minValuesDistance) * RelativeBarWidth) + 1;
            if (barWidth < 2)
            {
                barWidth = 2;
            }

            // Pixels per unit of value.
            var krValues = valuesRect.Height / (scale.MaxValue - scale.MinValue);

            // Only values at or after Start, and no more than one minimum gap past End, become
            // candidate bars; IsValueFitTimeline then drops any whose rectangle falls outside the
            // view.
            foreach (var value in _trendValues)
            {
                // If value intersects timeline interval
                if (!(value.DeviceTime < timelineUtil.Start) &&
                    !(value.DeviceTime - minValuesDistance > timelineUtil.End))
                {
                    TrendBarViewInfo bar = new TrendBarViewInfo();
                    bar.BarRectPx = new Rectangle();

                    // The bar's right edge sits on the value's time, so the bar reaches back over
                    // the interval before it. Example: position 200 and width 37 give X 164,
                    // covering 164 to 200.
                    var deviceTimeXPos = timelineUtil.GetTimelinePositionPxInt(value.DeviceTime);
                    bar.BarRectPx.X = deviceTimeXPos - barWidth + 1;
                    bar.BarRectPx.Width = barWidth;
                    bar.OverrunLow = value.ValueLow < scale.MinValue;
                    bar.OverrunHigh = value.ValueHigh > scale.MaxValue;

                    // y1 and y2 are heights above the bottom of the values area. A value exactly
                    // at MaxValue maps to Height and is pulled back one pixel to stay inside.
                    var y1 = (int)((value.ValueHigh - scale.MinValue) * krValues);
                    if (y1 == valuesRect.Height)
                    {
                        y1 = valuesRect.Height - 1;
                    }
                    var y2 = (int)((value.ValueLow - scale.MinValue) * krValues);
                    if (y2 == valuesRect.Height)
                    {
                        y2 = valuesRect.Height - 1;
                    }
                    // An overrunning end is pinned one pixel past its edge. Example: height 50
                    // with both overruns gives y1 50 and y2 -1, so the bar starts at valuesRect.Y
                    // - 1 and is 52 pixels tall.
                    if (bar.OverrunHigh)
                    {
                        y1 = valuesRect.Height;
                    }
                    if (bar.OverrunLow)
                    {
                        y2 = -1;
                    }
                    // Converts bottom-up heights to top-down screen Y. The height counts both end
                    // pixels, so equal low and high values give a 1-pixel bar.
                    bar.BarRectPx.Y = valuesRect.Y + valuesRect.Height - 1 - y1;
                    bar.BarRectPx.Height = y1 - y2 + 1;

                    if (timelineUtil.IsValueFitTimeline(bar.BarRectPx))
                    {
                        _trendBarsCache.Add(bar);
                    }
                }
            }
        }

        /// <summary>
        /// Sorts by device time, ascending. List.Sort is not stable, so values with equal times can
        /// end up in any order.
        /// </summary>
        static int CompareValuesByTime(TrendValue v1, TrendValue v2)
        {
            if (v1.DeviceTime == v2.DeviceTime)
            {
                return 0;
            }
            if (v1.DeviceTime > v2.DeviceTime)
            {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// Needs _trendValues already sorted. It starts from the expected distance (30 s by
        /// default) and lowers it to the smallest gap between neighbours, so it never exceeds that
        /// distance. Duplicate times give zero, which still yields the minimum bar width of 2.
        /// </summary>
        TimeSpan GetMinValuesDistance()
        {
            var minDistance = _expectedValuesDistance;

            if (_trendValues.Count > 1)
            {
                var prevDeviceTime = _trendValues[0].DeviceTime;

                for (int i = 1; i < _trendValues.Count; i++)
                {
                    var distance = _trendValues[i].DeviceTime.Subtract(prevDeviceTime);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                    }
                    prevDeviceTime = _trendValues[i].DeviceTime;
                }
            }
            return minDistance;
        }

        readonly List<TrendValue> _trendValues = new List<TrendValue>();
        TimeSpan _expectedValuesDistance = TimeSpan.FromSeconds(30);

        struct TrendBarViewInfo
        {
            public Rectangle BarRectPx;
            public bool OverrunLow;
            public bool OverrunHigh;
        }

        readonly List<TrendBarViewInfo> _trendBarsCache = new List<TrendBarViewInfo>();
        private Rectangle _clipRect;
    }
}
