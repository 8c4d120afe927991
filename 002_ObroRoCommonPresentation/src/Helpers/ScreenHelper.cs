/*
 * Returns the horizontal and vertical resolution of a new 1×1 GDI+ bitmap, which is disposed as
 * soon as both values are read.
 */
using System.Drawing;

namespace ObroRo.Common.Presentation.Helpers
{
    public static class ScreenHelper
    {
        public static PointF GetScreenDpi()
        {
            using (var b = new Bitmap(1, 1))
            {
                return new PointF(b.HorizontalResolution, b.VerticalResolution);
            }
        }
    }
}
