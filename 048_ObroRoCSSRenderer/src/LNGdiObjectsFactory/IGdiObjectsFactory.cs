/*
 * Declares the COM-visible factory contract that GdiObjectsFactory implements: it builds bitmaps,
 * fonts, brushes, pens, paths, matrices, point lists, regions and string formats, and returns two
 * built-in bitmaps. Enum-like settings such as font style, gradient mode and alpha travel as ints.
 * In GdiObjectsFactory, disposing the factory releases the raw System.Drawing objects it handed
 * out.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CSS.Renderer.ComTypes;
using ObroRo.CSS.Renderer.Wrappers;

namespace ObroRo.CSS.Renderer.LNGdiObjectsFactory
{
	[ComVisible(true),
	 Guid("22B03D59-4301-48BB-AD46-8F74430D2F2C"),
	 InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IGdiObjectsFactory : IDisposable
	{
		System.Drawing.Bitmap CreateBitmapForPixelColoring(System.Drawing.Color color);
		System.Drawing.Bitmap CreateBitmapSizeGraphics(int width, int height, System.Drawing.Graphics g);

		System.Drawing.Font CreateFontFromLogFont(Logfont logfont);
		System.Drawing.Font CreateFontFamilyFStyleGUnit(string family, float emSize, int style, ComGraphicsUnit graphicsUnit);

		IGraphicsWrapper CreateGraphicsBitmap(System.Drawing.Bitmap bmp);
		/// <summary>
		/// Wraps either a bitmap or an existing device-context handle in a Graphics, returned
		/// through IGraphicsWrapper.
		/// </summary>
		IGraphicsWrapper CreateGraphicsHdc(IntPtr hdc);
		IGraphicsPath CreateGraphicsPath();
		
		/// <summary>
		/// In GdiObjectsFactory, alpha1 and alpha2 override the alpha of color1 and color2.
		/// </summary>
		System.Drawing.Brush CreateLinearGradientBrush(System.Drawing.Rectangle rect, System.Drawing.Color color1, int alpha1, System.Drawing.Color color2, int alpha2, int linearGradientMode);

		IMatrix CreateMatrix();

		IPen CreatePen(System.Drawing.Color color);
		IPen CreatePenWidth(System.Drawing.Color color, float width);
		IPen CreatePenAlphaWidth(System.Drawing.Color color, int alpha, float width);

		IPointList CreatePointList();
		IPointFList CreatePointFList();

		System.Drawing.Region CreateRegion(float x, float y, float width, float height);

		System.Drawing.Brush CreateSolidBrush(System.Drawing.Color color);
		System.Drawing.Brush CreateSolidBrushArgb(int alpha, int red, int green, int blue);

		System.Drawing.StringFormat CreateStringFormat(StringAlignment stringAlignment);
		System.Drawing.StringFormat CreateMultiLineStringFormat(StringAlignment stringAlignment);

		System.Drawing.Bitmap GetBiphasicBitmap();
		System.Drawing.Bitmap GetRosettaAnalysisBitmap();

		System.Drawing.Size GetBitmapSize(System.Drawing.Bitmap bitmap);
	}
}
