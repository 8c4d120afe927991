/*
 * Declares the drawing-surface contract exposed to COM as a dual interface, callable through both
 * the vtable and IDispatch. Parameters mix System.Drawing types with ComTypes structs and the
 * Wrappers' point-list and matrix interfaces. Mapping mode, transforms, origins, clip and
 * smoothing set here affect where later draw calls land, and Save hands out an
 * AbstractGraphicsState token that Restore takes back. It extends IDisposable, so instances are
 * meant to be disposed after drawing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System;
using System.Runtime.InteropServices;
using ObroRo.CSS.Renderer.ComTypes;
using ObroRo.CSS.Renderer.Wrappers;

namespace ObroRo.CSS.Renderer
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("1D3DF4C0-89BA-4B31-B3FA-21228AFE36BD")]
	public interface IGraphics : IDisposable
	{
		void Clear(Color color);
		/// <summary>
		/// The ref argument is rewritten in place from device to logical coordinates; the
		/// LogicPtsToDevicePts members convert the other way.
		/// </summary>
		void DevicePtsToLogicPtsPt(ref Point point);
		void DevicePtsToLogicPtsRect(ref Rect rectangle);

		void DrawImage(Image image, Point point);
		/// <summary>
		/// The bitmap handle arrives as a long rather than an IntPtr, so it crosses COM as a 64-bit
		/// integer.
		/// </summary>
		void DrawBitmap(long hBitmap, Point point);
		void DrawImageRectangle(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, ComGraphicsUnit srcUnit, ImageAttributes imageAttributes);
		void DrawImageRectangleF(Image image, ObroRo.CSS.Renderer.ComTypes.RectangleF destRect, float srcX, float srcY, float srcWidth, float srcHeight, ComGraphicsUnit srcUnit);
		/// <summary>
		/// COM has no overloading, so each variant of an operation gets a distinct suffix (2Pt,
		/// 2Ptf, 4F, 4I, Ptv, Ptfv) named after its parameter list.
		/// </summary>
		void DrawLine2Pt(Pen pen, Point pt1, Point pt2);
		void DrawLine2Ptf(Pen pen, PointF pt1, PointF pt2);
		void DrawLine4F(Pen pen, float x1, float y1, float x2, float y2);
		void DrawLine4I(Pen pen, int x1, int y1, int x2, int y2);
		void DrawLinesPointList(Pen pen, IPointList pointList);
		void DrawLinesPointListWithOffset(Pen pen, IPointList pointList, int offset, int length);
		void DrawLinesPointFList(Pen pen, IPointFList pointFList);
		void DrawLinesPtv(Pen pen, Point[] points);
		void DrawLinesPtfv(Pen pen, PointF[] points);
		void DrawPath(Pen pen, GraphicsPath path);
		void DrawRectangle4F(Pen pen, float x, float y, float width, float height);
		void DrawRectangle4I(Pen pen, int x, int y, int width, int height);
		void DrawRectangleRect(Pen pen, Rect rect);
        void DrawEllipse4F(Pen pen, float x, float y, float width, float height);
		void DrawEllipse4I(Pen pen, int x, int y, int width, int height);
        void DrawPie6F(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle);
        void DrawPie6I(Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle);
        void DrawArc6F(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle);
        void DrawArc6I(Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle);

		void DrawStringRect(string s, Font font, Brush brush, Rect layoutRect, StringFormat format);
		void DrawString2F(string s, Font font, Brush brush, float x, float y);
		void DrawString2I(string s, Font font, Brush brush, int x, int y);

		void FillPath(Brush brush, GraphicsPath path);
		void FillRect(Brush brush, Rect rect);
		void FillRectangle(Brush brush, Rectangle rect);
        void FillRectangleF(Brush brush, ObroRo.CSS.Renderer.ComTypes.RectangleF rect);
        /// <summary>
        /// Hidden from COM; .NET callers pass a System.Drawing.RectangleF here, while COM clients
        /// use the ComTypes.RectangleF overload above.
        /// </summary>
        [ComVisible(false)]
        void FillRectangleF(Brush brush, System.Drawing.RectangleF rect);

		void FrameRect(Pen pen, Rect rect);

		Size GetTextExtent(string text, Font font);

		void LogicPtsToDevicePtsPt(ref System.Drawing.Point point);
		void LogicPtsToDevicePtsPtf(ref System.Drawing.PointF point);
		void LogicPtsToDevicePtsRect(ref Rect rectangle);

		SizeF MeasureString(string text, Font font);
		SizeF MeasureStringPt(string text, Font font, PointF origin, StringFormat stringFormat);
		SizeF MeasureStringHeight(string text, Font font, int width);
		SizeF MeasureStringHeightWithFormat(string text, Font font, int width, StringFormat stringFormat);
		SizeF MeasureCharCount(string text, Font font, int width, int height, StringFormat format, out int charCount);
		
		bool RectVisible(Rect rect);

		/// <summary>
		/// Takes a token produced by Save; the token is an AbstractGraphicsState subclass, such as
		/// PdfGraphicsState.
		/// </summary>
		void Restore(AbstractGraphicsState graphicsState);

		void RotateAt(double angle, Point point);

		AbstractGraphicsState Save();

		void ScaleTransform(float sx, float sy);
		/// <summary>
		/// Uses the MappingModes enum instead of the raw int taken by GdiFunctions.SetMapMode.
		/// </summary>
		MappingModes SetMapMode(MappingModes newMapMode);
		void TranslateTransform(float dx, float dy);

		void SetAnisotropicTransformation(ObroRo.CSS.Renderer.ComTypes.RectangleF viewport, ObroRo.CSS.Renderer.ComTypes.RectangleF window);
        /// <summary>
        /// Hidden from COM, like the FillRectangleF overload above.
        /// </summary>
        [ComVisible(false)]
        void SetAnisotropicTransformation(System.Drawing.RectangleF viewport, System.Drawing.RectangleF window);

		/// <summary>
		/// Write-only; the current clip can be read back only as a rectangle, through ClipBounds.
		/// </summary>
		Region Clip { set; }
		ObroRo.CSS.Renderer.ComTypes.RectangleF ClipBounds { get; }
		int DpiX { get; }
		int DpiY { get; }
		MappingModes MapMode { get; }
		Size Resolution { get; }
		void SetSmoothingMode(ObroRo.CSS.Renderer.ComTypes.SmoothingMode smoothingMode);
		IMatrix Transform { get; set; }
		Point ViewportOrigin { get; set; }
		Point WindowOrigin { get; set; }
	}
}
