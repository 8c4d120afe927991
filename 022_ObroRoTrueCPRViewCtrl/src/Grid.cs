/*
 * Draws a numeric series as a line graph on a box grid, with value labels on the left and a shaded
 * target zone. Values map to y through zeroLevelY = top - TopScaleValue / VerticalScaleStep * box
 * height and yFactor = box height / VerticalScaleStep. This puts TopScaleValue on the top edge and
 * makes each VerticalScaleStep one box; DrawLeftLabels and DrawTargetZone use the same mapping. A
 * sentinel sample splits the data into separate line pieces.
 */
using System;
using System.Drawing;
using ObroRo.CSS.Renderer.ComTypes;
using RectangleF = ObroRo.CSS.Renderer.ComTypes.RectangleF;

namespace ObroRo.TrueCPRViewCtrl
{
	internal class Grid : GridBase
	{
		/// <summary>
		/// Sentinel: a sample exactly equal to this is not drawn and ends the current line piece.
		/// </summary>
		private const double DoNotDraw = 1.8446744073709552E+19;

		internal double TopScaleValue { get; set; }
		internal double VerticalScaleStep { get; set; }
		/// <summary>
		/// The target zone is drawn only when TargetMax is greater than TargetMin.
		/// </summary>
		internal double TargetMin { get; set; }
		internal double TargetMax { get; set; }

		internal override void DrawData<T>(T data, double xFactor, double top, Pen pen)
		{
			var d = data as double[];
			// Fewer than two samples draws nothing.
			if (d == null || d.Length <= 1) return;

			var saveState = Parameters.Graphics.Save();
			try
			{
				Parameters.Graphics.SetSmoothingMode(SmoothingMode.AntiAlias);
				if (Parameters.IsSummary)
				{
					// The summary clip spans from a quarter box above the top to 10 units below
					// the bottom, and 10 units past each side.
					var rect = new Rect((int) Left - 10, (int) (top + (Parameters.BoxHeightCalibratedHm/4)), (int) (Left + Parameters.HorizontalBoxCount*Parameters.BoxWidthCalibratedHm + 10), (int) (top - Height - 10));
					Parameters.Graphics.LogicPtsToDevicePtsRect(ref rect);
					Parameters.Graphics.Clip = new Region(new Rectangle(rect.Left, rect.Top, rect.GetWidth(), rect.GetHeight()));
				}

				var points = new PointF[d.Length];
				var zeroLevelY = top - TopScaleValue/VerticalScaleStep*Parameters.BoxHeightCalibratedHm;
				var yFactor = Parameters.BoxHeightCalibratedHm/VerticalScaleStep;
				var exportedCount = 0;
				// The x index stays the original array index, so gaps keep their place. For
				// example, [1, 2, S, 3] draws a piece at indexes 0 and 1, then a one-point piece
				// at index 3, which DrawLine stretches into a short stroke.
				for (var valueIndex = 0; valueIndex < d.Length; valueIndex++)
				{
					if (d[valueIndex] == DoNotDraw)
					{
						if (exportedCount > 0)
						{
							Array.Resize(ref points, exportedCount);
							DrawLine(points, pen);
						}
						exportedCount = 0;
						continue;
					}

					if (exportedCount == 0)
					{
						// Each piece gets a new buffer sized for every remaining sample; it is
						// trimmed to the used count before drawing.
						points = new PointF[d.Length - valueIndex];
					}
					points[exportedCount] = ValueAndIndexToPointF(d[valueIndex], valueIndex, xFactor, yFactor, zeroLevelY);
				
					exportedCount ++;
				}
				// Draws the piece still open when the data ends.
				if (exportedCount > 0)
				{
					Array.Resize(ref points, exportedCount);
					DrawLine(points, pen);
				}
			}
			finally
			{
				Parameters.Graphics.Restore(saveState);
			}
		}

