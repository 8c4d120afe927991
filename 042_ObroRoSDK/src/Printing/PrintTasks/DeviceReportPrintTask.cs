using LNPrintedReportType = ObroRo.Interop.LifenetInterfaceDefs.LNPrintedReportType;

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ObroRo.Interop.CaseReports;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.SDK.Printing.PrintTasks
{
    /// <summary>
    /// Prints one report entity through a COM single-report printer, one page at a time.
    /// BeginPrintInternal must run first because it sets TotalPages.
    /// </summary>
    internal class DeviceReportPrintTask : DeviceReportPrintTaskBase
    {
        private readonly CLNSingleReportPrinterClass _singleReportPrinter;

        private readonly IReportEntity _reportEntity;

        /// <summary>
        /// Initializes a new instance of the DeviceReportPrintTask class.
        /// </summary>
        /// <param name="reportEntity">The report entity to print.</param>
        /// <param name="printedReportType">The type of report being printed.</param>
        /// <param name="isLandscape">Specifies whether the print is landscape or portrait</param>
        public DeviceReportPrintTask(IReportEntity reportEntity, LNPrintedReportType printedReportType, bool isLandscape = false)
            : base(isLandscape)
        {
            if (reportEntity == null)
            {
                throw new ArgumentNullException("reportEntity");
            }

            _reportEntity = reportEntity;

            // The printer is created and attached once here, so the printed report type is fixed
            // for the life of the task.
            _singleReportPrinter = new CLNSingleReportPrinterClass();
            _singleReportPrinter.AttachReportEntity(printedReportType, _reportEntity);
        }

        /// <summary>
        /// Initializes a new instance of the DeviceReportPrintTask class.
        /// </summary>
        /// <param name="reportEntity">The report entity to print.</param>
        /// <param name="isLandscape">Specifies whether the print is landscape or portrait</param>
        public DeviceReportPrintTask(IReportEntity reportEntity, bool isLandscape = false)
            : this(reportEntity, reportEntity.Type.ToLNPrintedReportType(), isLandscape)
        {
        }

        /// <summary>
        /// Returns the report printer associted with the task.
        /// </summary>
        /// <returns>The ILNSingleReportPrinter associated with the task.</returns>
        protected ILNSingleReportPrinter GetInternalReportPrinter()
        {
            return _singleReportPrinter;
        }

        /// <summary>
        /// Begins a print job that generates the print.
        /// </summary>
        /// <param name="hdc">Device context with which to generate the print object.</param>
        /// <param name="width">Desired width of the print object.</param>
        /// <param name="height">Desired height of the print object.</param>
        protected override void BeginPrintInternal(IntPtr hdc, int height, int width)
        {
            // The header is switched off before BeginPrinting, which returns the page count stored
            // in TotalPages.
            _singleReportPrinter.SetPrintHeader(false);
            TotalPages = _singleReportPrinter.BeginPrinting(hdc.ToInt32(), 0, 0, height, width);
        }

        protected override void PrintInternal(IntPtr hdc, int currentPage, int left, int top)
        {
            // The page is recorded into an in-memory metafile built on hdc, then drawn onto the
            // target at left and top. The COM printer never draws straight into the caller's
            // context.
            using (var graphics = Graphics.FromHdc(hdc))
            {
                using (var stream = new MemoryStream())
                    using (var metafile = new Metafile(stream, hdc))
                    {
                        using (var g = Graphics.FromImage(metafile))
                        {
                            // GetHdc locks g. ReleaseHdc runs in finally, so the lock is freed
                            // even if PrintPage throws, before the metafile is drawn.
                            IntPtr hdc2 = g.GetHdc();
                            try
                            {
                                _singleReportPrinter.PrintPage(hdc2.ToInt32(), currentPage);
                            }
                            finally
                            {
                                g.ReleaseHdc(hdc2);
                            }
                        }

                        // draw report to graphic
                        var metafileSize = InchToPixels(hdc, new SizeF((metafile.PhysicalDimension.Width / 100f), metafile.PhysicalDimension.Height / 100));

                        var restoreUnit = graphics.PageUnit;
                        try
                        {
                            // Pixel units make left, top and the source rectangle device pixels.
                            // The caller's unit is restored afterwards.
                            graphics.PageUnit = GraphicsUnit.Pixel;
                            graphics.DrawImage(metafile, left, top, new Rectangle(Point.Empty, metafileSize), GraphicsUnit.Pixel);
                        }
                        finally
                        {
                            // restore graphic state
                            graphics.PageUnit = restoreUnit;
                        }
                    }
            }
        }
        protected override void UpdatePageSize(IntPtr hdc)
        {
            // Page sizes are in hundredths of a millimetre, 2540 to the inch. For example, 27940
            // gives 11 in and 21590 gives 8.5 in.
            var widthIn = _singleReportPrinter.PageWidth / 2540f;
            var heightIn = _singleReportPrinter.PageHeight / 2540f;

            PageSize = InchToPixels(hdc, new SizeF(widthIn, heightIn));
        }
    }
}
