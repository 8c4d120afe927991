/*
 * Holds what all grids share: position (Left, Top), visibility, height from VerticalBoxCount
 * boxes, and helpers for lines and points. Callers draw in two passes. DrawBackgroundData draws
 * the subclass background, then the grid lines and the frame. DrawForegroundData draws the left
 * labels, the lead label and finally the data. Both passes return at once when not Visible, and
 * Height, GridLabelSize and GridLabelPosition report zero or empty values for a hidden grid.
 * yShift is subtracted from Top in both passes, so the same grid can be drawn at a shifted
 * position.
 */
using System.Drawing;

namespace ObroRo.TrueCPRViewCtrl
{
	internal abstract class GridBase
	{
		/// <summary>
		/// Returned instead of the stored label values while the grid is hidden.
		/// </summary>
		private readonly SizeF _gridLabelSizeEmpty = SizeF.Empty;
		private readonly PointF _gridLabelPositionEmpty = PointF.Empty;

		/// <summary>
		/// Set only by DrawLeadLabel outside summary mode; they keep the values of the last draw.
		/// </summary>
		private SizeF _gridLabelSize;
		private PointF _gridLabelPosition;

		internal int VerticalBoxCount {get; set;}

		internal virtual bool Visible { get; set; }

		internal string GridLabel { get; set;}

		internal double Left { get; set;}

		internal double Top { get; set;}

		internal ViewerParameters Parameters { get; set; }

	    internal SizeF GridLabelSize
	    {
	        get
	        {
	            return !Visible ? _gridLabelSizeEmpty : _gridLabelSize;
	        }
	    }

	    internal PointF GridLabelPosition
	    {
	        get
	        {
	            return !Visible ? _gridLabelPositionEmpty : _gridLabelPosition;
	        }
	    }
		
		internal virtual double Height
		{
			// Height in logical units; for example, 4 boxes at 500 give 2000.
			get { return !Visible ? 0 : VerticalBoxCount * Parameters.BoxHeightCalibratedHm; }
		}

		internal void DrawBackgroundData<T>(T data, double xFactor, double yShift, Pen framePen, Pen gridPen)
		{
			if (!Visible) return;
			var localTop = Top - yShift;
			var width = Parameters.HorizontalBoxCount*Parameters.BoxWidthCalibratedHm;
			var height = Height;
			                                	
			DrawBackground(Left, localTop, width, xFactor, data);
			
			var bottom = localTop - height;
			var right = Left + width;
			// Outside summary mode the grid lines reach two box heights above and to the left of
			// the data area.
			var greedsTop = Parameters.IsSummary ? localTop : localTop + Parameters.BoxHeightCalibratedHm*2;
			var greedsLeft = Parameters.IsSummary ? Left : Left - Parameters.BoxHeightCalibratedHm*2;
			DrawGrid(greedsLeft, greedsTop, right, bottom, gridPen);

			DrawFrame(framePen, greedsLeft, greedsTop, width, height, localTop);
		}

		/// <summary>
		/// Summary mode draws a closed rectangle. Otherwise three vertical lines are drawn, at
		/// frameLeft, Left and the right edge, from frameTop down to the bottom.
		/// </summary>
		protected virtual void DrawFrame(Pen pen, double frameLeft, double frameTop, double width, double height, double top)
		{
			if (Parameters.IsSummary)
			{
				Parameters.Graphics.DrawRectangle4F(pen, (float)frameLeft, (float)frameTop, (float)width, (float)height);
				return;
			}
			
			var bottom = top - height;
			var right = Left + width;
			Parameters.Graphics.DrawLine4F(pen, (float)Left, (float)frameTop, (float)Left, (float)bottom);
			Parameters.Graphics.DrawLine4F(pen, (float)frameLeft, (float)frameTop, (float)frameLeft, (float)bottom);
			Parameters.Graphics.DrawLine4F(pen, (float)right, (float)frameTop, (float)right, (float)bottom);
		}

