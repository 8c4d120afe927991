using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;

namespace ObroRo.CSS.Renderer.PdfRenderer
{
	/// <summary>
	/// Turns System.Drawing values into their PDFsharp counterparts. PDFsharp 6, the build that runs
	/// outside Windows, takes no System.Drawing types, which the older PDFsharp converted implicitly.
	/// </summary>
	internal static class SystemDrawingExtension
	{
		public static XColor ToXColor(this Color color)
		{
			return XColor.FromArgb(color.ToArgb());
		}

		/// <summary>
		/// Carries color, width, dash style, cap and join. The dash styles share their values.
		/// </summary>
		public static XPen ToXPen(this Pen pen)
		{
			var xPen = new XPen(pen.Color.ToXColor(), pen.Width) { DashStyle = (XDashStyle)pen.DashStyle };
			if (pen.DashStyle == DashStyle.Custom)
			{
				xPen.DashPattern = Array.ConvertAll(pen.DashPattern, value => (double)value);
			}
			xPen.LineCap = pen.StartCap == LineCap.Round ? XLineCap.Round : pen.StartCap == LineCap.Square ? XLineCap.Square : XLineCap.Flat;
			xPen.LineJoin = pen.LineJoin == LineJoin.Round ? XLineJoin.Round : pen.LineJoin == LineJoin.Bevel ? XLineJoin.Bevel : XLineJoin.Miter;
			return xPen;
		}

		/// <summary>
		/// Solid brushes only, as with the older PDFsharp.
		/// </summary>
		public static XBrush ToXBrush(this Brush brush)
		{
			var solidBrush = brush as SolidBrush;
			if (solidBrush == null)
			{
				throw new NotSupportedException("Brush type not supported by PDFsharp: " + brush.GetType().Name);
			}
			return new XSolidBrush(solidBrush.Color.ToXColor());
		}

		public static XPoint ToXPoint(this Point point)
		{
			return new XPoint(point.X, point.Y);
		}

		public static XPoint ToXPoint(this PointF point)
		{
			return new XPoint(point.X, point.Y);
		}

		public static XPoint[] ToXPoints(this Point[] points)
		{
			return Array.ConvertAll(points, point => point.ToXPoint());
		}

		public static XPoint[] ToXPoints(this PointF[] points)
		{
			return Array.ConvertAll(points, point => point.ToXPoint());
		}

		public static XRect ToXRect(this Rectangle rect)
		{
			return new XRect(rect.X, rect.Y, rect.Width, rect.Height);
		}

		public static XRect ToXRect(this System.Drawing.RectangleF rect)
		{
			return new XRect(rect.X, rect.Y, rect.Width, rect.Height);
		}

		public static SizeF ToSizeF(this XSize size)
		{
			return new SizeF((float)size.Width, (float)size.Height);
		}

		/// <summary>
		/// The image goes to PDFsharp as PNG, so its pixels and transparency are kept.
		/// </summary>
		public static XImage ToXImage(this Image image)
		{
			var stream = new MemoryStream();
			image.Save(stream, ImageFormat.Png);
			stream.Position = 0;
			return XImage.FromStream(stream);
		}

		public static Matrix ToMatrix(this XMatrix matrix)
		{
			return new Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22,
				(float)matrix.OffsetX, (float)matrix.OffsetY);
		}

		public static XMatrix ToXMatrix(this Matrix matrix)
		{
			var elements = matrix.Elements;
			return new XMatrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
		}

		/// <summary>
		/// XGraphics.Transform has no setter any more: the current transform is undone and the new
		/// one put in its place.
		/// </summary>
		public static void SetTransform(this XGraphics graphics, XMatrix matrix)
		{
			var inverse = graphics.Transform;
			inverse.Invert();
			graphics.MultiplyTransform(inverse);
			graphics.MultiplyTransform(matrix);
		}

		/// <summary>
		/// Rebuilds the path from its points, point types and fill mode: lines, Bézier segments and
		/// closed figures carry over.
		/// </summary>
		public static XGraphicsPath ToXGraphicsPath(this GraphicsPath path)
		{
			var xPath = new XGraphicsPath { FillMode = path.FillMode == FillMode.Winding ? XFillMode.Winding : XFillMode.Alternate };
			var points = path.PathPoints;
			var types = path.PathTypes;
			for (int i = 0; i < points.Length; i++)
			{
				var type = (PathPointType)(types[i] & (byte)PathPointType.PathTypeMask);
				if (type == PathPointType.Start)
				{
					xPath.StartFigure();
				}
				else if (type == PathPointType.Line)
				{
					xPath.AddLine(points[i - 1].X, points[i - 1].Y, points[i].X, points[i].Y);
				}
				else if (type == PathPointType.Bezier)
				{
					xPath.AddBezier(points[i - 1].X, points[i - 1].Y, points[i].X, points[i].Y,
						points[i + 1].X, points[i + 1].Y, points[i + 2].X, points[i + 2].Y);
					i += 2;
				}
				if ((types[i] & (byte)PathPointType.CloseSubpath) != 0)
				{
					xPath.CloseFigure();
				}
			}
			return xPath;
		}
	}
}
