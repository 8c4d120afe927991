/*
 * Renders a CprReportPrintTask as one tall page into a device context that is bound for a file.
 * The width is a fixed paper width converted to pixels. The report is laid out in a throwaway
 * metafile, doubling the height until it fits on one page. The area up to the metafile's bounds is
 * painted white, and the report is then laid out again and printed onto the real hdc at the height
 * that was found.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using ObroRo.SDK.Printing;
using ObroRo.SDK.Printing.PrintTasks;

namespace ObroRo.SDK.CPR.Printing
{
    internal class CprReportImageRenderer : ReportImageRenderer
    {
        private const float CprByPeriodWidthInch = 11.0f;
        private const float CprByMinuteWidthInch = 8.5f;

        private readonly bool _byPeriod;

        public CprReportImageRenderer(CprReportPrintTask cprReportPrintTask, bool byPeriod) : base(cprReportPrintTask)
        {
            _byPeriod = byPeriod;
        }

        protected override void BeginPrintToFile(System.IntPtr hdc)
        {
            CprReportPrintTask persistentPrintable = (CprReportPrintTask)DeviceReportPrintTask;
            // Only the width of the converted size is used, so the height passed in is 0.
            int width = PrintTask.InchToPixels(hdc, new SizeF(_byPeriod ? CprByPeriodWidthInch : CprByMinuteWidthInch, 0.0f)).Width;

            // The loop doubles the height before its first layout, so the first attempt is 4 ×
            // width. For example, a width of 816 gives tries of 3264, 6528 and so on.
            int height = width*2;

            using (MemoryStream stream = new MemoryStream())
            using (Metafile metafile = new Metafile(stream, hdc))
            {
                using (Graphics metaFileGraphics = Graphics.FromImage(metafile))
                {
                    System.IntPtr metaFileHdc = metaFileGraphics.GetHdc();
                    try
                    {
                        // Each BeginPrint resets the page state and lays the report out again. The
                        // loop has no cap and stops only once the report reports at most one page.
                        do
                        {
                            height *= 2;
                            persistentPrintable.BeginPrint(metaFileHdc, new Size(width , height));
                        } while (persistentPrintable.TotalPages > 1);

                        // Printing into the metafile records the drawing, which is what gives
                        // GetBounds below a drawn extent.
                        persistentPrintable.Print(metaFileHdc, 0, 0);
                    }
                    finally
                    {
                        // Releasing in finally pairs with GetHdc even when layout or printing
                        // throws.
                        metaFileGraphics.ReleaseHdc(metaFileHdc);
                    }
                }

                using (Graphics graphics = Graphics.FromHdc(hdc))
                {
                    GraphicsUnit previousPageUnit = graphics.PageUnit;
                    // Pixel units let the bounds, which are requested in pixels, fill the right
                    // area directly.
                    graphics.PageUnit = GraphicsUnit.Pixel;

                    try
                    {
                        GraphicsUnit graphicsUnit = GraphicsUnit.Pixel;
                        RectangleF rectangleF = metafile.GetBounds(ref graphicsUnit);
                        // Paints an opaque white background from the origin to the recorded
                        // content's right and bottom edges.
                        graphics.FillRectangle(Brushes.White, 0, 0, rectangleF.Right, rectangleF.Bottom);
                    }
                    finally
                    {
                        graphics.PageUnit = previousPageUnit;
                    }
                }

                // The layout is redone on the real hdc, because the loop laid the report out
                // against the metafile's handle. Page 0 is printed at offset 0,0.
                persistentPrintable.BeginPrint(hdc, new Size(width, height));
                persistentPrintable.Print(hdc, 0, 0);
            }
        }
    }
}
