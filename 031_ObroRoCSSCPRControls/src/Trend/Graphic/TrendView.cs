/*
 * Holds a trend chart's settings, values and CPR periods, and turns them into pixel geometry and
 * drawing tools. Values and periods go straight to the data and periods sub-views; the setters
 * only store settings. Refresh rebuilds the whole layout cache (rectangles, pens, brushes, fonts,
 * labels, timeline) from the drawing rectangle and the stored settings, then refreshes both
 * sub-views. Draw, HitTest and HitPosition read only that cache, so a setting takes effect only
 * after the next Refresh. Refresh and Draw lock on the instance, so a paint never sees a
 * half-rebuilt cache.
 */
using System;

using System.Collections.Generic;

using System.Drawing;
using System.Drawing.Drawing2D;

using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CSS.CPRControls.InternalControls;

namespace ObroRo.CSS.CPRControls.Trend.Graphic
{
    /// <summary>
    /// Trend Control draw helper. Provides methods to draw control.
    /// </summary>
    class TrendView
    {
        #region Private consts
        /// <summary>
        /// Every rectangle is separated from its neighbour by this many pixels so a 1-pixel border
        /// can sit in the gap without covering content.
        /// </summary>
        private const Int32 BorderThicknessPx = 1;
        /// <summary>
        /// Fixed pixel sizes; only the width follows the drawing rectangle. With a top of 0 the
        /// bands stack as header 0-17, periods header 19-32, values 34-100 and time scale 102-121.
        /// </summary>
        private const Int32 ValueScaleWidthPx = 24;
        private const Int32 HeaderHeightPx = 18;
        private const Int32 PeriodsHeaderHeightPx = 14;

        private const Int32 ValuesAreaHeightPx = 67;
        private const Int32 TimeScaleHeightPx = 20;

        private const Int32 TickMarkHeightPx = 5;
        /// <summary>
        /// Five ticks give four equal intervals, both in tick placement and in the time offsets
        /// written on the labels.
        /// </summary>
        private const Int32 TimelineTickCount = 5;
        
        /// <summary>
        /// Three lines split the values area into four bands.
        /// </summary>
        private const Int32 GridLinesCount = 3;

        private const String FontFamily = "Arial";
        /// <summary>
        /// Sizes are in pixels, because Refresh creates the fonts with GraphicsUnit.Pixel.
        /// </summary>
        private const Single StandardFontSizePx = 12.007f;
        private const Single SmallFontSizePx = 9.3388f;
        #endregion
        
        #region Public properties

        /// <summary>
        /// Gets or sets trend session start device time
        /// </summary>
        public DateTime StartDeviceTime
        {
            get 
            { 
                return _startDeviceTime; 
            }
            
            set 
            { 
                // Only stored; the timeline and time labels pick it up on the next Refresh.
                _startDeviceTime = value; 
            }
        }
        
        /// <summary>
        /// Gets or sets trend session time adjustment
        /// </summary>
        public TimeSpan TimeAdjustment
        {
            get 
            { 
                return _timeAdjustment; 
            }
            
            set 
            { 
                // Used only in the label text for actual-time mode; the timeline itself is built
                // from the unadjusted start time.
                _timeAdjustment = value; 
            }
        }
        
        /// <summary>
        /// Gets or sets duration of data shown on trend 
        /// </summary>
        public TimeSpan Duration
        {
            get 
            { 
                return _duration; 
            } 
            
            set 
            { 
                _duration = value; 
            }
        }
        
        /// <summary>
        /// Gets or sets time display mode: trend start time or duration
        /// </summary>
        public DisplayTimeMode TimeDisplayMode
        {
            get 
            { 
                return _timeDisplayMode; 
            }
            
            set 
            { 
                _timeDisplayMode = value; 
            }
        }
        
        /// <summary>
        /// Gets or sets trend title
        /// </summary>
        public String Title
        {
            get 
            { 
                return _title; 
            }
            set 
            { 
                _title = value; 
            }
        }

        /// <summary>
        /// Gets or sets expected distance between trend values
        /// </summary>
        public TimeSpan ExpectedValuesDistance
        {
            get 
            { 
                // Not stored here; read from and written to the data sub-view.
                return _dataView.ExpectedValuesDistance; 
            }
            set 
            { 
                _dataView.ExpectedValuesDistance = value; 
            }
        }
        
