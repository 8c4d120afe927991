/*
 * Turns a device report print task into one image file. SaveToFile serializes all callers on one
 * static lock and records into an in-memory metafile that uses the screen's device context as its
 * reference. It passes that metafile's context to BeginPrintToFile. BeginPrintToFile prints every
 * page into its own metafile and stacks the pages from top to bottom. The finished recording is
 * then written out as raw EMF bytes, or drawn onto a white bitmap and saved in the requested
 * format.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ObroRo.SDK.Printing.PrintTasks;
using ObroRo.SDK.Types;
using ObroRo.SDK.Types.Extensions;

namespace ObroRo.SDK.Printing
{
    internal class ReportImageRenderer
    {
        #region Fields

        /// <summary>
        /// The lock is static, so it covers every renderer instance, not just one.
        /// </summary>
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Protected so that subclasses overriding BeginPrintToFile can drive the same task.
        /// </summary>
        protected readonly DeviceReportPrintTaskBase DeviceReportPrintTask;
        /// <summary>
        /// These optional pixel sizes are resolved in GetPageSize. Any that is null falls back to
        /// the default page.
        /// </summary>
        private readonly int? _reportWidthPx;
        private readonly int? _reportHeightPx;

        #endregion

        #region Constructors

        public ReportImageRenderer(DeviceReportPrintTaskBase deviceReportPrintTask, int? reportWidthPx = null, int? reportHeightPx = null)
        {
            DeviceReportPrintTask = deviceReportPrintTask;
            _reportWidthPx = reportWidthPx;
            _reportHeightPx = reportHeightPx;
        }

        #endregion

        protected virtual void BeginPrintToFile(IntPtr hdc)
        {
            // The list of metafiles constructed for the different pages of report.
            List<Stream> pages = new List<Stream>();

            // Get the size of the pages in pixels.
            int width, height;
            GetPageSize(hdc, out width, out height);

            // Save pages to the list of metafiles.
            DeviceReportPrintTask.BeginPrint(hdc, width, height);
            // BeginPrint sets HasMorePages to true, so at least one page is recorded even when the
            // task reports no pages.
            while (DeviceReportPrintTask.HasMorePages)
            {
                var memoryStream = new MemoryStream();

                // Each page is recorded into its own metafile on its own stream, with hdc as the
                // reference context.
                using (var metafile = new Metafile(memoryStream, hdc))
                {
                    using (var metafileGraphics = Graphics.FromImage(metafile))
                    {
                        var metafileHdc = metafileGraphics.GetHdc();

                        try
                        {
                            // Each page is drawn at the origin of its own metafile. Its final
                            // position is set later, when the pages are stacked.
                            DeviceReportPrintTask.Print(metafileHdc, 0, 0);
                        }
                        finally
                        {
                            metafileGraphics.ReleaseHdc(metafileHdc);
                        }
                    }
                }

                // The stream is kept only after the metafile and its Graphics are disposed, so it
                // holds the finished page recording.
                pages.Add(memoryStream);
            }

            // Convert list of metafiles to the one bitmap.
            using (Graphics graphics = Graphics.FromHdc(hdc))
            {
                int top = 0;

                foreach (var pageStream in pages)
                {
                    // Rewinding is needed because recording left the stream position at its end.
                    pageStream.Position = 0;
                    using (var image = Image.FromStream(pageStream))
                    {
                        // The white fill gives each page an opaque background. The top offset
                        // grows by each page's height, so pages 1100 high start at 0, 1100 and
                        // 2200.
                        graphics.FillRectangle(Brushes.White, 0, top, image.Width, image.Height);
                        graphics.DrawImage(image, 0, top);

                        top += image.Height;
                    }
                }
            }
        }

        private void GetPageSize(IntPtr hdc, out int width, out int height)
        {
            // The default is computed only when a size is missing. It always uses the portrait
            // constants of 7.87 by 11.02 inches, whatever the task's orientation. Each null
            // dimension falls back on its own: a width of 1200 with no height gives 1200 by the
            // default height.
            var defaultPageSize = _reportWidthPx.HasValue && _reportHeightPx.HasValue ? default(Size?) : PrintTask.InchToPixels(hdc, new SizeF(DeviceReportPrintTaskBase.DefaultPageWidthInch, DeviceReportPrintTaskBase.DefaultPageHeightInch));
            width = _reportWidthPx ?? defaultPageSize.Value.Width;
            height = _reportHeightPx ?? defaultPageSize.Value.Height;
        }

        public void SaveToFile(string fileName, SdkImageFormat imageFormat)
        {
            // Only one caller at a time, otherwise when rendered in parallel they will crash
            lock (SyncRoot)
            {
                // Graphics for the zero window handle is the screen, whose context serves as the
                // reference for the outer metafile.
                using (var desktopGraphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    var desktopHdc = desktopGraphics.GetHdc();
                    try
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            using (var metafile = new Metafile(memoryStream, desktopHdc))
                            {
                                using (var metafileGraphics = Graphics.FromImage(metafile))
                                {
                                    var metafileHdc = metafileGraphics.GetHdc();
                                    try
                                    {
                                        // The whole report is recorded into this outer metafile
                                        // through its context.
                                        BeginPrintToFile(metafileHdc);
                                    }
                                    finally
                                    {
                                        metafileGraphics.ReleaseHdc(metafileHdc);
                                    }
                                }
                            }

                            // This runs after the outer metafile is disposed, so the stream holds
                            // the complete recording.
                            SaveToFile(fileName, memoryStream, imageFormat);
                        }
                    }
                    finally
                    {
                        desktopGraphics.ReleaseHdc(desktopHdc);
                    }
                }
            }
        }

        private static void SaveToFile(string fileName, MemoryStream metafileStream, SdkImageFormat imageFormat)
        {
            metafileStream.Position = 0;
            if (imageFormat == SdkImageFormat.Emf)
            {
                using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
                {
                    // GetBuffer can return a buffer longer than the data, so only Length bytes are
                    // written. FileMode.Create replaces any existing file.
                    byte[] pageMetaFile = metafileStream.GetBuffer();
                    fileStream.Write(pageMetaFile, 0, (int)metafileStream.Length);
                    fileStream.Close();
                }
                return;
            }

            using (var metafile = Image.FromStream(metafileStream))
            {
                var units = GraphicsUnit.Pixel;
                var metaFileSize = metafile.GetBounds(ref units).Size;
                // Ceiling rounds fractional bounds up, so 1000.4 becomes 1001 and no edge is
                // cropped.
                var size = Size.Ceiling(metaFileSize);
                using (var bitmap = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb))
                {
                    // Sets the resolution so the saved image has approximately the same horizontal
                    // and vertical dimensions as the display.
                    bitmap.SetResolution(metafile.HorizontalResolution, metafile.VerticalResolution);
                    using (var gImage = Graphics.FromImage(bitmap))
                    {
                        // The 24-bit bitmap has no alpha, so it is cleared to white first. Any
                        // area the metafile does not paint stays white.
                        gImage.Clear(Color.White);
                        gImage.DrawImageUnscaled(metafile, 0, 0);
                    }

                    bitmap.Save(fileName, imageFormat.ToImageFormat());
                }
            }
        }
    }
}
