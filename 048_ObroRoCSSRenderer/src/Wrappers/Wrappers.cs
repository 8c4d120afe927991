/*
 * Wraps System.Drawing's Graphics, GraphicsPath and Pen behind small interfaces, and .NET code
 * reaches each wrapped object through a getter. Each wrapper owns its object, creates it in the
 * constructor and disposes it once; a repeated Dispose does nothing. Pen styles come in as ints,
 * which are cast to the matching System.Drawing enums.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ObroRo.CSS.Renderer.Wrappers
{
	public sealed class GraphicsWrapper : IGraphicsWrapper
	{
		public GraphicsWrapper(Bitmap bmp)
		{
			_graphics = Graphics.FromImage(bmp);
		}

		/// <summary>
		/// Graphics.FromHdc draws onto the caller's device context, which must stay valid while
		/// this wrapper is used.
		/// </summary>
		public GraphicsWrapper(IntPtr hdc)
		{
			_graphics = Graphics.FromHdc(hdc);
		}

		public Region Clip
		{
			get { return _graphics.Clip; }
		}

		public void DrawImage(Image image, Point point)
		{
			_graphics.DrawImage(image, point);
		}

		public Graphics GetGrFromIGrWrapper()
		{
			return _graphics;
		}

		/// <summary>
		/// Until ReleaseHdc is called with this handle, the Graphics is locked and GDI+ calls on it
		/// fail.
		/// </summary>
		public IntPtr GetHdc()
		{
			return _graphics.GetHdc();
		}

		public void ReleaseHdc(IntPtr hdc)
		{
			_graphics.ReleaseHdc(hdc);
		}


		public void Dispose()
		{
			if (!_disposed)
			{
				_graphics.Dispose();
				_disposed = true;
			}
		}

		readonly Graphics _graphics;
		bool _disposed;
	}


	public sealed class GraphicsPathWrapper : IGraphicsPath
	{
		public GraphicsPathWrapper()
		{
			_graphicsPath = new GraphicsPath();
		}

		private GraphicsPathWrapper(PointF[] pathPoints, byte[] pathTypes, FillMode pathFillMode)
		{
			_graphicsPath = new GraphicsPath(pathPoints, pathTypes, pathFillMode);
		}

		public void AddLine(PointF point1, PointF point2)
		{
			_graphicsPath.AddLine(point1, point2);
		}

		public void AddPolygon(PointF[] points)
		{
			_graphicsPath.AddPolygon(points);
		}

		public void AddPolygonFromIPointFList(IPointFList points)
		{
			_graphicsPath.AddPolygon(points.ToArray());
		}

		public IGraphicsPath Clone()
		{
			// PathPoints and PathTypes return copies of the path data, so the clone is independent
			// of this path.
			return new GraphicsPathWrapper(_graphicsPath.PathPoints, _graphicsPath.PathTypes, _graphicsPath.FillMode);
		}

		public void CloseFigure()
		{
			_graphicsPath.CloseFigure();
		}

		public ComTypes.RectangleF GetBounds()
		{
			var rectangleF = _graphicsPath.GetBounds();
			return new ComTypes.RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
		}

		public GraphicsPath GetGrPathFromIGrPath()
		{
			return _graphicsPath;
		}

		/// <summary>
		/// Applies matrix to the path's own points, so the change persists for later bounds and
		/// drawing.
		/// </summary>
		public void Transform(Matrix matrix)
		{
			_graphicsPath.Transform(matrix);
		}

		public void Dispose()
		{
			if (!_disposed)
			{
				_graphicsPath.Dispose();
				_disposed = true;
			}
		}

		readonly GraphicsPath _graphicsPath;
		bool _disposed;
	}


	public sealed class PenWrapper : IPen
	{
		public PenWrapper(Color color)
		{
			_pen = new Pen(color);
		}

		public PenWrapper(Color color, float width)
		{
			_pen = new Pen(color, width);
		}

		public int Alignment
		{
			// Write-only; the int must be a PenAlignment value, and the other style setters below
			// follow the same cast pattern.
			set { _pen.Alignment = (PenAlignment)value; }
		}

		public IPen Clone()
		{
			// Copies only colour and width; alignment, caps, dash style and line join return to
			// Pen defaults.
			return new PenWrapper(_pen.Color, _pen.Width);
		}

		public int DashCap
		{
			set { _pen.DashCap = (DashCap)value; }
		}

		public int DashStyle
		{
			set { _pen.DashStyle = (DashStyle)value; }
		}

		public int EndCap
		{
			set { _pen.EndCap = (LineCap)value; }
		}

		public Pen GetPenFromIPen()
		{
			return _pen;
		}

		public int LineJoin
		{
			set { _pen.LineJoin = (LineJoin)value; }
		}

		public int StartCap
		{
			set { _pen.StartCap = (LineCap)value; }
		}
		
		public void Dispose()
		{
			if(!_disposed)
			{
				_pen.Dispose();
				_disposed = true;
			}
		}

		readonly Pen _pen;
		bool _disposed;
	}
}