        /// <summary>
        /// Gets or sets trend border color
        /// </summary>
        public Color BorderColor
        {
            get 
            { 
                return _borderColor; 
            }
            set 
            { 
                _borderColor = value; 
            }
        }
        
        /// <summary>
        /// Gets or sets trend grid color
        /// </summary>
        public Color GridColor
        {
            get 
            { 
                return _gridColor; 
            }
            set 
            { 
                _gridColor = value; 
            }
        }
        
        /// <summary>
        /// Gets or sets trend background color
        /// </summary>
        public Color BackgroundColor
        {
            get 
            { 
                return _backgroundColor; 
            }
            set 
            { 
                // Read only by Refresh, which hides the grid when the grid color matches it.
                _backgroundColor = value; 
            }
        }
        
        /// <summary>
        /// Gets or sets trend values bar color
        /// </summary>
        public Color ValueBarColor
        {
            get 
            { 
                return _valueBarColor; 
            }
            set 
            { 
                _valueBarColor = value; 
            }
        }
        
        /// <summary>
        /// Gets or sets period shading light color
        /// </summary>
        public Color PeriodColorLight
        {
            get 
            { 
                return _periodColorLight; 
            }
            set 
            { 
                _periodColorLight = value; 
            }
        }
        
        /// <summary>
        /// Gets or sets period shading dark color
        /// </summary>
        public Color PeriodColorDark
        {
            get 
            { 
                return _periodColorDark; 
            }
            set 
            { 
                _periodColorDark = value; 
            }
        }
        
        /// <summary>
        /// Gets NoData flag
        /// </summary>
        public Boolean NoData
        {
            get 
            { 
                return _dataView.NoData; 
            }
        }
        #endregion
        
        #region Public methods
        /// <summary>
        /// Calculates Defibrillator time by position
        /// </summary>
        public Boolean GetDeviceTimeByPositionPx(Point location, out DateTime positionDeviceTime)
        {
            // Needs a prior Refresh, since the timeline lives in the layout cache.
            if (_layoutCache.Timeline.Contains(location))
            {
                positionDeviceTime = _layoutCache.Timeline.GetDeviceTime(location.X);

                // Besides the hit rectangle, the mapped time must also fall inside the timeline's
                // start and end for the point to count.
                if (positionDeviceTime >= _layoutCache.Timeline.Start && positionDeviceTime <= _layoutCache.Timeline.End)
                {
                    return true;
                }/* end if (...) */  
            }/* end if (...Contains(location)) */  
            
            // Out parameters must be assigned on every path, so a miss reports the default
            // DateTime alongside false.
            positionDeviceTime = default(DateTime);
            return false;
        }/* end GetDeviceTimeByPositionPx() */  
        
        /// <summary>
        /// Adds trend value
        /// </summary>
        /// <param name="value">Value</param>
        public void AddValue(TrendValue value)
        {
            _dataView.AddValue(value);
        }
        
        /// <summary>
        /// Adds CPR period
        /// </summary>
        /// <param name="period">CPR period</param>
        public void AddPeriod(TrendPeriod period)
        {
            _periodsView.AddPeriod(period);
        }
        
        /// <summary>
        /// Sets trend vertical scale
        /// </summary>
        /// <param name="scale">Vertical scale</param>
        public void SetScale(TrendScale scale)
        {
            _scale = scale;
        }
        
        /// <summary>
        /// Clears trend data
        /// </summary>
        public void ClearTrendValues()
        {
            _dataView.Clear();
        }
        
        /// <summary>
        /// Clears CPR periods
        /// </summary>
        public void ClearCPRPeriods()
        {
            _periodsView.Clear();
        }
        
        /// <summary>
        /// Gets user mouse click position
        /// </summary>
        /// <param name="location">Location in pixels</param>
        /// <returns>User hit result</returns>
        public CPRHitPosition HitTest(Point location)
        {
            DateTime position_device_time;

            // Any point that maps to a time within the shown period counts as a navigation hit;
            // every other point is Undefined.
            if (GetDeviceTimeByPositionPx(location, out position_device_time))
            {
                return CPRHitPosition.Navigation;
            }/* end if (GetDeviceTimeByPositionPx(...)) */  

            return CPRHitPosition.Undefined;
        }/* end HitTest() */  

