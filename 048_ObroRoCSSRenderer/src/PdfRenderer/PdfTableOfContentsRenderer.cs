/*
 * Builds a table of contents inside an existing PdfSharp document, inserting its pages right after
 * the case summary pages and drawing one line per report with a dot leader, a right-aligned page
 * number and an internal link, plus a matching outline tree. The constructor merges repeated
 * section entries and precomputes how many lines fit per page and on which page the reports begin.
 * CreateTableOfContent then drops zero-page entries, bookmarks the first entry, writes the title
 * and walks the remaining entries. That walk shares mutable counters: the current
 * table-of-contents page, the line on it, the lines written so far and the page number of the next
 * report. All drawing goes through the shared PdfGraphics, whose Graphics is repointed at each
 * newly inserted page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ObroRo.CSS.Renderer.ComTypes;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using ObroRo.CSS.Renderer.Resources;

namespace ObroRo.CSS.Renderer.PdfRenderer
{
    /// <summary>
    /// Disposing releases only the brush and fonts created here; the document and graphics passed
    /// in are left to the caller.
    /// </summary>
    internal sealed class PdfTableOfContentsRenderer : IDisposable
    {
        /// <summary>
        /// Passed to every outline Add call, so each bookmark is created expanded.
        /// </summary>
        private const bool BookmarkTreeOpened = true;
        /// <summary>
        /// Extra horizontal offset for ordinary reports under a section; it is also folded into the
        /// hyperlink width so both kinds of link end at the same right edge.
        /// </summary>
        private const int SecondLevelOfIndentation = 28;
        private const string TableOfContentFontName = "MS Shell Dlg";
        private readonly PdfDocument _document;
        /// <summary>
        /// Last top-level section bookmark; ordinary reports written after it are nested beneath
        /// it.
        /// </summary>
        private PdfOutline _reportSectionBookmark;
        private readonly PdfGraphics _pdfGraphics;
        private bool _disposed;

        private readonly List<DeviceReportInfo> _tableOfContentList;
        private readonly Brush _blackBrush;
        private readonly Font _titleFont;
        private readonly Font _contentFont;
        private readonly string _tableOfContentTitle = LocalizableStrings.TableOfContentTitle;

        private readonly int _firstPageNumberOfLines;
        private readonly int _furtherPagesNumberOfLines;
        /// <summary>
        /// One-based document page number of the first table-of-contents page, the page right after
        /// the case summary.
        /// </summary>
        private readonly int _tableOfContentsStartPageNumber;
        /// <summary>
        /// One-based page number where the reports begin, i.e. the start page plus the number of
        /// table-of-contents pages.
        /// </summary>
        private readonly int _firstPageWithReportNumber;
        private int _currentTableOfContentsPageNumber;
        private int _currentReportLineOfCurrentTableOfContentsPage;
        private int _currentReportLineInWholeTableOfContentsSection;
        /// <summary>
        /// Page number shown for the entry about to be written; FillTableOfContent advances it by
        /// each entry's page count.
        /// </summary>
        private int _currentReportPageNumber;
        private PdfPage _currentTableOfContentsPdfPage;
        private readonly PdfPageSize _pageSize;

        public PdfTableOfContentsRenderer(PdfDocument document, PdfGraphics pdfGraphics,
            List<DeviceReportInfo> tableOfContentList, int pageCountForCaseSummary,
            int portraitPagePrintableHeight, PdfPageSize pageSize)
        {
            _document = document;
            _pdfGraphics = pdfGraphics;
            _tableOfContentList = tableOfContentList;
            _blackBrush = new SolidBrush(Color.Black);
            _titleFont = new Font(TableOfContentFontName, 16, FontStyle.Bold, GraphicsUnit.World);
            _contentFont = new Font(TableOfContentFontName, 10, FontStyle.Regular, GraphicsUnit.World);
            _disposed = false;
            // Example: a two-page case summary makes the table of contents start on page 3.
            _tableOfContentsStartPageNumber = pageCountForCaseSummary + 1;
            MergeReportSections();

            var numberOfPagesDetector = new PdfTableOfContentsNumberOfPagesDetector(
                                                                        portraitPagePrintableHeight);
            _firstPageNumberOfLines = numberOfPagesDetector.CountNumberOfLinesOfTableOfContentPage(true);
            _furtherPagesNumberOfLines = numberOfPagesDetector.CountNumberOfLinesOfTableOfContentPage(false);
            // The tableOfContentList parameter is the same list object, so this count already
            // reflects the entries that MergeReportSections removed.
            _firstPageWithReportNumber = numberOfPagesDetector.CalculateNumberOfPagesForTableOfContent(tableOfContentList.Count) + _tableOfContentsStartPageNumber;
            _currentTableOfContentsPageNumber = _tableOfContentsStartPageNumber;
            _currentReportLineOfCurrentTableOfContentsPage = 0;
            _currentReportLineInWholeTableOfContentsSection = 0;
            _currentReportPageNumber = _firstPageWithReportNumber;
            _pageSize = pageSize;
        }

        public void CreateTableOfContent()
        {
            for (int i = 0; i < _tableOfContentList.Count; i++)
            {
                var tocInfo = _tableOfContentList[i];

                // Entries with no pages are dropped; setting i to -1 makes the loop's increment
                // restart the scan from index 0 after each removal.
                if (tocInfo.PageNumber == 0)
                {
                    _tableOfContentList.RemoveAt(i);
                    i = -1; //Retrundo il loop
                }
            }

            // With one entry or none, no page, title or bookmark is produced.
            if (_tableOfContentList.Count > 1)
            {
                // The first entry is not written as a line: it gets a bold top-level bookmark
                // pointing at the document's first page, and is then removed before the walk.
                _currentTableOfContentsPdfPage = AddPageForTableOfContent();

                //creo il bookmark "Sommario"
                _document.Outlines.Add(_tableOfContentList[0].ReportName, _document.Pages[0], BookmarkTreeOpened,
                                       PdfOutlineStyle.Bold, XColors.Black);

                CreateTableOfContentsTitle();

                _tableOfContentList.RemoveAt(0);//Tolgo "Sommario" dalle altre pagine visto che e' gia bookmarkato
                foreach (var currentTableOfContentElement in _tableOfContentList)
                {
                    // Runs before each line so a full page is replaced by a new inserted page
                    // before anything is drawn.
                    CheckCurrentPageForTableOfContent();
                    FillTableOfContent(currentTableOfContentElement);
                }
            }
        }

        /// <summary>
        /// filteredReportSections is a separate list built by ToList, so the grouping query can be
        /// enumerated while entries are removed from _tableOfContentList. Grouping uses
        /// DeviceReportInfo's own equality; for each group with more than one member, the scan from
        /// the end removes only the last list entry carrying that ReportName.
        /// </summary>
        void MergeReportSections()
        {
            //raggruppo tutte le sezioni singole
            var filteredReportSections = (from tableOfContentElement in _tableOfContentList
                                          where tableOfContentElement.ReportType == TableOfContentsReportType.ReportSection
                                          select (tableOfContentElement)).ToList();

            //trovo quelle con lo stesso nome
            IEnumerable<DeviceReportInfo> sectionsWithSameName =
                (from x in filteredReportSections
                 group x by x into g
                 where g.Count() > 1
                 select g.Key);

            //rimuovo tutte tranne la prima
            foreach (var item in sectionsWithSameName)
            {
                for (int i = _tableOfContentList.Count - 1; i >= 0; i--)
                {
                    if (_tableOfContentList[i].ReportName == item.ReportName)
                    {
                        _tableOfContentList.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The first page holds _firstPageNumberOfLines lines and every later page
        /// _furtherPagesNumberOfLines; reaching the limit inserts a new page and resets the line
        /// counter.
        /// </summary>
        private void CheckCurrentPageForTableOfContent()
        {
            if (_currentTableOfContentsPageNumber == _tableOfContentsStartPageNumber)
            {
                if (_currentReportLineOfCurrentTableOfContentsPage >= _firstPageNumberOfLines)
                {
                    _currentTableOfContentsPdfPage = PrepareNewPageForTableOfContent();
                }

            }
            else if (_currentReportLineOfCurrentTableOfContentsPage >= _furtherPagesNumberOfLines)
            {
                _currentTableOfContentsPdfPage = PrepareNewPageForTableOfContent();
            }
        }

        private PdfPage PrepareNewPageForTableOfContent()
        {
            // The page number must be increased before insertion, because AddPageForTableOfContent
            // inserts at that number minus one.
            _currentTableOfContentsPageNumber = _currentTableOfContentsPageNumber + 1;
            PdfPage newPdfPage = AddPageForTableOfContent();
            _currentReportLineOfCurrentTableOfContentsPage = 0;
            return newPdfPage;
        }

        private PdfPage AddPageForTableOfContent()
        {
            // One-based page number to zero-based index: with start page 3 the first
            // table-of-contents page is inserted at index 2, after the two summary pages.
            PdfPage pdfPage = _document.InsertPage(_currentTableOfContentsPageNumber - 1);
            pdfPage.Size = _pageSize.ToPdfSharpPageSize();
            // Later drawing calls on _pdfGraphics now target this page.
            _pdfGraphics.Graphics = XGraphics.FromPdfPage(pdfPage);
            return pdfPage;
        }

        private void CreateTableOfContentsTitle()
        {
            // The title box starts at the margin; its other bounds are the page width less the
            // margin and the margin plus the measured title height, and the title is centered in
            // it.
            Rect destinationRect = new Rect(PdfTableOfContentsSettings.Margin,
                                 PdfTableOfContentsSettings.Margin,
                                 (int)_currentTableOfContentsPdfPage.Width.Point - PdfTableOfContentsSettings.Margin,
                                 PdfTableOfContentsSettings.Margin +
                                 _pdfGraphics.GetTextExtent(_tableOfContentTitle, _titleFont).Height);

            using (var stringFormat = new StringFormat())
            {
                stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
                stringFormat.Alignment = System.Drawing.StringAlignment.Center;
                _pdfGraphics.DrawStringRect(_tableOfContentTitle, _titleFont, _blackBrush, destinationRect,
                                            stringFormat);
            }

            _document.Outlines.Add(_tableOfContentTitle, _currentTableOfContentsPdfPage, BookmarkTreeOpened,
                                  PdfOutlineStyle.Bold, XColors.Black);
        }

        private void FillTableOfContent(DeviceReportInfo currentTableOfContentElement)
        {
            DrawOneLineOfTableOfContents(currentTableOfContentElement);
            AddBookmark(currentTableOfContentElement);

            // The next entry's page number is this one's plus the pages it spans; the counters
            // count lines on this page and lines written overall.
            _currentReportPageNumber = _currentReportPageNumber + currentTableOfContentElement.PageNumber;
            _currentReportLineOfCurrentTableOfContentsPage = _currentReportLineOfCurrentTableOfContentsPage + 1;
            _currentReportLineInWholeTableOfContentsSection = _currentReportLineInWholeTableOfContentsSection + 1;

            //Assume there is at least one Ordinary report after every ReportSection!
            if (_currentReportLineInWholeTableOfContentsSection < _tableOfContentList.Count)
            {
                //Se la line precedente (scritta) e' una sezione ed è unica,
                //decrementa il numero di pagina successivo
                var previousTableOfContent = _tableOfContentList[_currentReportLineInWholeTableOfContentsSection - 1];
                // The entry just written is at index lines-written minus one, since the foreach
                // walks the list in index order. When a section is followed by an ordinary report
                // and the number has moved off the first report page, the section's pages are
                // subtracted again. Example: first report page 5, section spanning 3 pages written
                // as 5, number becomes 8, then back to 5 for the following ordinary report.
                if (previousTableOfContent.ReportType == TableOfContentsReportType.ReportSection)
                {
                    var currentTableOfContent = _tableOfContentList[_currentReportLineInWholeTableOfContentsSection];

                    //currentReportPageNumber != firstPageWithReportNumber, mi serve per scrivere solo se c'e'una sola sezione
                    if (currentTableOfContent.ReportType == TableOfContentsReportType.OrdinaryReport && _currentReportPageNumber != _firstPageWithReportNumber)
                    {
                        _currentReportPageNumber = _currentReportPageNumber -
                                                   _tableOfContentList[_currentReportLineInWholeTableOfContentsSection - 1].
                                                       PageNumber;
                    }
                }
            }
        }

        private void DrawOneLineOfTableOfContents(DeviceReportInfo tableOfContentElement)
        {
            // Ordinary reports are indented SecondLevelOfIndentation beyond sections.
            int reportNameXCoordinate = tableOfContentElement.ReportType == TableOfContentsReportType.OrdinaryReport ?
                                PdfTableOfContentsSettings.Margin + SecondLevelOfIndentation
                              : PdfTableOfContentsSettings.Margin;

            // The title gap is added only on the first table-of-contents page; each earlier line
            // on the page adds one LineSpacing.
            int reportNameYCoordinate = PdfTableOfContentsSettings.Margin +
                   ((_currentTableOfContentsPageNumber == _tableOfContentsStartPageNumber) ?
                       PdfTableOfContentsSettings.SpaceBetweenTitleAndContent : 0)
                     + _currentReportLineOfCurrentTableOfContentsPage * PdfTableOfContentsSettings.LineSpacing;

            SizeF reportNameSize = _pdfGraphics.MeasureString(tableOfContentElement.ReportName, _contentFont);

            _pdfGraphics.DrawString2I(tableOfContentElement.ReportName,
                                     _contentFont, _blackBrush, reportNameXCoordinate, reportNameYCoordinate);

            // The page number is right-aligned in a box running from the name's x to the page
            // width less the margin.
            Rect destinationRect = new Rect(reportNameXCoordinate, reportNameYCoordinate,
                (int)_currentTableOfContentsPdfPage.Width.Point - PdfTableOfContentsSettings.Margin,
                reportNameYCoordinate + (int)reportNameSize.Height);
            using (var stringFormat = new StringFormat())
            {
                stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
                stringFormat.Alignment = System.Drawing.StringAlignment.Far;
                _pdfGraphics.DrawStringRect(_currentReportPageNumber.ToString(), _contentFont, _blackBrush, destinationRect,
                                           stringFormat);
            }

            // The leader starts as two spaces; each pass inserts a dot between them until its
            // width reaches the gap between the name's end and the page number. If the gap is zero
            // or negative, only the two spaces are drawn.
            string dots = "  ";
            var dotsSize = _pdfGraphics.MeasureString(dots, _contentFont);
            float pageNumberWidth = _pdfGraphics.MeasureString(_currentReportPageNumber.ToString(), _contentFont).Width;

            float lineLenghtForDots = destinationRect.Right - pageNumberWidth -
                                      (reportNameXCoordinate + reportNameSize.Width);

            while (dotsSize.Width < lineLenghtForDots)
            {
                dots = dots.Insert(1, ".");
                dotsSize = _pdfGraphics.MeasureString(dots, _contentFont);
            }

            _pdfGraphics.DrawString2F(dots, _contentFont,
                                      _blackBrush, reportNameXCoordinate + reportNameSize.Width,
                                      reportNameYCoordinate);

            AddHyperLinkInsideTheDocument(tableOfContentElement, reportNameXCoordinate, reportNameYCoordinate,
                reportNameSize);
        }

        private void AddHyperLinkInsideTheDocument(DeviceReportInfo tableOfContentElement,
            int reportNameXCoordinate, int reportNameYCoordinate, SizeF reportNameSize)
        {
            //in pdf, the inital point for y coordinate is bottom left, in xrect, the initial point is top left
            double marginMultiplier = tableOfContentElement.ReportType == TableOfContentsReportType.ReportSection ?
                         2
                       : 2 + (double)SecondLevelOfIndentation / PdfTableOfContentsSettings.Margin;
            XRect hyperlinkRectangle = new XRect
                                           {
                                               X = reportNameXCoordinate,
                                               Y = _currentTableOfContentsPdfPage.Height - reportNameYCoordinate -
                                                   reportNameSize.Height,
                                               Width = _currentTableOfContentsPdfPage.Width -
                                                       marginMultiplier * PdfTableOfContentsSettings.Margin,
                                               Height = reportNameSize.Height
                                           };
            // The link target is the same page number printed on the line.
            _currentTableOfContentsPdfPage.AddDocumentLink(new PdfRectangle(hyperlinkRectangle),
                                                          _currentReportPageNumber);
        }

        private void AddBookmark(DeviceReportInfo tableOfContentElement)
        {
            // Pages[] reflects only the table-of-contents pages inserted so far, so the
            // not-yet-inserted ones are subtracted. Example: start 3, two table-of-contents pages,
            // first report 5: while on page 3, report page 5 maps to index 5 - (5 - 3) = 3, which
            // is where the reports begin now.
            int bookmarkTargetPageNumber = _currentReportPageNumber -
                                           (_firstPageWithReportNumber - _currentTableOfContentsPageNumber);

            if (tableOfContentElement.ReportType == TableOfContentsReportType.OrdinaryReport)
            {
                // Ordinary reports are nested under the most recent section bookmark, with trimmed
                // names.
                _reportSectionBookmark.Outlines.Add(tableOfContentElement.ReportName.Trim(), _document.Pages[bookmarkTargetPageNumber],
                    BookmarkTreeOpened, PdfOutlineStyle.Regular, XColors.Black);
            }
            else
            {
                // A section becomes a top-level bookmark and the parent for the ordinary reports
                // that follow it.
                _reportSectionBookmark = _document.Outlines.Add(tableOfContentElement.ReportName.Trim(),
                                                                _document.Pages[bookmarkTargetPageNumber],
                                                                BookmarkTreeOpened, PdfOutlineStyle.Regular,
                                                                XColors.Black);
            }
        }

        #region IDisposable Membes

        public void Dispose()
        {
            // The flag makes repeated Dispose calls do nothing.
            if (!_disposed)
            {
                _blackBrush.Dispose();
                _titleFont.Dispose();
                _contentFont.Dispose();
                _disposed = true;
            }
        }
        #endregion
    }
}
