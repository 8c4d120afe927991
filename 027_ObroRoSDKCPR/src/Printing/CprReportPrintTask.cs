/*
 * Adapts a CPRViewReport to the SDK's device print-task base. The constructor builds the report
 * data with the by-period or by-minute type, the patient-information flag, and a show-gauges flag
 * inverted from hideGauges. Layout happens either in BeginPrintInternal or in the internal
 * BeginPrint, which takes an explicit pixel page size, converts it to inches and lays out with
 * zero margins. Both set TotalPages from the report. PrintInternal converts the pixel offset to
 * inches before printing a page. Print disposes the report once no pages remain, so any later use
 * of the task would reach a disposed report.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

using ObroRo.CodeStat.Reports.Reports.CaseReports;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.ReportData;
using ObroRo.SDK.Printing;
using ObroRo.SDK.Printing.PrintTasks;

namespace ObroRo.SDK.CPR.Printing
{
    internal class CprReportPrintTask : DeviceReportPrintTaskBase
    {
        private readonly CPRViewReport _cprViewReport;

        public CprReportPrintTask(IReportEntity reportEntity, bool byPeriod, bool hideGauges, bool hidePatientInformation) : base(byPeriod)
        {
            // The report data takes a show flag, so hideGauges true becomes false here.
            CPRViewReportData cprViewReportdata = new CPRViewReportData(reportEntity, byPeriod ? CPRReportType.ByPeriod : CPRReportType.ByMinute, hidePatientInformation, !hideGauges);
            _cprViewReport = new CPRViewReport(cprViewReportdata, false);
        }

        protected override void BeginPrintInternal(System.IntPtr hdc, int height, int width)
        {
            using (Graphics graphics = Graphics.FromHdc(hdc))
            {
               // Lays out with the Graphics defaults; the width and height arguments do not reach
               // the report.
               _cprViewReport.PrepareDocument(graphics);
                TotalPages = _cprViewReport.NumPages;
            }
        }

        /// <summary>
        /// Converts a pixel size to inches by switching PageUnit to Inch and mapping device to page
        /// coordinates. For example, 192 × 96 pixels at 96 dpi gives 2 × 1 inch. The previous unit
        /// is restored even if the transform throws.
        /// </summary>
        private static SizeF PixelToInch(Graphics graphics, Size s)
        {
            PointF[] pts = {new PointF(s.Width, s.Height)};
            GraphicsUnit graphicsUnit = graphics.PageUnit;
            graphics.PageUnit = GraphicsUnit.Inch;

            try
            {
                graphics.TransformPoints(CoordinateSpace.Page, CoordinateSpace.Device, pts);
                return new SizeF(pts[0].X, pts[0].Y);
            }
            finally
            {
                graphics.PageUnit = graphicsUnit;
            }
        }

        protected override void PrintInternal(System.IntPtr hdc, int currentPage, int left, int top)
        {
            using (Graphics graphics = Graphics.FromHdc(hdc))
            {
                // Empty bounds and null page settings are passed because placement comes from the
                // inch offset given to PrintPage.
                PrintPageEventArgs printPageEventArgs = new PrintPageEventArgs(graphics, new Rectangle(), new Rectangle(), null);
                SizeF topLeft = PixelToInch(graphics, new Size(left, top));
                _cprViewReport.PrintPage(printPageEventArgs, topLeft.Width, topLeft.Height);
            }
        }

        protected override void UpdatePageSize(System.IntPtr hdc)
        {
            // The printable area is the layout size minus its margins, in inches. For example, an
            // 8.5 in width with 0.5 in margins on each side gives 7.5 in.
            float widthInch = _cprViewReport.LayoutSize.Width - _cprViewReport.LayoutMargins.Left - _cprViewReport.LayoutMargins.Right;
            float heigthtInch = _cprViewReport.LayoutSize.Height - _cprViewReport.LayoutMargins.Bottom - _cprViewReport.LayoutMargins.Top;

            PageSize = InchToPixels(hdc, new SizeF(widthInch, heigthtInch));
        }

        /// <summary>
        /// Called repeatedly by CprReportImageRenderer. It resets the page counters and runs
        /// BeforeBeginPrint before each new layout, so every call starts from a clean state.
        /// </summary>
        internal void BeginPrint(System.IntPtr hdc, Size pageSize)
        {
            CurrentPage = 0;
            HasMorePages = true;
            BeforeBeginPrint();

            using (Graphics graphics = Graphics.FromHdc(hdc))
            {
                SizeF pageSizeInch = PixelToInch(graphics, pageSize);
                _cprViewReport.PrepareDocument(graphics, pageSizeInch, 0, 0, 0, 0);
                TotalPages = _cprViewReport.NumPages;
            }

            // Runs after layout because it reads the report's layout size and margins.
            UpdatePageSize(hdc);
        }

        public override void Print(System.IntPtr hdc, int left, int top)
        {
            base.Print(hdc, left, top);
            // The report is disposed only after the last page has been printed.
            if (!HasMorePages)
            {
                _cprViewReport.Dispose();
            }
        }
    }
}