        /// <summary>
        /// Get a position in data view corresponding to user mouse click position
        /// </summary>
        /// <param name="location">Location in pixels</param>
        public DateTime HitPosition(Point location)
        {
            DateTime position_device_time;

            // The success flag is ignored, so a point outside the timeline returns the default
            // DateTime; the control calls this only after HitTest reports Navigation.
            GetDeviceTimeByPositionPx(location, out position_device_time);
            
            return position_device_time;
        }/* end HitPosition() */  

        /// <summary>
        /// Draws control on graphics object
        /// </summary>
        /// <param name="gr">Graphic object</param>
        public void Draw(Graphics gr)
        {
            // Same lock as Refresh, so the cache cannot be swapped out mid-paint.
            lock (this)
            {
                // Periods are painted first as background shading, then the grid and labels, then
                // the value bars on top.
                _periodsView.Draw(gr, _layoutCache.SmallFont, _layoutCache.TextBrush,
                                _layoutCache.PeriodBrushLight, _layoutCache.PeriodBrushDark, _layoutCache.PeriodBrushComplex, _layoutCache.PeriodBrushComplexHdr);

                DrawGrid(gr);

                _dataView.Draw(gr, _layoutCache.ValueBarBrush, _layoutCache.ValueOverrunBrush, _layoutCache.ValueBarOutlinePen);
            }/* end lock */
        }
        
        private void DrawGrid(Graphics gr)
        {
            DrawRectBorder(gr, _layoutCache.PeriodsHeaderRect);
            DrawRectBorder(gr, _layoutCache.ValuesRect);
            
            // grid horizontal lines
            for (Int32 i = 1; i <= GridLinesCount; ++i)
            {
                // Lines are measured upward from the bottom row. With a values height of 67 and
                // top 34, offsets 16, 33 and 50 give lines at y 84, 67 and 50.
                Int32 yOffset = i * _layoutCache.ValuesRect.Height / (GridLinesCount+1);
                Int32 lineY = _layoutCache.ValuesRect.Y + _layoutCache.ValuesRect.Height - 1 - yOffset;
                // The 0.49 extension reaches almost half a pixel past the first and last columns,
                // so the line covers both edge pixels.
                gr.DrawLine(_layoutCache.GridPen, _layoutCache.ValuesRect.Left - 0.49f, lineY, _layoutCache.ValuesRect.Right - 1 + 0.49f, lineY);
            }/* end for (...) */  
            
            // ticks
            for (Int32 i = 0; i < TimelineTickCount; ++i)
            {
                Int32 x = GetTickPositionX(i);
                // Starts one pixel above the time scale, on the values border, and runs five
                // pixels down into the time scale.
                gr.DrawLine(_layoutCache.BorderPen, x, _layoutCache.TimeScaleRect.Top - BorderThicknessPx, x, _layoutCache.TimeScaleRect.Top + TickMarkHeightPx);
            }/* end for (...) */  

            // The title, value scale and time scale labels all live in this one list, filled by
            // Refresh.
            foreach (CPRLabel label in _layoutCache.Labels)
            {
                label.Draw(gr, _layoutCache.StandardFont, _layoutCache.TextBrush);
            }/* end foreach (...) */
        }/* end DrawGrid() */  
        
        private void DrawRectBorder(Graphics gr, Rectangle rect)
        {
            // A 1-pixel outline of width w covers w+1 columns. Moving back one pixel and growing
            // by one puts the border on the pixel just outside each side, inside the layout gaps.
            gr.DrawRectangle(_layoutCache.BorderPen, 
                rect.X - BorderThicknessPx, rect.Y - BorderThicknessPx, rect.Width + BorderThicknessPx, rect.Height + BorderThicknessPx);
        }/* end DrawRectBorder() */
        
        private Int32 GetTickPositionX(Int32 tickIndex)
        {
            const Int32 leftOffset = 0;
            var rightOffset = _layoutCache.TimeScaleRect.Width;

            // Floating-point spacing, truncated per tick, so rounding does not build up. A width
            // of 599 gives 149.75, and tick 2 lands at 299.
            var tickDeltaPosition = (rightOffset - leftOffset) / (TimelineTickCount - 1.0);

            var tickPositionCalc = leftOffset + (Int32)(tickDeltaPosition * tickIndex);

            // The last tick lands on TimeScaleRect.X plus its width, the column of the values
            // area's right border.
            return _layoutCache.TimeScaleRect.X + tickPositionCalc;
        }/* end GetTickPositionX() */  
        #endregion
        
