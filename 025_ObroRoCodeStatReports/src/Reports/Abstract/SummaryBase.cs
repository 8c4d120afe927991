/*
 * Turns an RDLC report definition plus header and footer data into printed pages. PrepareDocument
 * creates the PrintDocument and builds the report; pagination then renders a fresh LocalReport to
 * EMF, and CreateStream collects one memory stream per page into _pageStreams. During printing,
 * BeginPrint rewinds those streams and sets the orientation, each PrintPage event draws the page
 * at _currentPageIndex scaled and centred, and EndPrint resets the index. Derived classes supply
 * the body definition name and add their own data sources.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Text;
using ObroRo.CodeStat.Reports.Enumerations;
using Microsoft.Reporting.WinForms;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.Reports.Headers.Abstract;
using ObroRo.CodeStat.Reports.Footer.Abstract;

using System.Drawing.Imaging;
using Report = ObroRo.CodeStat.Reports.Reports.Abstract.Report;
using ObroRo.CodeStat.Reports.Reports;


namespace ObroRo.CodeStat.Reports.Reports.Abstract
{
    public abstract class SummaryBase : Report
    {
        #region Constants
        /// <summary>
        /// The design page in hundredths of an inch, 8.5 by 11 inches; GetReportSize swaps the two
        /// for landscape.
        /// </summary>
        private const float DesignedWidth  = 850;
        private const float DesignedHeight = 1100;
        #endregion

        #region Instance data
        /// <summary>
        /// Index of the next page to draw; it advances with each PrintPage event and is set back to
        /// 0 in EndPrint, so a repeated print starts at page one.
        /// </summary>
        private int _currentPageIndex;

        private IList<Stream> _pageStreams;

        private readonly IHeader _reportHeader;
        private readonly IReportFooter _reportFooter;
        private readonly string _reportBodyDef;
        private readonly bool _isLandscape;

        private PrintDocument _printDocument;
        #endregion

        /// <summary>
        /// Called by PrepareReport after the report definition and the Header data source are
        /// loaded and before the Footer data source is added.
        /// </summary>
        protected abstract void PrepareReportDetails(LocalReport report);

        #region Construction
        protected SummaryBase(string reportBodyDef, IHeader reportHeader, IReportFooter reportFooter, bool isLandscape = false)
        {
            #region Params
            _reportHeader = reportHeader;
            _reportBodyDef = reportBodyDef;
            _isLandscape = isLandscape;
            _reportFooter = reportFooter;            
            #endregion
        }
        #endregion

        protected void PreparePrintDocument(LocalReport localReport, PrintDocument document)
        {
            #region Page Breaks

            Paginate();
            document.PrintPage += DocumentPrintPage;
            document.BeginPrint += (sender,e) => BeginPrint((PrintDocument) sender);
            document.EndPrint += (sender,e) => {
                _currentPageIndex = 0;
            };

            #endregion
        }

        private void DocumentPrintPage(object sender, PrintPageEventArgs ev)
        {
            // Decodes the EMF page at _currentPageIndex; the HasMorePages check below stops
            // printing once the index reaches the stream count.
            using (var  pageImage = new Metafile(_pageStreams.ElementAt(_currentPageIndex)))
            {
                var pageSize = GetPageSize(ev.PageBounds);

                var state = ev.Graphics.Save();

                // Subtracting the hard margins moves the origin from the corner of the printable
                // area back to the corner of the page bounds.
                ev.Graphics.TranslateTransform(
                    ev.PageBounds.Left - (int)ev.PageSettings.HardMarginX, 
                    ev.PageBounds.Top - (int)ev.PageSettings.HardMarginY);

                // For A4 bounds of 827 by 1169, a portrait page scales to 827 by about 1070, so
                // horizontalCenter is 0 and verticalCenter is about 49.
                var horizontalCenter = (ev.PageBounds.Width - pageSize.Width) / 2;
                var verticalCenter = (ev.PageBounds.Height - pageSize.Height) / 2;

                ev.Graphics.TranslateTransform(horizontalCenter, verticalCenter);
                var pageBounds = new RectangleF(new PointF(0, 0), pageSize);

                ev.Graphics.FillRectangle(System.Drawing.Brushes.White, pageBounds);
                ev.Graphics.DrawImage(pageImage, pageBounds);
                ev.Graphics.Restore(state);
            }

            _currentPageIndex++;
            ev.HasMorePages = _currentPageIndex < _pageStreams.Count();
        }

        /// <summary>
        /// Keeps the design aspect ratio. For a portrait design the page width is kept and the
        /// height is scaled by height over width, 1100 / 850, about 1.294. For landscape the height
        /// is kept and the width is scaled by the same ratio.
        /// </summary>
        private SizeF GetPageSize(Rectangle pageBounds)
        {
            var reportSize = GetReportSize();
            float pageWidth = pageBounds.Width;
            float pageHeight = pageBounds.Height;

            if (reportSize.Width < reportSize.Height)
            {
                float degree = reportSize.Height / reportSize.Width;
                pageHeight = pageWidth * degree;
            }
            else
            {
                float degree = reportSize.Width / reportSize.Height;
                pageWidth = pageHeight * degree;
            }
            return new SizeF(pageWidth, pageHeight);
        }

        /// <summary>
        /// Matches the LocalReport stream callback. It ignores the name, extension, encoding, MIME
        /// type and seek flag and appends a new MemoryStream for each rendered page, so
        /// _pageStreams must already exist, as Paginate ensures.
        /// </summary>
        protected Stream CreateStream(string name, string fileNameExtension, Encoding encoding,
            string mimeType, bool willSeek)
        {
            Stream stream = new MemoryStream();
            _pageStreams.Add(stream);
            return stream;
        }

        private void BeginPrint(PrintDocument printDocument)
        {
            // After rendering, each stream's position sits at the end of the written data.
            // Rewinding to 0 lets each Metafile read its page from the start, both on the first
            // print and on any repeat.
            ResetPageStreams();
            printDocument.PrinterSettings.DefaultPageSettings.Landscape = _isLandscape;
        }

        private void ResetPageStreams()
        {
            foreach (Stream stream in _pageStreams)
                stream.Position = 0;
        }

        protected override void PrepareDocument(PrintMode printMode, PrinterSettings printerSettings)
        {


            _printDocument = new PrintDocument
            {
                PrinterSettings = printerSettings,
                DocumentName = _reportHeader.ReportCaption,
            };


            // This LocalReport is built and then disposed when the block ends; Paginate, called
            // inside PreparePrintDocument, builds and renders its own separate instance.
            using (var report = new LocalReport())
            {
                #region Prepare Report
                PrepareReport(report);
                #endregion

                #region Prep
                PreparePrintDocument(report, _printDocument);
                #endregion
            }
        }

        private static void PrepareReportHeader(LocalReport report, IHeader reportHeader)
        {
            report.DataSources.Add(new ReportDataSource("Header", new[] {reportHeader}));
        }

        private static void PrepareReportFooter(LocalReport report, IReportFooter reportFooter)
        {
            report.DataSources.Add(new ReportDataSource("Footer", new[] { reportFooter }));
        }

        protected virtual void PrepareReport(LocalReport report)
        {
            var bodyStream = ReportsConfigurationHelper.GetResourceStream(_reportBodyDef);
            report.LoadReportDefinition(bodyStream);

            PrepareReportHeader(report, _reportHeader);
            PrepareReportDetails(report);
            PrepareReportFooter(report, _reportFooter);
        }


        protected void ExportToMetaFile(LocalReport report)
        {
            var reportSize = GetReportSize();

            // Invariant culture keeps the decimal point, so 850 / 100 is written as 8.5in and 1100
            // / 100 as 11in; each margin is 0.2 inch.
            var deviceInfo = string.Format(CultureInfo.InvariantCulture, @"<DeviceInfo>
                    <OutputFormat>EMF</OutputFormat>
                    <PageWidth>{0}in</PageWidth>
                    <PageHeight>{1}in</PageHeight>
                    <MarginTop>{2}in</MarginTop>
                    <MarginLeft>{3}in</MarginLeft>
                    <MarginRight>{4}in</MarginRight>
                    <MarginBottom>{5}in</MarginBottom>
                </DeviceInfo>",
                reportSize.Width / 100, 
                reportSize.Height / 100, 
                0.2,
                0.2,
                0.2,
                0.2);

            Warning[] warnings;
            // Rendering to Image with EMF output calls CreateStream once per page, which is what
            // fills _pageStreams.
            report.Render("Image", deviceInfo, CreateStream, out warnings);
        }

        protected override void Print(PrintMode printMode)
        {
            switch (printMode)
            {
                case PrintMode.Print:
                    // Print mode needs PrepareDocument to have run first; otherwise _printDocument
                    // is still null and an ArgumentException is thrown.
                    if (_printDocument == null)
                        throw new ArgumentException("_printDocument");

                    _printDocument.Print();
                    break;

                case PrintMode.Preview:
                    // Preview mode only fetches the prepared document and discards it; the
                    // internal Preview entry point on the base class is what returns it to a
                    // caller.
                    Preview();
                    break;

                default:
                    throw new ArgumentOutOfRangeException("printMode");
            }
        }

        protected override PrintDocument Preview()
        {
            return _printDocument;
        }

        public SizeF GetReportSize()
        {
            return new SizeF(_isLandscape ? DesignedHeight : DesignedWidth, _isLandscape ? DesignedWidth : DesignedHeight);
        }

        public IEnumerable<Stream> Paginate()
        {
            _pageStreams = new List<Stream>();

            using (var report = new LocalReport())
            {
                PrepareReport(report);
                ExportToMetaFile(report);
            }
            return _pageStreams;
        }

    }
}
