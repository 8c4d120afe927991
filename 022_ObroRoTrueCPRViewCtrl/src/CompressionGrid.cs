/*
 * Draws a list of Compression records as a line graph on a box grid, adding pause shading to the
 * target zone that Grid draws. In summary mode DrawBackground shades each pause, from a
 * compression marked IsLastBeforeCompressionPause up to the next compression's sample. DrawData
 * turns each compression into a point through the subclass's GetCompressionValue and lets
 * ProcessPoint adjust it. It draws a separate line piece at each pause or when it reaches the
 * window end. FirstSampleNumber and LastSampleNumber set the visible sample window, and subclasses
 * hook in through BeforeDrawingData, AfterDrawingData and AfterDrawingDataFinally.
 */
using System.Collections.Generic;
using System.Drawing;
using ObroRo.CSS.Renderer.ComTypes;
using ObroRo.TrueCPRStatistics;
using RectangleF = ObroRo.CSS.Renderer.ComTypes.RectangleF;

namespace ObroRo.TrueCPRViewCtrl
{
	internal abstract class CompressionGrid : Grid
	{
		/// <summary>
		/// Extra room in logical units allowed above and below the grid in summary mode; it sets
		/// both the data clip and the clamp band of CompressionDepthPeaksGrid.
		/// </summary>
		protected const float MaxOverflow = 80;

		/// <summary>
		/// Filled on the first read of PausesColor and reused after that, so later changes to the
		/// active color scheme do not reach it.
		/// </summary>
		private Color? _pausesColor;

		protected virtual void BeforeDrawingData(double top, Pen waveformPen)
		{
		}

		protected abstract double GetCompressionValue(Compression compression);

		protected virtual void AfterDrawingData()
		{
		}

		protected virtual void AfterDrawingDataFinally()
		{
		}

		private Color PausesColor
		{
			get { return (_pausesColor ?? (_pausesColor = Parameters.PauseIndicationColor)).Value; }
		}

		/// <summary>
		/// Sample window: FirstSampleNumber is subtracted from each sample number to get the x
		/// index, and DrawData stops once a sample reaches LastSampleNumber - 1.
		/// </summary>
		internal int LastSampleNumber { get; set; }
		internal int FirstSampleNumber { get; set; }

		protected abstract void ProcessPoint(ref PointF point);

		/// <summary>
		/// Pause shading happens only in summary mode; the base call then draws the target zone
		/// over it.
		/// </summary>
		protected override void DrawBackground<T>(double left, double top, double width, double xFactor, T data)
		{
			var compressions = data as IList<Compression>;
			if (compressions == null || compressions.Count == 0) return;

			//draw pause zones
			if (Parameters.IsSummary)
			{
				var saveState = Parameters.Graphics.Save();
				try
				{
					// The clip runs from 10 units left of the grid to 10 units past its last box,
					// and vertically over exactly the grid's height.
					var rect = new Rect((int)Left - 10, (int)top, (int)(Left + Parameters.HorizontalBoxCount * Parameters.BoxWidthCalibratedHm + 10), (int)(top - Height));
					Parameters.Graphics.LogicPtsToDevicePtsRect(ref rect);
					Parameters.Graphics.Clip = new Region(new Rectangle(rect.Left, rect.Top, rect.GetWidth(), rect.GetHeight()));
					using (var brush = new SolidBrush(PausesColor))
					{
						// -1 means no pause is open. Compressions before the window can still open
						// one, so a pause that crosses the window start is shaded from its true
						// start. For example, a pause from sample 90, First 100, next compression
						// at 130 and xFactor 2 gives x = Left - 20 and width 80; the clip cuts off
						// the part left of the grid.
						var pauseStart = -1L;
						foreach (var compression in compressions)
						{
							// Before the window, only the latest compression counts: it either
							// opens a pause or cancels one opened earlier.
							if (compression.SampleNumber < FirstSampleNumber)
							{
								if (compression.IsLastBeforeCompressionPause)
								{
									pauseStart = compression.SampleNumber;
								}
								else
								{
									pauseStart = -1;
								}
							}
							else
							{
								// The first compression after a pause closes it, and the rectangle
								// spans from the pause start to this sample over the grid's full
								// height.
								if (pauseStart > -1)
								{
									var pauseWidth = (float)((compression.SampleNumber - pauseStart) * xFactor);
									var pauseRect = new RectangleF((float) (Left + (pauseStart - FirstSampleNumber)*xFactor), (float)(top - Height), pauseWidth, (float)Height);
									Parameters.Graphics.FillRectangleF(brush, pauseRect);
									pauseStart = -1;
								}

								if (compression.IsLastBeforeCompressionPause)
								{
									pauseStart = compression.SampleNumber;
								}
							}
						}
					}
				}
				finally
				{
					// Restoring the saved state also removes the clip set above.
					Parameters.Graphics.Restore(saveState);
				}
			}

			base.DrawBackground(left, top, width, xFactor, data);
		}