        #region Layout
        /// <summary>
        /// Updates layout
        /// </summary>
        /// <param name="drawingRect">Drawing rectangle in pixels</param>
        public void Refresh(Rectangle drawingRect)
        {
            lock (this)
            {
                // Disposes the previous cache's pens, brushes and fonts before they are replaced;
                // null fields, as on the first call, are skipped.
                DisposeStruct(_layoutCache);
                _layoutCache = new LayoutCache { Labels = new List<CPRLabel>() };
                
                // The rectangles must exist first, because the label, timeline and sub-view steps
                // below all read them.
                LayoutViewRectangles(drawingRect);

                _layoutCache.BorderPen = new Pen(_borderColor, BorderThicknessPx);
                // A grid the same color as the background is drawn transparent instead.
                _layoutCache.GridPen = new Pen(_gridColor != _backgroundColor ? _gridColor : Color.Transparent, BorderThicknessPx);
                _layoutCache.TextBrush = new SolidBrush(_borderColor);
                _layoutCache.PeriodBrushLight = new SolidBrush(_periodColorLight);
                _layoutCache.PeriodBrushDark = new SolidBrush(_periodColorDark);
                // The 50-percent hatch mixes the dark and light period colors for complex shading;
                // the header variant mixes the border color with the light color.
                _layoutCache.PeriodBrushComplex = new HatchBrush(HatchStyle.Percent50, _periodColorDark, _periodColorLight);
                _layoutCache.PeriodBrushComplexHdr = new HatchBrush(HatchStyle.Percent50, _borderColor, _periodColorLight);
                _layoutCache.ValueBarBrush = new SolidBrush(_valueBarColor);
                _layoutCache.ValueOverrunBrush = new SolidBrush(_borderColor);
                _layoutCache.ValueBarOutlinePen = new Pen(_borderColor, BorderThicknessPx);
                _layoutCache.StandardFont = new Font(FontFamily, StandardFontSizePx, GraphicsUnit.Pixel);
                _layoutCache.SmallFont = new Font(FontFamily, SmallFontSizePx, GraphicsUnit.Pixel);

                // All three layout steps append to Labels, which DrawGrid then draws in this
                // order.
                LayoutTitle();
                LayoutValueScale();
                LayoutTimeScale();

                // Maps device times to horizontal positions over the values rectangle for the
                // shown period. Hit testing and both sub-views use it.
                _layoutCache.Timeline = new TrendTimelineUtil(_startDeviceTime, _duration, _layoutCache.ValuesRect);

                // The sub-views are refreshed last because they need the finished timeline, scale
                // and rectangles.
                _dataView.Refresh(_layoutCache.Timeline, _scale, _layoutCache.ValuesRect);
                _periodsView.Refresh(_layoutCache.Timeline, _layoutCache.PeriodsHeaderRect, _layoutCache.ValuesRect);
            }/* end lock */
        }/* end Refresh() */  

         /// <summary>
         /// Lays out view rectangles
         /// </summary>
         /// <param name="drawingRect">Control drawing rectangle</param>
        private void LayoutViewRectangles(Rectangle drawingRect)
        {
            var y = drawingRect.Top;
            var x = drawingRect.Left;
            var w = drawingRect.Width;

            // The value scale sits left of the header's bottom edge and spans the periods header,
            // values area and time scale plus their three gaps: 14+67+20+3 = 104 pixels.
            _layoutCache.ValueScaleRect = new Rectangle(x, y + HeaderHeightPx, ValueScaleWidthPx, PeriodsHeaderHeightPx + ValuesAreaHeightPx + TimeScaleHeightPx + 3 * BorderThicknessPx) ;
            // Width leaves room for the value scale and two border pixels. A 624-wide control
            // gives a header at x 25, 598 wide.
            _layoutCache.HeaderRect = new Rectangle(_layoutCache.ValueScaleRect.Right + BorderThicknessPx, y, w - _layoutCache.ValueScaleRect.Width - BorderThicknessPx - BorderThicknessPx, HeaderHeightPx);
            _layoutCache.PeriodsHeaderRect = new Rectangle(_layoutCache.HeaderRect.Left, _layoutCache.HeaderRect.Bottom + BorderThicknessPx, _layoutCache.HeaderRect.Width, PeriodsHeaderHeightPx);

            _layoutCache.ValuesRect = new Rectangle(_layoutCache.HeaderRect.Left, _layoutCache.PeriodsHeaderRect.Bottom + BorderThicknessPx, _layoutCache.HeaderRect.Width, ValuesAreaHeightPx);
            // One pixel further left and one wider than the values area, so it spans both of that
            // area's border columns (x 24, width 599 in the 624-wide case).
            _layoutCache.TimeScaleRect = new Rectangle(_layoutCache.HeaderRect.Left - BorderThicknessPx, _layoutCache.ValuesRect.Bottom + BorderThicknessPx, _layoutCache.HeaderRect.Width + 1, TimeScaleHeightPx);
        }/* end LayoutViewRectangles() */  
        
