/*
 * Lays out numbered periods on a trend chart as shaded columns: a header strip that holds the
 * period number and a matching column over the values area. Callers add periods, call Refresh with
 * the timeline mapping and both rectangles to rebuild the cached layout, then call Draw. Refresh
 * sorts the periods by start and maps each visible one to pixels. It then trims overlaps, merges
 * runs of very narrow periods into one unlabelled complex column, and widens columns of one pixel
 * or less by taking pixels from their neighbours. Draw picks each column's brushes from its
 * complex flag or its shading.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ObroRo.CSS.CPRControls.InternalControls;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CSS.CPRControls.Trend.Graphic
{
    internal class TrendPeriodsView
    {
        public void AddPeriod(TrendPeriod period)
        {
            _trendPeriods.Add(period);
        }

        public void Clear()
        {
            _trendPeriods.Clear();
        }

        public void Draw(Graphics gr, Font font, Brush textBrush, Brush periodBrushLight, Brush periodBrushDark, Brush periodBrushComplex, Brush periodBrushComplexHdr)
        {
            // The state is saved so that Restore undoes the clip to the union of header and
            // values.
            var prevGrState = gr.Save();

            gr.SetClip(_clipRect);

            foreach (var periodView in _trendPeriodsCache)
            {
                if (periodView.Complex)
                {
                    DrawPeriod(gr, font, textBrush, periodBrushComplex, periodBrushComplexHdr, periodView);
                }
                else
                {
                    // Default shading uses the light brush and alternate shading the dark brush,
                    // for both header and column; any other value throws.
                    switch (periodView.PeriodShading)
                    {
                        case CPRViewPeriodShading.CPRShadeDefault:
                            DrawPeriod(gr, font, textBrush, periodBrushLight, periodBrushLight, periodView);
                            break;

                        case CPRViewPeriodShading.CPRShadeAlternate:
                            DrawPeriod(gr, font, textBrush, periodBrushDark, periodBrushDark, periodView);
                            break;

                        default:
                            throw new Exception("Drawing fault: unsupported period shading");
                    }
                }
            }

            gr.Restore(prevGrState);
        }

        private static void DrawPeriod(Graphics gr, Font font, Brush textBrush, Brush periodBrush,
                                       Brush periodBrushHdr, TrendPeriodViewInfo periodView)
        {
            DrawPeriodRect(gr, periodBrushHdr, periodView.HeaderRect);
            DrawPeriodRect(gr, periodBrush, periodView.PeriodRect);
            // The number is drawn only if the label reports room for it in its header with this
            // font; merged complex columns carry empty text.
            if (periodView.PeriodLabel != null && periodView.PeriodLabel.IsEnoughSpaceForDrawing(gr, font))
            {
                periodView.PeriodLabel.Draw(gr, font, textBrush);
            }
        }

        private static void DrawPeriodRect(Graphics gr, Brush periodBrush, Rectangle rect)
        {
            gr.FillRectangle(periodBrush, rect.X - 0.49f, rect.Y - 0.49f, rect.Width, rect.Height);
        }

        public void Refresh(TrendTimelineUtil timelineUtil, Rectangle headerRect, Rectangle valuesRect)
        {
            // The clip covers both rectangles plus one pixel on every side.
            _clipRect = Rectangle.Union(headerRect, valuesRect);
            _clipRect.Inflate(1, 1);

            _trendPeriods.Sort(ComparePeriodsByTime);
            var unfilteredViews = new List<TrendPeriodViewInfo>(_trendPeriods.Count);

            foreach (var period in _trendPeriods)
            {
                // The period end is exclusive, so a period ending exactly at Start, or one
                // starting exactly at End, is skipped.
                if (period.StartDeviceTime >= timelineUtil.End ||
                    period.StartDeviceTime + period.Duration <= timelineUtil.Start)
                {
                    continue; // if there is no intersection
                }
                var periodView = new TrendPeriodViewInfo();
                var headerStartX = timelineUtil.GetTimelinePositionPxInt(period.StartDeviceTime);
                var headerEndX = timelineUtil.GetTimelinePositionPxInt(period.StartDeviceTime + period.Duration);
                periodView.Complex = false;
                periodView.PeriodShading = period.PeriodShading;

                periodView.HeaderRect = headerRect;
                periodView.HeaderRect.X = headerStartX;
                // The width counts both end pixels, for example X 100 to 130 gives 31. Intersect
                // then clips the header to the header area, and a header that falls wholly outside
                // it becomes empty and is skipped.
                periodView.HeaderRect.Width = headerEndX - headerStartX + 1;

                periodView.HeaderRect.Intersect(headerRect);
                if (periodView.HeaderRect.Width < 1)
                {
                    continue;
                }

                // The column takes the clipped header's X and width, so at this point both share
                // one horizontal span.
                periodView.PeriodRect =  valuesRect;
                periodView.PeriodRect.X = periodView.HeaderRect.X;
                periodView.PeriodRect.Width = periodView.HeaderRect.Width;

                var periodLabel = new CPRLabel();
                periodLabel.Text = period.Number.ToString();
                periodLabel.ClientRectangle = periodView.HeaderRect;
                periodLabel.Alignment = ContentAlignment.MiddleCenter;

                periodView.PeriodLabel = periodLabel;

                unfilteredViews.Add(periodView);
            }

            // Overlaps are trimmed first, so filtering compares the final widths.
            ResolvePeriodIntersections(unfilteredViews);

            _trendPeriodsCache = FilterPeriodViews(unfilteredViews);
        }

        /// <summary>
        /// Compares each view with the one before it; where their columns intersect, the earlier
        /// one is cut to end where the later one starts. Example: earlier X 100 width 31 and later
        /// X 130 give a correction of 30, so the earlier one spans 100 to 129. Throws if the later
        /// view starts left of the earlier.
        /// </summary>
        private static void ResolvePeriodIntersections(List<TrendPeriodViewInfo> unfilteredViews)
        {
            for (int i = 1; i < unfilteredViews.Count; i++)
            {
                if (unfilteredViews[i - 1].PeriodRect.IntersectsWith(unfilteredViews[i].PeriodRect))
                {
                    var correction = unfilteredViews[i].PeriodRect.X - unfilteredViews[i - 1].PeriodRect.X;
                    if (correction < 0)
                    {
                        throw new Exception("Layout fault: unable to resolve period intersections");
                    }
                    // The views are structs held by value, so the changed copy must be stored back
                    // in the list.
                    var periodView = unfilteredViews[i - 1];
                    periodView.PeriodRect.Width = correction;
                    periodView.HeaderRect.Width = correction;
                    unfilteredViews[i - 1] = periodView;
                }
            }
        }

        private static List<TrendPeriodViewInfo> FilterPeriodViews(List<TrendPeriodViewInfo> unfilteredViews)
        {
            if (unfilteredViews.Count < 1)
            {
                return new List<TrendPeriodViewInfo>();
            }

            var periodViewsFiltered = new List<TrendPeriodViewInfo>(unfilteredViews.Count);
            periodViewsFiltered.Add(unfilteredViews[0]);

            for (int i = 1; i < unfilteredViews.Count; i++)
            {
                var prev = unfilteredViews[i - 1];
                var curr = unfilteredViews[i];
                // The test uses the unmerged previous view, so a whole run of views 3 pixels wide
                // or less collapses into the first of them. That view becomes complex, with
                // unioned rectangles and empty label text.
                if (curr.PeriodRect.Width <= 3 && prev.PeriodRect.Width <= 3) // Merge to complex
                {
                    var periodViewFiltered = periodViewsFiltered[periodViewsFiltered.Count - 1];
                    periodViewFiltered.Complex = true;
                    periodViewFiltered.HeaderRect = Rectangle.Union(periodViewFiltered.HeaderRect, curr.HeaderRect);
                    periodViewFiltered.PeriodRect = Rectangle.Union(periodViewFiltered.PeriodRect, curr.PeriodRect);
                    periodViewFiltered.PeriodLabel.Text = string.Empty;
                    periodViewsFiltered[periodViewsFiltered.Count - 1] = periodViewFiltered;
                }
                else
                {
                    periodViewsFiltered.Add(curr);
                }
            }

            // Second pass: a column of width 1 or less borrows pixels. If there is a next column
            // it takes 1 pixel from that column's start, or 2 for an empty first column. If it is
            // still 1 pixel or less, it also takes 1 pixel from the end of the previous column.
            // Example: an empty middle column at X 200 ends at X 199 with width 2.
            for (int i = 0; i < periodViewsFiltered.Count; i++)
            {
                var periodView = periodViewsFiltered[i];
                if (periodView.PeriodRect.Width <= 1)
                {
                    if (i + 1 < periodViewsFiltered.Count)
                    {
                        var offset = i == 0 && periodView.PeriodRect.Width < 1 ? 2 : 1;
                        periodView.HeaderRect.Width += offset;
                        periodView.PeriodRect.Width += offset;

                        // Shift next
                        var nextPeriodView = periodViewsFiltered[i + 1];
                        nextPeriodView.HeaderRect.X += offset;
                        nextPeriodView.HeaderRect.Width -= offset;
                        nextPeriodView.PeriodRect.X += offset;
                        nextPeriodView.PeriodRect.Width -= offset;
                        periodViewsFiltered[i + 1] = nextPeriodView;
                    }

                    if (periodView.PeriodRect.Width <= 1) // Period is still small
                    {
                        if (i > 0)
                        {
                            //Shift prev
                            periodView.HeaderRect.X -= 1;
                            periodView.HeaderRect.Width += 1;
                            periodView.PeriodRect.X -= 1;
                            periodView.PeriodRect.Width += 1;

                            var prevPeriodView = periodViewsFiltered[i - 1];
                            prevPeriodView.HeaderRect.Width -= 1;
                            prevPeriodView.PeriodRect.Width -= 1;
                            periodViewsFiltered[i - 1] = prevPeriodView;
                        }
                    }
                    // Stores the widened copy back; the neighbours were already written back
                    // above.
                    periodViewsFiltered[i] = periodView;
                }
            }

            return periodViewsFiltered;
        }

        /// <summary>
        /// Sorts by start time, ascending. List.Sort is not stable, so periods with equal starts
        /// keep no set order.
        /// </summary>
        static int ComparePeriodsByTime(TrendPeriod p1, TrendPeriod p2)
        {
            if (p1.StartDeviceTime == p2.StartDeviceTime)
            {
                return 0;
            }
            if (p1.StartDeviceTime > p2.StartDeviceTime)
            {
                return 1;
            }
            return -1;
        }

        readonly List<TrendPeriod> _trendPeriods = new List<TrendPeriod>();

        /// <summary>
        /// Cached layout of one period, or of a merged run of narrow periods when Complex is set;
        /// the rectangles are in pixels.
        /// </summary>
        struct TrendPeriodViewInfo
        {
            public CPRViewPeriodShading PeriodShading;
            public bool Complex;
            public Rectangle HeaderRect;
            public Rectangle PeriodRect;
            public CPRLabel PeriodLabel;
        }

        /// <summary>
        /// Replaced as a whole on each Refresh. Clear empties only the input periods, so Draw keeps
        /// painting the last layout until the next Refresh.
        /// </summary>
        List<TrendPeriodViewInfo> _trendPeriodsCache = new List<TrendPeriodViewInfo>();
        private Rectangle _clipRect;
    }
}