		internal override void DrawData<T>(T data, double xFactor, double top, Pen pen)
		{
			var compressions = data as IList<Compression>;
			if (compressions == null || compressions.Count == 0) return;

			BeforeDrawingData(top, pen);
			
			var points = new List<PointF>();
			// ReSharper disable ConvertToConstant.Local
			var zeroLevelY = top - TopScaleValue/VerticalScaleStep*Parameters.BoxHeightCalibratedHm;
			var yFactor = Parameters.BoxHeightCalibratedHm/VerticalScaleStep;
			// ReSharper restore ConvertToConstant.Local
			var saveState = Parameters.Graphics.Save();
			try
			{
				Parameters.Graphics.SetSmoothingMode(SmoothingMode.AntiAlias);
				// Outside summary mode the very large overflow leaves the clip with almost no
				// vertical limit.
				var overflow = Parameters.IsSummary? MaxOverflow : 10000;
				var rect = new Rect((int) Left - 10, (int) (top + overflow), (int)(Left + Parameters.HorizontalBoxCount*Parameters.BoxWidthCalibratedHm + 10), (int) (top - Height - overflow));
				Parameters.Graphics.LogicPtsToDevicePtsRect(ref rect);
				// When a clip with height already exists outside summary mode, its vertical extent
				// is kept and only the horizontal range is replaced.
				var currentClip = Parameters.Graphics.ClipBounds;
				Parameters.Graphics.Clip = new Region(new System.Drawing.RectangleF(rect.Left, (Parameters.IsSummary || currentClip.Height == 0) ? rect.Top : currentClip.Y, rect.GetWidth(),
				                                                     (Parameters.IsSummary || currentClip.Height == 0) ? rect.GetHeight() : currentClip.Height));

				// Remembers the last compression before the window, so the line can enter from the
				// left edge.
				Compression? lastPrePauseCompression = null;
				foreach (var compression in compressions)
				{
					if (compression.SampleNumber < FirstSampleNumber)
					{
						lastPrePauseCompression = compression;
						continue;
					}

					if (lastPrePauseCompression != null)
					{
						// A lead-in compression that ends before a pause is not joined, because
						// the line would then cross the pause gap.
						if (!lastPrePauseCompression.Value.IsLastBeforeCompressionPause)
						{
							var point = ValueAndIndexToPointF(GetCompressionValue(lastPrePauseCompression.Value), lastPrePauseCompression.Value.SampleNumber - FirstSampleNumber, xFactor, yFactor, zeroLevelY);
							points.Add(point);
						}
						lastPrePauseCompression = null;
					}

					var point2 = ValueAndIndexToPointF(GetCompressionValue(compression), compression.SampleNumber - FirstSampleNumber, xFactor, yFactor, zeroLevelY);
					// Only in-window points pass through ProcessPoint; the lead-in point is added
					// as is.
					ProcessPoint(ref point2);
					points.Add(point2);

					// A line piece ends at a pause or at the window end; its points are drawn, and
					// the list is cleared for the next piece unless this is the end.
					if (compression.IsLastBeforeCompressionPause || (compression.SampleNumber >= LastSampleNumber - 1))
					{
						DrawLine(points.ToArray(), pen);
						DrawDots(points, pen);
						if (compression.SampleNumber >= LastSampleNumber - 1)
							break;
						else
							points.Clear();
					}
				}
				AfterDrawingData();
			}
			finally
			{
				// Runs even when drawing throws, and before the graphics state is restored.
				AfterDrawingDataFinally();
				Parameters.Graphics.Restore(saveState);
			}
		}

		/// <summary>
		/// Draws dots only when Parameters.DrawDots is set. Each dot is a 120 by 120 ellipse offset
		/// 60 from its point, drawn with a 60-wide pen unless the waveform pen is wider.
		/// </summary>
		private void DrawDots(IEnumerable<PointF> points, Pen pen)
		{
			if (!Parameters.DrawDots) return;
			using (var dotPen = new Pen(pen.Color, 60))
			{
				foreach (var point in points)
				{
					Parameters.Graphics.DrawEllipse4F(dotPen.Width > pen.Width ? dotPen : pen, point.X - 60, point.Y + 60, 120, 120);
				}
			}
		}
	}

	/// <summary>
	/// Plots compression depth times DepthFactor, and in summary mode clamps points to the grid
	/// plus MaxOverflow on each side.
	/// </summary>
	internal class CompressionDepthPeaksGrid : CompressionGrid
	{
		/// <summary>
		/// Reset by BeforeDrawingData on every DrawData call, MaxOverflow above the grid top and
		/// below its bottom.
		/// </summary>
		private double _superTop;
		private double _superBottom;

		internal double DepthFactor { get; set; }

		protected override void BeforeDrawingData(double top, Pen waveformPen)
		{
			_superTop = top + MaxOverflow;
			_superBottom = top - Height - MaxOverflow;
		}

		protected override double GetCompressionValue(Compression compression)
		{
			return compression.Depth * DepthFactor;
		}

		/// <summary>
		/// Example: top 5000 and Height 2000 give a band from 2920 to 5080, so a point at y 5200 is
		/// moved to 5080.
		/// </summary>
		protected override void ProcessPoint(ref PointF point)
		{
			if (!Parameters.IsSummary) return;
			if (point.Y > _superTop)
			{
				point.Y = (float) _superTop;
			}
			if (point.Y < _superBottom)
			{
				point.Y = (float) _superBottom;
			}
		}
	}
}