        private void LayoutTitle()
        {
            var titleLabel = new CPRLabel
            {
                Text = _title,
                ClientRectangle = _layoutCache.HeaderRect,
                Alignment = ContentAlignment.MiddleCenter
            };

            _layoutCache.Labels.Add(titleLabel);
        }/* end LayoutTitle() */  
        
        private void LayoutValueScale()
        {
            // Three right-aligned labels for the maximum, midpoint and minimum of the scale, each
            // borrowing the time scale height (20) as its own height.
            var labels = new[]
            {
                new CPRLabel {Alignment = ContentAlignment.MiddleRight, X = _layoutCache.ValueScaleRect.X, Width = _layoutCache.ValueScaleRect.Width, Height = TimeScaleHeightPx}, // 0
                new CPRLabel {Alignment = ContentAlignment.MiddleRight, X = _layoutCache.ValueScaleRect.X, Width = _layoutCache.ValueScaleRect.Width, Height = TimeScaleHeightPx}, // 1
                new CPRLabel {Alignment = ContentAlignment.MiddleRight, X = _layoutCache.ValueScaleRect.X, Width = _layoutCache.ValueScaleRect.Width, Height = TimeScaleHeightPx} // 2
            };

            labels[0].Text = _scale.MaxValue.ToString();
            // Subtracting half the label height centres each label on its y. With values top 34
            // and bottom 101, the labels start at 24, 57 and 91.
            labels[0].Y = _layoutCache.ValuesRect.Top - TimeScaleHeightPx/2;

            // ToString uses the current culture, so the default 0..1 scale shows its midpoint as
            // 0.5 or 0,5 depending on locale.
            labels[1].Text = ((_scale.MinValue + _scale.MaxValue)/2.0).ToString();
            labels[1].Y = (_layoutCache.ValuesRect.Top + _layoutCache.ValuesRect.Bottom)/2 - TimeScaleHeightPx/2;

            labels[2].Text = _scale.MinValue.ToString();
            labels[2].Y = _layoutCache.ValuesRect.Bottom - TimeScaleHeightPx/2;
        
            _layoutCache.Labels.AddRange(labels);
        }/* end LayoutValueScale() */  

        /// <summary>
        /// Lays o time scale
        /// </summary>
        private void LayoutTimeScale()
        {
            for (var i = 0; i < TimelineTickCount; ++i)
            {
                var label = new CPRLabel 
                {
                    ClientRectangle = _layoutCache.TimeScaleRect 
                };

                // Even shares of the duration: the 60-second default gives offsets of 0, 15, 30,
                // 45 and 60 seconds.
                var offsetTime = TimeSpan.FromDays(_duration.TotalDays / (TimelineTickCount - 1) * i);
                switch(_timeDisplayMode)
                {
                    case DisplayTimeMode.DisplayTimeActualTime:
		                
                        // Actual-time mode shows the start time plus the adjustment plus the
                        // offset; elapsed-time mode shows the offset only.
                        label.Text = TimeUtils.TimeToString(_startDeviceTime + _timeAdjustment + offsetTime);
                        break;

	                case DisplayTimeMode.DisplayTimeElapsedTime:
		                
                        label.Text = TimeUtils.TimeSpanToString(offsetTime);
                        break;
	                
                    default:

                        // An unknown mode aborts the whole Refresh with the cache half built; the
                        // control's RefreshLayout catches this and shows an error box.
                        throw new Exception("TrendView.DrawTimeScale(): Incorrect TimeDisplayMode value");
	            }/* end switch (_timeDisplayMode) */  

                switch (i)
                {
                    case 0:
                        label.Alignment = ContentAlignment.BottomLeft;
                        break;

                    // Allowed as a case label because it is a constant expression. The first and
                    // last labels keep the full time scale rectangle and align to its left and
                    // right edges.
                    case TimelineTickCount - 1:
                        label.Alignment = ContentAlignment.BottomRight;
                        break;

                    default:

                        var x = GetTickPositionX(i);
                        // Each inner label gets half a tick interval on either side of its tick.
                        // For a width of 599: 599/4/2 = 74 in integer division, so tick 2 at x 323
                        // gets a label from 249, 148 wide.
                        var width = _layoutCache.TimeScaleRect.Width / (TimelineTickCount - 1) / 2;

                        label.X = x - width;
                        label.Width = 2 * width;
                        label.Alignment = ContentAlignment.BottomCenter;
                        break;
                }/* end switch (...) */  

                _layoutCache.Labels.Add(label);
            }/* end for (...) */  
        }/* end LayoutTimeScale() */  

