/*
 * Prints a CPR report through an external CPR viewer object, which is released with
 * Marshal.FinalReleaseComObject. PrepareDocument makes the page landscape for period reports.
 * BeginPrint creates and configures the viewer, computes a centered details rectangle in device
 * pixels, and counts pages by printing everything once. Each page then prints only the graph
 * through PrintReportDetails, while the header is drawn by a callback that asks the viewer for its
 * header output. EndPrint releases the viewer. The public PrepareDocument overload and the offset
 * PrintPage overload let the report be measured and printed at a shifted position.
 */
using System;
using System.Windows;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;
using ObroRo.CodeStat.Reports.Reports.Abstract;
using ObroRo.Interop.LifeNetCPRView;
using ObroRo.Interop.LifenetInterfaceDefs;
using System.Drawing;
using ObroRo.CSS.ToolBox.ServiceLocator;

namespace ObroRo.CodeStat.Reports.Reports.CaseReports
{
    public class CPRViewReport : DeviceReport
    {
        /// <summary>
        /// _cprView is null until BeginPrint creates it. _detailsRect holds device-pixel
        /// coordinates, not inches.
        /// </summary>
        private readonly ICPRViewReportData _viewReportData;
        private ICPRView _cprView;
        private RectangleF _detailsRect;

        public CPRViewReport(ICPRViewReportData viewReportData, Boolean printFooter = true)
            : base(viewReportData)
        {
            _viewReportData = viewReportData;
            PrintFooter = printFooter;
        }

        public Boolean PrintFooter { get; private set; }

        /// <summary>
        /// Returns a configured viewer for the report type. Any type other than ByMinute or
        /// Interval throws ArgumentOutOfRangeException.
        /// </summary>
        private ICPRView GetCPRView(ICPRViewReportConfiguration reportConfiguration)
        {
            ICPRView cprView;
            switch (reportConfiguration.ReportType)
            {
                case CPRReportType.ByMinute:
                    cprView = new CPRViewOneMinuteClass();
                    break;
                case CPRReportType.ByPeriod:
                    cprView = new CPRViewIntervalsClass();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("reportConfiguration");
            }

            // The CPR settings come from the application-wide configuration service. Only the
            // setting for the visibility of section interval table comments is used below.
            ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract.ICprConfigurationSettings cprConfig =
                CSS.ToolBox.ServiceLocator.ApplicationWideServices.Lookup<CSS.ToolBox.ServiceLocator.Abstract.IConfigurationService>().Configuration.FeatureSpecificSettings.
                CPRAnalysisSettings.CprConfiguration;

            // ResumeLayout sits in finally, so it runs both when the configured viewer is returned
            // and when any setup step throws.
            cprView.SuspendLayout();
            try
            {
                cprView.IsPrintingMode = true;
                cprView.Refresh();

                SetConfiguration(cprView as IConfigurableViewer);

                cprView.LoadReport(_viewReportData.ReportEntity);
                cprView.HeaderVisible = false;
                cprView.StatisticsTableCommentsVisible = cprConfig.SectionIntervalTableCommentVisible;
                cprView.PowerOnSuppressed = reportConfiguration.SuppressPatientInfo;
                cprView.DialBoxVisible = reportConfiguration.ShowCPRDials;

                return cprView;
            }
            finally
            {
                cprView.ResumeLayout();
            }
        }

        /// <summary>
        /// The header is returned as a RenderAction that runs only when it is drawn. By then
        /// BeginPrint must have set _cprView. The inch rectangle is converted to device pixels by
        /// multiplying by DPI. For example, a Left of 0.5 in at 600 dpi becomes 300. The device
        /// context is released in finally, because the Graphics object cannot be used while it is
        /// held.
        /// </summary>
        protected override RenderObject CreateHeaderContent(Graphics graphics, RectangleF headerArea, out string deviceReportTitle)
        {
            deviceReportTitle = GetReportCaption();

            Single detailsWidth = headerArea.Width;
            Single detailsHeight = headerArea.Size.Height;

            return new RenderAction((gr, renderRect) =>
            {
                Single dpiX = gr.DpiX;
                Single dpiY = gr.DpiY;
                IntPtr hDc = gr.GetHdc();
                try
                {
                    _cprView.PrintOutHeader(hDc.ToInt32(), (Int32)(renderRect.Left * dpiX), (Int32)(renderRect.Top * dpiY), (Int32)(renderRect.Right * dpiX), (Int32)(renderRect.Bottom * dpiY));
                }
                finally
                {
                    gr.ReleaseHdc(hDc);
                }

            }, headerArea.Location, new SizeF(detailsWidth, detailsHeight));
        }

