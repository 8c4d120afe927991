using System;
using ObroRo.CSS.Renderer;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ObroRo.TrueCPRPerformanceReport
{
    public class Dial
    {
        #region Constants
        //
        // Estimated values for calibration
        //

        // Finally we use scale factor to calibrate drawing:
        // we should take into account scale factor of Graphics object
        // and device resolution of an output device 
        // (e.g. 600 dpi printer is not exactly 6 times bigger than 100 dpi screen)
        private const int DialDiameterHm = 2200; // estimated diameter of dial in HiMetric
        private const int GoalRegionWidthHm = 350; // estimated width of goal (green) region in HiMetric
        private const int MarkHeightHm = 75; // estimated height of dial mark
	    private const int PointerWidthHm = 50; // estimated width of pointer in HiMetric

	    //
	    // Constants for drawing scale
	    private const int ScaleAngle = 270; // angle of dial that scaled by given min/max values, degrees
	    private const int ScaleStartAngle = -135; // angle of start scale mark, degrees, 0 means 3 clock position

	    // Proportional consts
	    private const float LabelMarginFactor = 0.25F; // factor for calculation of label margin from dialdiameter
        #endregion

        #region Private data
        // Dial parameters/options
        private IGraphics _graphics;
        private Font _labelFont;
        // calibrated parameters
	    private float _dialDiameter;
	    private float _goalRegionWidth;
	    private float _markHeight;
	    private float _pointerWidth;
	    // cached values
	    private int _stringHeight = 0;
	    private int _fullHeight = 0;
	    // pens and brushes
	    private Pen _pointerPen;
        #endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="graphics">Interface to physical graphics device.</param>
		/// <param name="labelFont">Font which is used to draw labels near dial scale mark-ups</param>
		/// <param name="calibrationFactor">Output device-dependant calibration factor.</param>
        public Dial(IGraphics graphics, Font labelFont, double calibrationFactor)
        {
            _graphics = graphics;
            _labelFont = labelFont;
            // Estimated values for calibration
            _dialDiameter = (float)(DialDiameterHm * calibrationFactor);
            _goalRegionWidth = (float)(GoalRegionWidthHm * calibrationFactor);
            _markHeight = (float)(MarkHeightHm * calibrationFactor);
            _pointerWidth = (float)(PointerWidthHm * calibrationFactor);

            // Dial parameters
            MinValue = 0.0f;
            MaxValue = 100.0f;
            Value = 0.0f;
            MarkInterval = 10;
            LabelRate = 2;
            // Goal region
            GoalRgnVisible = true;
            GoalRgnMinValue = 0.0f;
            GoalRgnMaxValue = 0.0f;
            // Numbers format
            LabelFormat = "G";
        }

        #region Dial properties
		/// <summary>
		/// Minimum value of dial scale.
		/// </summary>
        public float MinValue { get; set; }

		/// <summary>
		/// Maximum value of dial scale.
		/// </summary>
        public float MaxValue { get; set; }

		/// <summary>
		/// Current value on dialwith red pointer.
		/// </summary>
        public float Value { get; set; }

		/// <summary>
		/// Interval of scale markers.
		/// </summary>
        public float MarkInterval { get; set; }

		/// <summary>
		/// Label rate (draw every n-th label).
		/// </summary>
        public uint LabelRate { get; set; }

        #region Goal region
        /// <summary>
        /// Denotes goal region (green) shall be drawn.
        /// </summary>
        public bool GoalRgnVisible { get; set; }

        /// <summary>
        /// Lower margin of goal region.
        /// </summary>
        public float GoalRgnMinValue { get; set; }

        /// <summary>
        /// Upper margin of goal region.
        /// </summary>
        public float GoalRgnMaxValue { get; set; }
        #endregion

        /// <summary>
        /// Number format for markup labels.
        /// </summary>
        public string LabelFormat { get; set; }
        #endregion

		#region Dial properties
		/// <summary>
		/// Estimated height of dial with all labels.
		/// </summary>
		public int FullHeight
		{
			get
			{
				if (_fullHeight == 0)
				{
					// Reserves 2.25 string heights beyond the diameter, rounded; diameter 2200 and
					// string height 40 give 2290. A result of 0 is recomputed on every call.
					_fullHeight = (int)(_dialDiameter + StringHeight*3*0.75 + 0.5);
				}
				return _fullHeight;
			}
		}

		private int StringHeight
		{
			get
			{
				if(_stringHeight == 0)
				{
					SizeF size = _graphics.MeasureString("O", _labelFont);
					// Measured once from "O" in the constructor's font and rounded to the nearest
					// whole unit.
					_stringHeight = (int) (size.Height+0.5);
				}
				return _stringHeight;
			}
		}

		private Pen PointerPen
		{
			get
			{
				// Created on first use, with the width calibrated in the constructor.
				return _pointerPen ?? (_pointerPen = new Pen(Color.Red, _pointerWidth)
				{StartCap = LineCap.Round, EndCap = LineCap.Round});
			}
		}
		#endregion

    	public void DrawDialPercent(int left, int top, int width, double percent)
        {
            float dialLeft = left + width/2.0F - _dialDiameter/2.0F;
            float dialTop = top - StringHeight*2*0.75F + 0.5F;

                using(GraphicsPath path = new GraphicsPath())
                {
                    // percent is a fraction: 0.25 gives a 90° blue slice sweeping negatively from
                    // -90°, and the gray slice sweeps the other 270° positively, so together they
                    // fill the circle.
                    path.AddPie(dialLeft, dialTop - _dialDiameter, _dialDiameter, _dialDiameter, -90, -(float)(360 * percent));
                    _graphics.FillPath(Brushes.SteelBlue, path);
                    _graphics.DrawPath(Pens.Black, path);
                }

                using (GraphicsPath path = new GraphicsPath())
                {
                    path.AddPie(dialLeft, dialTop - _dialDiameter, _dialDiameter, _dialDiameter, -90, (float)(360 - 360 * percent));
                    _graphics.FillPath(Brushes.LightGray, path);
                }

                _graphics.DrawArc6F(Pens.Black, dialLeft, dialTop, _dialDiameter, _dialDiameter, -90, (float)(360 - 360 * percent));
        }

        /// <summary>
        /// Draws dial using given values.
        /// </summary>
        public void Draw(float left, float top, float width)
        {
            // Centres the dial horizontally: left 0, width 3000 and diameter 2200 give dialLeft
            // 400.
            float dialLeft = left + width/2.0F - _dialDiameter/2.0F;
			float dialTop = top - StringHeight*2*0.75F + 0.5F;	// experimental

            using(GraphicsPath path = new GraphicsPath())
            {
                // The bounding box spans dialTop - _dialDiameter to dialTop.
                path.AddEllipse(dialLeft, dialTop - _dialDiameter, _dialDiameter, _dialDiameter);
                _graphics.FillPath(Brushes.LightGray, path);
                _graphics.DrawPath(Pens.Black, path);
            }

            // Order matters: the band paints over the gray disc, and marks and pointer come last
            // so they stay on top.
            if(GoalRgnVisible)
            {
                DrawGoalRegion(dialLeft, dialTop);
            }

            DrawScaleWithPointers(dialLeft, dialTop);
        }

        /// <summary>
        /// Draws goal region.
        /// </summary>
        private void DrawGoalRegion(float dialLeft, float dialTop)
        {
            float innerLeft = dialLeft + _goalRegionWidth;
            float innerTop = dialTop - _goalRegionWidth;

            float innerDiameter = _dialDiameter - _goalRegionWidth*2;

            // MaxValue must differ from MinValue, otherwise the angles come out infinite or NaN.
            float valuesDiff = MaxValue - MinValue;
            // GDI+ angles with a negative sweep. Goal 50..60 on 0..100 gives start -135 - 135 =
            // -270 and sweep -27. With the default min = max = 0 the sweep is 0 and the band has
            // no width.
            float startAngle = ScaleStartAngle - ScaleAngle * (GoalRgnMinValue - MinValue) / valuesDiff;
            float sweepAngle = - ScaleAngle * (GoalRgnMaxValue - GoalRgnMinValue) / valuesDiff;

            // The inner arc runs back the opposite way, so closing the figure gives a ring segment
            // _goalRegionWidth thick, concentric with the dial.
            using(GraphicsPath path = new GraphicsPath())
            {
                // Create path first
                path.AddArc(dialLeft, dialTop - _dialDiameter, _dialDiameter, _dialDiameter, startAngle, sweepAngle);
                // add inner circle
                path.AddArc(innerLeft, innerTop - innerDiameter, innerDiameter, innerDiameter, startAngle + sweepAngle, -sweepAngle);
                // make enclosure and fill it
                path.CloseFigure();
                _graphics.FillPath(Brushes.LightGreen, path);
                _graphics.DrawPath(Pens.Black, path);
            }
        }

        /// <summary>
        /// Draws dial scale mark marks.
        /// </summary>
        private void DrawScaleWithPointers(float dialLeft, float dialTop)
        {
            // Draw inner and outer margins of marker
            float innerDiameter = _dialDiameter / 2.0F;
            // innerDiameter holds half the dial diameter, the distance from centre to dial edge,
            // so marks stand outside the circle, _markHeight long.
            float outerDiameter = innerDiameter + _markHeight;
            float valuesDiff = MaxValue - MinValue;

            // Label margin from outer diam of dial
            double labelMargin = outerDiameter + StringHeight*0.75;

            float originX = dialLeft + innerDiameter;
            float originY = dialTop - innerDiameter;

			// Default 0..100 with interval 10 gives 11 marks 27° apart. With a single mark only
			// the else branch runs, so the infinite angleDiff is never used.
			int markCount = (int) Math.Round(valuesDiff/MarkInterval) + 1;
            double angleDiff = ScaleAngle/(markCount - 1.0)*Math.PI/180;

            for(int i=0; i < markCount; i++)
            {
                double angle;
                float value;
                // The last mark is pinned to MaxValue and the scale end, whatever rounding did to
                // markCount.
                if(i != markCount - 1)
                {
                    // Adding 90° makes this sin/-cos direction match the GDI+ arc angle used for
                    // the goal band: sin(θ+90°) = cos θ and -cos(θ+90°) = sin θ, so marks line up
                    // with the green arc.
                    angle = (ScaleStartAngle + 90)*Math.PI/180 - i*angleDiff;
                    value = MinValue + i*MarkInterval;
                }
                else
                {
                    angle = (ScaleStartAngle + 90 - ScaleAngle)*Math.PI/180;
                    value = MaxValue;
                }

				double xRate = Math.Sin(angle);
				double yRate = -Math.Cos(angle);

                // calculate outer and inner marks (cross product should be equal 0)
                PointF markInner = new PointF(originX + (float)(xRate*innerDiameter), originY + (float)(yRate*innerDiameter));
                PointF markOuter = new PointF(originX + (float)(xRate*outerDiameter), originY + (float)(yRate*outerDiameter));

                _graphics.DrawLine2Ptf(Pens.Black, markInner, markOuter);

                // LabelRate 0 turns labels off and keeps i % LabelRate from dividing by zero. The
                // last mark is always labelled; the default 2 labels 0, 20, ..., 100.
                if(LabelRate > 0)
                {
                    // Draw marker label
                    PointF labelLocation = new PointF(originX + (float)(xRate*labelMargin), originY + (float)(yRate*labelMargin));
                    if((i % LabelRate == 0) || ((markCount - 1) == i))
                    {
                        DrawLabel(value, labelLocation, angle);
                    }
                }
            }

            // Draw last indicator of given value
            PointF origin = new PointF(originX, originY);
			// Value is not clamped: outside MinValue..MaxValue the pointer passes the scale ends.
			// Value 50 on 0..100 gives rate 0.5, 135°, angle -180°, the middle of the scale.
			double valueRate = (Value - MinValue)/valuesDiff;
			double valueAngle = ScaleAngle*valueRate*Math.PI/180;
			valueAngle = (ScaleStartAngle + 90)*Math.PI/180 - valueAngle;
			double valueMarkXRate = Math.Sin(valueAngle);
			double valueMarkYRate = -Math.Cos(valueAngle);
			// The pointer reaches outerDiameter, the outer end of the marks.
			PointF valueMark = new PointF(originX + (float)(valueMarkXRate * outerDiameter),
				originY + (float)(valueMarkYRate * outerDiameter));
            _graphics.DrawLine2Ptf(PointerPen, origin, valueMark);
        }

        /// <summary>
        /// Draws marker label.
        /// </summary>
        /// <param name="point">Middle point of label.</param>
        /// <param name="angle">angle of radius from scale origin to label.</param>
        private void DrawLabel(float labelValue, PointF point, double angle)
        {
            string labelStr = labelValue.ToString(LabelFormat);
            SizeF labelSize = _graphics.MeasureString(labelStr, _labelFont);
            
            float top = point.Y + labelSize.Height*0.5F;
            float left;
            // Only a mark within 0.01π (1.8°) of -π, the middle of the scale, gets a centred
            // label.
            if(Math.Abs(angle + Math.PI) < 0.1*Math.PI/10)
            {
                left = point.X - labelSize.Width*0.5F; // center
            }
            else
            {
                // Above -π is the first half of the scale, where a wide label extends from the
                // point toward lower x; on the second half it extends toward higher x. Labels no
                // wider than high are centred on both halves.
                if(-angle < Math.PI)
                {
                    if(labelSize.Width > labelSize.Height)
                    {
                        left = point.X - (labelSize.Width - labelSize.Height*0.5F);
                    }
                    else
                    {
                        left = point.X - labelSize.Width*0.5F;
                    }
                }
                else
                {
                    if(labelSize.Width > labelSize.Height)
                    {
                        left = point.X - labelSize.Height*0.5F;
                    }
                    else
                    {
                        left = point.X - labelSize.Width*0.5F;
                    }
                }
            }

            _graphics.DrawString2F(labelStr, _labelFont, Brushes.Black, left, top);
        }
    }
}