        private static void DisposeStruct(object structure)
        {
            // Only value types are accepted, because a boxed struct is what LayoutCache arrives
            // as.
            if (!structure.GetType().IsValueType)
            {
                throw new Exception("TrendView.DisposeStruct(): Incorrect parameter");
            }/* end if (!...IsValueType) */  

            // GetFields returns public instance fields, which covers every LayoutCache member
            // since all of them are public.
            var fields = structure.GetType().GetFields();

            foreach (var pair in fields)
            {
                var value = pair.GetValue(structure);

                var disposable = value as IDisposable;

                if (disposable != null)
                {
                    disposable.Dispose();

                    pair.SetValue(structure, null);
                }/* end if (...) */  
            }/* end foreach (...) */  
        }/* end DisposeStruct() */  
        
        /// <summary>
        /// Everything derived from the drawing rectangle and the current settings. Refresh replaces
        /// the whole struct rather than updating single fields.
        /// </summary>
        private struct LayoutCache
        {
            // >>> layout
            public Rectangle HeaderRect;
            public Rectangle PeriodsHeaderRect;
            public Rectangle ValuesRect;
            public Rectangle TimeScaleRect;
            public Rectangle ValueScaleRect;
            // <<< layout
            // >>> layout
            public TrendTimelineUtil Timeline;
            public Pen BorderPen;
            public Pen GridPen;
            public Brush TextBrush;
            public Brush PeriodBrushLight;
            public Brush PeriodBrushDark;
            public Brush PeriodBrushComplex;
            public Brush PeriodBrushComplexHdr;
            public Brush ValueBarBrush;
            public Brush ValueOverrunBrush;
            public Pen ValueBarOutlinePen;
            public Font StandardFont;
            public Font SmallFont;
            
            public List<CPRLabel> Labels;
            // <<< layout
        }
        #endregion
        
        #region Private members
        /// <summary>
        /// Holds only default values until the first Refresh, which the control runs in its
        /// constructor.
        /// </summary>
        private LayoutCache _layoutCache;

        private readonly TrendDataView _dataView = new TrendDataView();
        private readonly TrendPeriodsView _periodsView = new TrendPeriodsView();

        /// <summary>
        /// Defaults to the OLE automation zero date, matching the control's OLE-style time
        /// properties.
        /// </summary>
        private DateTime _startDeviceTime = DateTime.FromOADate(0.0);
        private TimeSpan _timeAdjustment = TimeSpan.FromDays(0.0);
        /// <summary>
        /// A one-minute window until the host sets DurationOLE.
        /// </summary>
        private TimeSpan _duration = TimeSpan.FromSeconds(60.0);
        private DisplayTimeMode _timeDisplayMode;
        /// <summary>
        /// Default vertical range 0 to 1, so the value labels read 1, 0.5 and 0 until SetScale is
        /// called.
        /// </summary>
        private TrendScale _scale = new TrendScale(0, 1);
        
        /// <summary>
        /// Shown as given; nothing in this class replaces the percent-delimited tokens.
        /// </summary>
        private String _title = "%Channel% (%Units%)";

        private Color _borderColor = Color.Black;
        /// <summary>
        /// Grid and background default to different colors, so the grid is visible unless the host
        /// makes them equal.
        /// </summary>
        private Color _gridColor = Color.Pink;
        private Color _backgroundColor = Color.White;
        private Color _periodColorLight = Color.White;
        private Color _periodColorDark = Color.LightGray;
        private Color _valueBarColor = Color.DarkGray;
        #endregion
    }/* end TrendView class */  
}/* end ObroRo.CSS.CPRControls.Trend.Graphic namespace */  