        /// <summary>
        /// Every report type other than ByPeriod, including ByMinute, gets the per-minute caption.
        /// </summary>
        protected override string GetReportCaption()
        {
            return _viewReportData.ReportConfiguration.ReportType != CPRReportType.ByPeriod ? Resources.LocalizableStrings.CprReportMinuteHeader : Resources.LocalizableStrings.CprReportPeriodHeader;
        }

        protected override void PrepareDocument(System.Drawing.Printing.PrintDocument printDocument)
        {
            // Orientation is set before calling the base method, so the base sees landscape for
            // period reports and portrait for all others.
            printDocument.PrinterSettings.DefaultPageSettings.Landscape = _viewReportData.ReportConfiguration.ReportType == CPRReportType.ByPeriod;
            base.PrepareDocument(printDocument);
        }

        /// <summary>
        /// The width is the report type's width in inches times dpiX, and the left edge centers
        /// that width within detailsRect. The top is moved down 0.2 in, and the height is reduced
        /// by the same 0.2 in. Example at 600 dpi for a minute report: the width is about 7.874016
        /// × 600 ≈ 4724.4. A detailsRect 4800 wide then gets a left offset of about 37.8.
        /// </summary>
        protected override void BeginPrint(Graphics gr, RectangleF detailsRect)
        {
            _cprView = GetCPRView(_viewReportData.ReportConfiguration);

            Single dpiX = gr.DpiX;
            Single dpiY = gr.DpiY;

            Single vInset = 0.2f * dpiY;
            Single hInset = 0.2f * dpiY;
            var size = new SizeF(GetReportWidth(_viewReportData.ReportConfiguration.ReportType) * dpiX, detailsRect.Height - hInset);
            _detailsRect = new RectangleF(new PointF(detailsRect.Left + (detailsRect.Width - size.Width) / 2, detailsRect.Top + vInset), size);
            
            // Paging restarts at the first page. NumPages is the viewer's returned value plus one.
            CurrPageIndex = 0;
            IntPtr hDc = gr.GetHdc();
            try
            {
                // pass in a print mode that will forces the viewer to paginate
                NumPages = PrintReportDetailsToDc(hDc, CPRPrintMode.CPRPrintAll) + 1;
            }
            finally
            {
                gr.ReleaseHdc(hDc);
            }
        }

        /// <summary>
        /// The viewer is released once printing ends, so a later print needs BeginPrint to create a
        /// new one.
        /// </summary>
        protected override void EndPrint()
        {
            base.EndPrint();
            Dispose();
        }

        protected override void PrintReportDetails(Graphics graphics)
        {
            IntPtr hDc = graphics.GetHdc();
            try
            {
                PrintReportDetailsToDc(hDc, CPRPrintMode.CPRPrintGraphOnly);
            }
            finally
            {
                graphics.ReleaseHdc(hDc);
            }
        }

        /// <summary>
        /// The details rectangle is truncated to whole pixels before it is passed on. The viewer's
        /// return value is handed back unchanged; BeginPrint uses it to compute the page count.
        /// </summary>
        public Int32 PrintReportDetailsToDc(IntPtr hDc,CPRPrintMode printMode = CPRPrintMode.CPRPrintAll )
        {
            return _cprView.PrintOut(hDc.ToInt32(), printMode, (Int32)_detailsRect.Left, (Int32)_detailsRect.Top, (Int32)_detailsRect.Right, (Int32)_detailsRect.Bottom);
        }

        public void Dispose()
        {
            if (_cprView != null) System.Runtime.InteropServices.Marshal.FinalReleaseComObject(_cprView);
        }

