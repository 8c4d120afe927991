/*
 * Creates System.Drawing objects and wrapper objects for COM callers through one factory. Raw
 * System.Drawing results (bitmaps, fonts, brushes, regions and string formats) are pushed onto a
 * single stack and stay alive until the factory is disposed, which then disposes them newest
 * first. Wrapper results (graphics, paths, matrices, pens and point lists) are not tracked and
 * belong to the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using ObroRo.CSS.Renderer.ComTypes;
using ObroRo.CSS.Renderer.Wrappers;

namespace ObroRo.CSS.Renderer.LNGdiObjectsFactory
{
	/// <summary>
	/// ClassInterfaceType.None exposes no generated class interface, so COM sees only
	/// IGdiObjectsFactory.
	/// </summary>
	[ProgId("RS10v1Renderer.GdiObjectsFactory"),
	 Guid("1D99AB6B-6777-4CD0-93C9-A4C4B26F1FF7"),
	 ComVisible(true),
	 ClassInterface(ClassInterfaceType.None)]
	public class GdiObjectsFactory : IGdiObjectsFactory
	{
		public GdiObjectsFactory()
		{
		}

		public Bitmap CreateBitmapForPixelColoring(Color color)
		{
			// A 1×1 bitmap whose single pixel (0,0) holds color.
			var bitmap = new Bitmap(1, 1);
			bitmap.SetPixel(0, 0, color);
			_disposableObjects.Push(bitmap);
			return bitmap;
		}

		public Bitmap CreateBitmapSizeGraphics(int width, int height, Graphics g)
		{
			var bmp = new Bitmap(width, height, g);
			_disposableObjects.Push(bmp);
			return bmp;
		}

		public Font CreateFontFromLogFont(Logfont logfont)
		{
			var font = Font.FromLogFont(logfont);
			_disposableObjects.Push(font);
			return font;
		}

		public Font CreateFontFamilyFStyleGUnit(string family, float emSize, int style, ComGraphicsUnit graphicsUnit)
		{
			var fontFamily = new FontFamily(family);
			// style is cast straight to FontStyle flags, so 3 gives Bold | Italic; the FontFamily
			// is pushed first, so on disposal the font is released before its family.
			var font = new Font(fontFamily, emSize, (FontStyle)style, graphicsUnit.ToGraphicsUnit());
			_disposableObjects.Push(fontFamily);
			_disposableObjects.Push(font);
			return font;
		}

		public IGraphicsWrapper CreateGraphicsBitmap(Bitmap bmp)
		{
			// Wrappers are returned untracked, so the caller owns them and must dispose them.
			return new GraphicsWrapper(bmp);
		}

		public IGraphicsWrapper CreateGraphicsHdc(IntPtr hdc)
		{
			return new GraphicsWrapper(hdc);
		}

		public IGraphicsPath CreateGraphicsPath()
		{
			return new GraphicsPathWrapper();
		}

		public Brush CreateLinearGradientBrush(Rectangle rect, Color color1, int alpha1, Color color2, int alpha2, int linearGradientMode)
		{
			// Color.FromArgb(alpha, color) replaces each colour's own alpha, so alpha 128 with
			// opaque red gives half-transparent red; linearGradientMode casts to
			// LinearGradientMode, where 0 is Horizontal and 3 is BackwardDiagonal.
			var brush = new LinearGradientBrush(rect, Color.FromArgb(alpha1, color1), Color.FromArgb(alpha2, color2), (LinearGradientMode)linearGradientMode);
			_disposableObjects.Push(brush);
			return brush;
		}

		public IMatrix CreateMatrix()
		{
			return new MatrixWrapper();
		}

		public IPen CreatePen(Color color)
		{
			return new PenWrapper(color);
		}

		public IPen CreatePenWidth(Color color, float width)
		{
			return new PenWrapper(color, width);
		}

		public IPen CreatePenAlphaWidth(Color color, int alpha, float width)
		{
			return new PenWrapper(Color.FromArgb(alpha, color), width);
		}

		public IPointList CreatePointList()
		{
			return new PointListWrapper();
		}

		public IPointFList CreatePointFList()
		{
			return new PointFListWrapper();
		}

		public Region CreateRegion(float x, float y, float width, float height)
		{
			var region = new Region(new System.Drawing.RectangleF(x, y, width, height));
			_disposableObjects.Push(region);
			return region;
		}

		public Brush CreateSolidBrush(Color color)
		{
			var brush = new SolidBrush(color);
			_disposableObjects.Push(brush);
			return brush;
		}

		public Brush CreateSolidBrushArgb(int alpha, int red, int green, int blue)
		{
			var brush = new SolidBrush(Color.FromArgb(alpha, red, green, blue));
			_disposableObjects.Push(brush);
			return brush;
		}

		public StringFormat CreateStringFormat(ComTypes.StringAlignment stringAlignment)
		{
			// MeasureTrailingSpaces counts trailing spaces in measured widths, and NoClip lets
			// text draw past the layout rectangle; the alignment cast relies on
			// ComTypes.StringAlignment matching System.Drawing's values.
			StringFormat format = new StringFormat {
														Alignment = (System.Drawing.StringAlignment)stringAlignment,
														FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoClip
													};
			_disposableObjects.Push(format);
			return format;
		}

		public StringFormat CreateMultiLineStringFormat(ComTypes.StringAlignment stringAlignment)
		{
			// Reuses the single-line format, which is already pushed for disposal, and only adds
			// word trimming.
			StringFormat format = CreateStringFormat(stringAlignment);
			format.Trimming = StringTrimming.Word;
			return format;
		}

		public Bitmap GetBiphasicBitmap()
		{
			var bitmap = Resources.ComponentResources.Biphasic;
			// MakeTransparent changes the resource bitmap in place before it is returned and
			// tracked.
			bitmap.MakeTransparent();
			_disposableObjects.Push(bitmap);
			return bitmap;
		}

		public Bitmap GetRosettaAnalysisBitmap()
		{
			var bitmap = Resources.ComponentResources.RosettaAnalysis;
			bitmap.MakeTransparent();
			_disposableObjects.Push(bitmap);
			return bitmap;
		}

		public Size GetBitmapSize(Bitmap bitmap)
		{
			return bitmap.Size;
		}

		#region Disposing
		public void Dispose()
		{
		    Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if(!_disposed)
			{
				if(disposing)
				{
					// Stack enumeration runs newest first; the stack is not cleared, and a second
					// Dispose does nothing because _disposed is set.
					foreach(var disposableObject in _disposableObjects)
					{
						disposableObject.Dispose();
					}
				}

				_disposed = true;
			}
		}

		readonly Stack<IDisposable> _disposableObjects = new Stack<IDisposable>();

		bool _disposed = false;
		#endregion
	}
}
