/*
 * Keeps one off-screen bitmap, plus a Graphics that draws on it, matched to a target size; Create
 * rebuilds both only when the size changes, and Dispose releases them.
 */
using System;
using System.Drawing;

namespace ObroRo.CSS.Renderer
{
	public class DoubleBufferedGraphics : IDisposable
	{
		private bool _disposed;
		private Size _size;
		private Bitmap _bitmap;
		private Graphics _graphics;

		public DoubleBufferedGraphics()
		{
			_disposed = false;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					if (_bitmap != null)
					{
						_bitmap.Dispose();
					}
					if (_graphics != null)
					{
						_graphics.Dispose();
					}
				}
				_disposed = true;
			}
		}

		public void Create(Graphics graphics, Size size)
		{
			// A matching size returns early and keeps the current drawing; since _size starts at
			// 0×0, a first call with Size.Empty creates nothing and leaves both getters returning
			// null.
			if (_size == size)
			{
				return;
			}
			// The new bitmap is built before the old buffer is disposed, so a failing allocation
			// leaves the previous bitmap and size in place.
			Bitmap bitmap = new Bitmap(size.Width, size.Height, graphics);
			_size = size;
			if (_bitmap != null)
			{
				_bitmap.Dispose();
			}
			if (_graphics != null)
			{
				_graphics.Dispose();
			}
			_bitmap = bitmap;
			_graphics = Graphics.FromImage(_bitmap);
			_graphics.FillRectangle(new SolidBrush(Color.White),
				0,
				0,
				_bitmap.Size.Width,
				_bitmap.Size.Height);
		}

		public Graphics GetGraphics()
		{
			return _graphics;
		}

		public Bitmap GetBitmap()
		{
			return _bitmap;
		}
	}
}