        /// <summary>
        /// Widths are in inches and are multiplied by dpiX in BeginPrint. Period reports, which
        /// print landscape, get the wider value.
        /// </summary>
        private static Single GetReportWidth(CPRReportType cprReportType)
        {
            if (cprReportType == CPRReportType.ByPeriod) return 10.23622f;
            return 7.874016f;
        }


        /// <summary>
        /// Measures the printable area from the given page size and margins, in inches, and then
        /// prepares the document for that area. The offset PrintPage overload relies on this having
        /// been called first.
        /// </summary>
        public void PrepareDocument(Graphics graphics, SizeF pageSizeIn, Single marginLeftIn, Single marginTopIn, Single marginRightIn, Single marginBottomIn)
        {
            RectangleF printableArea;
            Measure(graphics, pageSizeIn, marginLeftIn, marginTopIn, marginRightIn, marginBottomIn, out printableArea);

            PrepareDocumentInternal(graphics, printableArea);
        }

        private void Measure(Graphics graphics, SizeF pageSize, Single marginLeft, Single marginTop, Single marginRight, Single marginBottom, out RectangleF printableArea)
        {
            IntPtr hDc = IntPtr.Zero;
            try
            {
                hDc = graphics.GetHdc();
                // The helper is given the device context, so the returned margins can differ from
                // the requested ones. The layout and the printable area both use the returned
                // values.
                RectangleF margin = ReportsConfigurationHelper.GetMarginsExtra(hDc, marginLeft, marginTop, marginRight, marginBottom);

                LayoutSize = pageSize;
                LayoutMargins = margin;

                // Example: an 8.5 × 11 page with returned margins of 0.5 on every side gives a
                // printable area at (0.5, 0.5) of size 7.5 × 10.
                printableArea = new RectangleF(margin.Left, margin.Top, pageSize.Width - margin.Right - margin.Left, pageSize.Height - margin.Bottom - margin.Top);
            }
            finally
            {
                graphics.ReleaseHdc(hDc);
            }
        }

        /// <summary>
        /// The header, footer and details rectangle are moved by the gap between the requested
        /// offset and the header's current location, and then the page is printed. Example: a
        /// header at (0.5, 0.5) and an offset of (1, 2) give a shift of (0.5, 1.5). The details
        /// rectangle moves by that shift times DPI because it is in pixels. Everything is restored
        /// in finally, so repeated calls start from the same layout.
        /// </summary>
        public void PrintPage(System.Drawing.Printing.PrintPageEventArgs ev, float offsetX, float offsetY)
        {
            Single offsetXOrig = offsetX - HeaderContent.Location.X;
            Single offsetYOrig = offsetY - HeaderContent.Location.Y;
            _detailsRect.Offset(offsetXOrig * ev.Graphics.DpiX, offsetYOrig * ev.Graphics.DpiY);
            HeaderContent.Location = new PointF(HeaderContent.Location.X + offsetXOrig, HeaderContent.Location.Y + offsetYOrig);

            SizeF headerSize = HeaderContent.Size;
            // The header shrinks by the full requested offset, not by the computed shift, and its
            // original size is put back afterwards.
            HeaderContent.Size = new SizeF(headerSize.Width - offsetX, headerSize.Height - offsetY);

            FooterContent.Location = new PointF(FooterContent.Location.X + offsetXOrig, FooterContent.Location.Y + offsetYOrig);
            try
            {
                PrintPage(null, ev);
            }
            finally
            {
                _detailsRect.Offset(-offsetXOrig * ev.Graphics.DpiX, -offsetYOrig * ev.Graphics.DpiY);
                HeaderContent.Location = new PointF(HeaderContent.Location.X - offsetXOrig, HeaderContent.Location.Y - offsetYOrig);
                FooterContent.Location = new PointF(FooterContent.Location.X - offsetXOrig, FooterContent.Location.Y - offsetYOrig);
                HeaderContent.Size = headerSize;
            }
        }

        /// <summary>
        /// The footer is printed only when PrintFooter is true, which is the constructor's default.
        /// </summary>
        protected override void PrintReportFooter(Graphics graphics)
        {
            if (PrintFooter)
                base.PrintReportFooter(graphics);
        }
    }
}
