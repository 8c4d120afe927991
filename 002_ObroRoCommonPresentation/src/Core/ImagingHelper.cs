using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace ObroRo.Common.Presentation.Core
{
    /// <summary>
    /// Enhances windows forms controls to provide imaging capabilities.
    /// </summary>
    /// <remarks>
    /// Uses unmanaged code.
    /// </remarks>
    public static class ImagingHelper
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool PrintWindow(IntPtr hWnd, IntPtr hDc, uint nFlags);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Makes a BitmapSource out of the specified Control.
        /// </summary>
        /// <param name="control">Specifies the Control to render.</param>
        /// <returns>BitmapSource of the control.</returns>
        public static BitmapSource DrawToBitmapSource(this Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            // Render the control as bitmap.
            using (var bmp = new Bitmap(control.Width, control.Height))
            {
                // A control with zero width or height makes the Bitmap constructor above throw
                // ArgumentException.
                using (var graphics = Graphics.FromImage(bmp))
                {
                    // Render the form using the Windows API. 
                    var hDc = graphics.GetHdc();
                    try
                    {
                        // Reading Handle creates the window handle if the control does not have
                        // one yet.
                        PrintWindow(control.Handle, hDc, 0);
                    }
                    finally
                    {
                        // The Graphics cannot be used while its HDC is held, so the HDC is
                        // released even if PrintWindow throws.
                        graphics.ReleaseHdc(hDc);
                    }
                }

                // Convert to BitmapSource.
                var result = bmp.ToBitmapSource();
                // Freezing makes the image read-only and usable from threads other than the one
                // that created it.
                result.Freeze();

                return result;
            }
        }

        /// <summary>
        /// Converts a <see cref="Bitmap"/> to a <see cref="BitmapSource"/>.
        /// </summary>
        public static BitmapSource ToBitmapSource(this Bitmap bitmap)
        {
            if (bitmap == null)
            {
                throw new ArgumentNullException("bitmap");
            }

            // GetHbitmap allocates a GDI object that the garbage collector does not free. It is
            // deleted in finally even if the conversion throws.
            var hBitmap = bitmap.GetHbitmap();
            try
            {
                return Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }
    }
}
