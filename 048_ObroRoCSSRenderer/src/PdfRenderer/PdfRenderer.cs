namespace ObroRo.CSS.Renderer.PdfRenderer
{
    using PdfSharp;
    using PdfSharp.Drawing;
    using PdfSharp.Pdf;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The PDF renderer class.
    /// </summary>
    public class PdfRenderer : IPdfRenderer
    {
        /// <summary>
        /// The PDF document.
        /// </summary>
        private readonly PdfDocument _document;

        /// <summary>
        /// The PDF graphics.
        /// </summary>
        private readonly PdfGraphics _pdfGraphics;

        /// <summary>
        /// Indicator whether the class was already disposed.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// The height reference to the portraid page mode.
        /// </summary>
        private readonly int _portraitPagePrintableHeight;

        /// <summary>
        /// The table of content list.
        /// </summary>
        private readonly List<DeviceReportInfo> _tableOfContentList = new List<DeviceReportInfo>();

        /// <summary>
        /// Initializes a new instance of the PdfRenderer class.
        /// </summary>
        /// <param name="pageSize">The page size.</param>
        public PdfRenderer(PdfPageSize pageSize)
        {
            _document = new PdfDocument();
            _pdfGraphics = new PdfGraphics(_document, pageSize);
            _disposed = false;
            // Reads the first page, so a page must exist once the PdfGraphics constructor has run
            // with the document. This line cannot move above that construction. The height is in
            // points and truncated (841.89 becomes 841). It is fixed here even if later pages
            // change size or orientation.
            _portraitPagePrintableHeight = (int)_document.Pages[0].Height.Point; 
            PageSize = pageSize; 
        }

        /// <summary>
        /// Gets the portrait page printable height. Page size depends on page size chosen.
        /// </summary>
        /// <value>
        /// The portrait page printable height.
        /// </value>
        public int PortraitPagePrintableHeight
        {
            get
            {
                return _portraitPagePrintableHeight;
            }
        }

        /// <summary>
        /// Dispose the PdfRenderer instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the PdfRenderer instance.
        /// </summary>
        /// <param name="disposing">Indicator whether to dispose managed resources.</param>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The document and the graphics are both owned here and released together. The
                    // _disposed flag turns later calls into no-ops.
                    _document.Dispose();
                    _pdfGraphics.Dispose();
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Adds the report.
        /// </summary>
        /// <param name="report">The report.</param>
        public void AddReport(string report)
        {
            // Each new entry starts at page 1 until SetReportPageNumber or
            // SetReportSectionPageNumber overwrites it.
            _tableOfContentList.Add(new DeviceReportInfo(report, 1, TableOfContentsReportType.OrdinaryReport));
        }

        /// <summary>
        /// Adds the report section.
        /// </summary>
        /// <param name="reportSection">The report section.</param>
        public void AddReportSection(string reportSection)
        {
            _tableOfContentList.Add(new DeviceReportInfo(reportSection, 1, TableOfContentsReportType.ReportSection));
        }

        /// <summary>
        /// Deletes the last page.
        /// </summary>
        public void DeleteLastPage()
        {
            // Needs at least one page, because on an empty document the index is -1. Table of
            // contents entries are left unchanged.
            _document.Pages.RemoveAt(_document.Pages.Count - 1);
        }

        /// <summary>
        /// Gets the graphics.
        /// </summary>
        /// <value>
        /// The graphics.
        /// </value>
        public IGraphics Graphics
        {
            get
            {
                return _pdfGraphics;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this object has table of contents.
        /// </summary>
        public bool HasTableOfContents
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Sets the report page number.
        /// </summary>
        /// <param name="reportPageNumber">The report page number.</param>
        public void SetReportPageNumber(int reportPageNumber)
        {
            // Reports and sections share one path, and both update only the most recently added
            // entry.
            SetReportSectionPageNumber(reportPageNumber);
        }

        /// <summary>
        /// Sets the report section page number.
        /// </summary>
        /// <param name="reportSectionPageNumber">The report section page number.</param>
        public void SetReportSectionPageNumber(int reportSectionPageNumber)
        {
            // Replaces the last entry with one that carries the new page number and keeps its name
            // and type. Must follow AddReport or AddReportSection, because on an empty list the
            // List<T> indexer throws ArgumentOutOfRangeException.
            var elem = new DeviceReportInfo(_tableOfContentList[_tableOfContentList.Count - 1].ReportName,
                reportSectionPageNumber, _tableOfContentList[_tableOfContentList.Count - 1].ReportType);
            _tableOfContentList[_tableOfContentList.Count - 1] = elem;
        }

        /// <summary>
        /// Change current page orientation to landscape or portrait.
        /// </summary>
        /// <param name="bLandscape">If set to true, change page orientation to landscape.</param>
        public void ChangeCurrentPageOrientation(bool bLandscape)
        {
            // Affects only the most recently added page. Earlier pages keep their orientation.
            _document.Pages[_document.Pages.Count - 1].Orientation = bLandscape ? PageOrientation.Landscape : PageOrientation.Portrait;
        }

        /// <summary>
        /// Creates the table of content.
        /// </summary>
        public void CreateTableOfContent()
        {
            // Needs at least one entry, since PageCountForCaseSummary calls First(). The table of
            // contents renderer is disposed right after, while the document and graphics stay
            // owned by this class.
            using (var tableOfContent = new PdfTableOfContentsRenderer(_document, _pdfGraphics, _tableOfContentList,
                                            PageCountForCaseSummary, PortraitPagePrintableHeight, PageSize))
            {
                tableOfContent.CreateTableOfContent();
            }
        }

        /// <summary>
        /// Creates a new page.
        /// </summary>
        /// <param name="bLandscape">If set to true, change page orientation to landscape.</param>
        public void NewPage(bool bLandscape)
        {
            PdfPage page = _document.AddPage();
            // Every new page gets the renderer's PageSize, whatever size earlier pages had.
            page.Size = PageSize.ToPdfSharpPageSize();
            page.Orientation = bLandscape ? PageOrientation.Landscape : PageOrientation.Portrait;
            // Switching the graphics object comes last, so all later drawing through Graphics
            // lands on this page.
            _pdfGraphics.Graphics = XGraphics.FromPdfPage(page);
        }

        /// <summary>
        /// The page count.
        /// </summary>
        public int PageCount
        {
            get
            {
                return _document.Pages.Count;
            }
        }

        /// <summary>
        /// The page number of the first entry of the table of contents.
        /// </summary>
        public int PageCountForCaseSummary
        {
            get
            {
                // First() throws InvalidOperationException when no report or section has been
                // added yet.
                DeviceReportInfo report = _tableOfContentList.First();
                return report.PageNumber;
            }
        }

        /// <summary>
        /// The page count. (def. page count)
        /// </summary>
        public int PageCountForTableOfContents { get; set; }

        /// <summary>
        /// The page height in millimeters.
        /// </summary>
        /// <value>
        /// Height of the page in millimeters.
        /// </value>
        public float PageHeightMm
        {
            get
            {
                // Reads the last page, so the value reflects that page's size and orientation. On
                // an empty document the index is -1.
                return (float)_document.Pages[_document.Pages.Count - 1].Height.Millimeter;
            }
        }

        /// <summary>
        /// The size of the page.
        /// </summary>
        public PdfPageSize PageSize { get; private set; }

        /// <summary>
        /// The page width in millimeters.
        /// </summary>
        /// <value>
        /// Width of the page in millimeters.
        /// </value>
        public float PageWidthMm
        {
            get
            {
                return (float)_document.Pages[_document.Pages.Count - 1].Width.Millimeter;
            }
        }

        /// <summary>
        /// Save the document with a given path.
        /// </summary>
        /// <param name="path">The file path.</param>
        public void Save(string path)
        {
            _document.Save(path);
        }
    }
}