		/// <summary>
		/// Vertical lines are drawn every box width out from Left, and leftward only outside
		/// summary mode; horizontal lines are drawn every box height from the top while above the
		/// bottom.
		/// </summary>
		protected virtual void DrawGrid(double left, double top, double right, double bottom, Pen pen)
		{
			if (!Parameters.IsSummary)
			{
				// vertical lines to the left
				for (var x = Left - Parameters.BoxWidthCalibratedHm; x > left; x -= Parameters.BoxWidthCalibratedHm)
				{
					Parameters.Graphics.DrawLine4F(pen, (float) x, (float) top, (float) x, (float) bottom);
				}
			}
			// vertical lines to the right
			for (var x = Left + Parameters.BoxWidthCalibratedHm; x < right; x += Parameters.BoxWidthCalibratedHm)
			{
				Parameters.Graphics.DrawLine4F(pen, (float) x, (float) top, (float) x, (float) bottom);
			}
			double y;
			// horizontal lines
			for (y = top - Parameters.BoxHeightCalibratedHm; y > bottom; y -= Parameters.BoxHeightCalibratedHm)
			{
				Parameters.Graphics.DrawLine4F(pen, (float) left, (float) y, (float) right, (float) y);
			}
			// After the loop, y is the first step at or below the bottom. For example, top 3000,
			// bottom 0 and box 500 draw lines at 2500 down to 500, then this closing line at 0.
			if (!Parameters.IsSummary)
			{
				// draw last horizontal line if needed
				Parameters.Graphics.DrawLine4F(pen, (float)left, (float)y, (float)right, (float)y);
			}
		}

		internal void DrawForegroundData<T>(T data, double xFactor, double yShift, Color waveformColor, float penWidth, Pen gridPen, Font font, double leftLabelsWidthHm)
		{
			if (!Visible) return;
			var localTop = Top - yShift;
			var bottom = localTop - Height;
			using (var waveformPen = new Pen(waveformColor, penWidth))
			{
				// Summary mode draws labels with the grid pen, otherwise with the waveform color.
				var labelsPen = Parameters.IsSummary? gridPen : waveformPen;

				DrawLeftLabels(localTop, bottom, labelsPen, font, leftLabelsWidthHm); 
				DrawLeadLabel(localTop, bottom, labelsPen, font, leftLabelsWidthHm);
				// Data is drawn last so it lies over the labels; the waveform pen is disposed when
				// the block ends.
				DrawData(data, xFactor, localTop, waveformPen);
			}
		}

		protected abstract void DrawLeftLabels(double top, double bottom, Pen gridPen, Font font, double leftLabelsWidthHm);

		protected virtual void DrawBackground<T>(double left, double top, double width, double xFactor, T data)
		{
		}

		internal abstract void DrawData<T>(T data, double xFactor, double top, Pen pen);

		protected virtual void DrawLeadLabel(double top, double bottom, Pen pen, Font font, double leftLabelsWidthHm)
		{
			if (Parameters.IsSummary)
			{
				// Rotates the text 90 degrees about a point leftLabelsWidthHm left of the grid and
				// halfway down it, shifting it by half the text width to center it.
				var x = Left - leftLabelsWidthHm;
				var y = top - ((top - bottom)/2);
				var saveState = Parameters.Graphics.Save();
				try
				{
					Parameters.Graphics.RotateAt(90, new Point((int)x, (int)y));
					Parameters.Graphics.DrawString2F(GridLabel, font, Brushes.Black, (float)(x - Parameters.Graphics.GetTextExtent(GridLabel, font).Width / 2), (float)y);
				}
				finally
				{
					Parameters.Graphics.Restore(saveState);
				}
			}
			else
			{
				using (var brush = new SolidBrush(pen.Color))
				{
					// The label sits 100 units right of Left and one text height above the top,
					// and its size and position are kept for the label properties.
					_gridLabelSize = Parameters.Graphics.GetTextExtent(GridLabel, font);
					_gridLabelPosition.X = (float)(Left + 100);
					_gridLabelPosition.Y = (float)top + _gridLabelSize.Height;
					Parameters.Graphics.DrawString2F(GridLabel, font, brush, _gridLabelPosition.X, _gridLabelPosition.Y);
				}
			}
		}

		protected virtual PointF ValueAndIndexToPointF(double value, int index, double xFactor, double yFactor, double zeroLevelY)
		{
			// x = Left + index * xFactor and y = zeroLevelY + value * yFactor; for example, index
			// 3, xFactor 10 and Left 0 give x 30.
			return new PointF
			(
				(float)(Left + index*xFactor),
				(float)(zeroLevelY + value*yFactor)
			);
		}

		protected void DrawLine(PointF[] points, Pen pen)
		{
			if (points.Length < 1) return;
			// A single point is paired with a copy 1 unit to the right, so a visible stroke is
			// drawn.
			if (points.Length == 1) // draw something instead of just a dot
			{
				var point = points[0];
				var point2 = point;
				point2.X += 1;
				points = new[] { point, point2 };
			}
			Parameters.Graphics.DrawLinesPtfv(pen, points);
		}
	}
}