		/// <summary>
		/// Labels every second box line from the top down, lowering the value by 2 *
		/// VerticalScaleStep each time; TopScaleValue 6 with step 1 gives 6, 4, 2 and so on. The
		/// loop stops below bottomLimit, half a box under the bottom.
		/// </summary>
		protected override void DrawLeftLabels(double top, double bottom, Pen pen, Font font, double leftLabelsWidthHm)
		{
		    // Summary mode uses the long lug left of the grid edge; otherwise the tick spans fixed
		    // 800 and 700 units scaled by calibration.
		    var leftLugLeft = Parameters.IsSummary ? Left - Parameters.LongLugLengthHm : Left - 800 * Parameters.CalibrationFactor;
            var leftLugRight = Parameters.IsSummary ? Left : leftLugLeft + 700 * Parameters.CalibrationFactor;
            var rightLugRight = leftLugLeft + 500 * Parameters.CalibrationFactor;
            var bottomLimit = bottom - Parameters.BoxHeightCalibratedHm/2;
            var value = TopScaleValue;
			for (var y = top; y >= (bottomLimit - Parameters.BoxHeightCalibratedHm); y -= Parameters.BoxHeightCalibratedHm*2)
			{
                // Outside summary mode, a shorter tick marks the unlabelled box line one box above
                // each labelled line after the first.
                if (!Parameters.IsSummary && y < top)
				{
                    Parameters.Graphics.DrawLine4F(pen, (float) leftLugLeft, (float) (y + Parameters.BoxHeightCalibratedHm), (float) rightLugRight, (float) (y + Parameters.BoxHeightCalibratedHm));
				}

				if (y < bottomLimit)
				{
					break;
				}

                Parameters.Graphics.DrawLine4F(pen, (float) leftLugLeft, (float) y, (float) leftLugRight, (float) y);
				
				// Shows at most one decimal place.
				var valueLabel = value.ToString(@"0.#");
				var textSize = Parameters.Graphics.MeasureString(valueLabel, font);
	
				float top2;
				float left;
                if (Parameters.IsSummary)
				{
					// In summary mode the top label is offset by a quarter of the text height and
					// the others by half.
					top2 = (y == top) ? textSize.Height/4 : textSize.Height/2;
                    left = (float)leftLugLeft - textSize.Width;
                }
                else
                {
					top2 = textSize.Height;
                    left = (float)leftLugRight - textSize.Width;
                    // Keeps the label's left edge no further than two box heights left of the
                    // grid.
                    var limit = Left - Parameters.BoxHeightCalibratedHm * 2;
                    if (left < limit)
                    {
                        left = (float) limit;
                    }
				}
				using (var textBrush = new SolidBrush(Parameters.IsSummary ? Color.Black : pen.Color))
				{
					Parameters.Graphics.DrawString2F(valueLabel, font, textBrush, left, (float) y + top2);
				}

				value -= VerticalScaleStep*2;
			}
		}

		/// <summary>
		/// Grid's only background is the target zone.
		/// </summary>
		protected override void DrawBackground<T>(double left, double top, double width, double xFactor, T data)
		{
		    if (TargetMax - TargetMin > 0)
		    {
		        DrawTargetZone(left, top, width);
		    }
		}

		private void DrawTargetZone(double left, double top, double width)
		{
			var centerScreenPosition = top - TopScaleValue/VerticalScaleStep*Parameters.BoxHeightCalibratedHm;
			// With a positive step the zone starts at TargetMin, otherwise at TargetMax. For
			// example, TargetMin 5, TargetMax 6, step 1 and box 500 give y = zero level + 2500 and
			// height 500.
			var startValue = VerticalScaleStep > 0 ? TargetMin : TargetMax;
			var y = centerScreenPosition + startValue*(Parameters.BoxHeightCalibratedHm/VerticalScaleStep);
			var height = Math.Abs((TargetMax - TargetMin)*(Parameters.BoxHeightCalibratedHm/VerticalScaleStep));

			var rect = new RectangleF((float)left, (float)y, (float)width, (float)height);
			using (var brush = new SolidBrush(Parameters.GoalColor))
			{
				Parameters.Graphics.FillRectangleF(brush, rect);
			}
		}
	}
}
