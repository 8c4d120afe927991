/*
 * Prints a case's event log report. The constructor renders the whole report once into page image
 * streams and fixes the page count and orientation. Each Print call draws the next stream onto the
 * device context, scaled by GetDrawSize to fit PageSize without distortion and centered on the
 * page. HasMorePages is cleared after the last stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStat.Reports.Reports.CaseReports;
using ObroRo.ReportsDataModel.ReportData;
using System.Drawing;

namespace ObroRo.SDK.Printing.PrintTasks
{
/// <summary>
    /// A print task to print Case report
    /// </summary>
    internal class CaseReportPrintTask : PrintTask
    {
        private readonly IEnumerable<Stream> _pageStreams;
        private readonly int _width;
        private readonly int _height;
        private readonly Size _reportSize;

        public CaseReportPrintTask(ICaseEntity caseEntity, IntPtr hdc, int width, int height)
        {
            _width = width;
            _height = height;

            var data = new EventLogReportData(caseEntity, null);
            var summary = new EventLogReport(data);

            // The division by 100 treats the report size as hundredths of an inch, so 850 by 1100
            // becomes 8.5 by 11 inches before conversion to pixels for this hdc.
            var sizeInInch = summary.GetReportSize();
            _reportSize = InchToPixels(hdc, new SizeF(sizeInInch.Width / 100, sizeInInch.Height / 100));

            _pageStreams = summary.Paginate();
            // Count walks the page sequence once to fix TotalPages before any page is printed.
            TotalPages = _pageStreams.Count();

            // TrueCPR-only data gets a portrait page and anything else a landscape one: given 1000
            // by 800, the page is 800 by 1000 or 1000 by 800.
            PageSize = data.IsTrueCPROnly ?
                new Size(Math.Min(_width, _height), Math.Max(_width, _height)) :
                new Size(Math.Max(_width, _height), Math.Min(_width, _height));
        }

        /// <summary>
        /// Gets size of the Image that should be drawn.
        /// </summary>
        /// <returns>Size of the Image.</returns>
        private SizeF GetDrawSize()
        {
            // Ratio of the container.
            var containerRatio = (float)PageSize.Width / PageSize.Height;

            // Ratio of the image.
            var imageRatio = (float)_reportSize.Width / _reportSize.Height;

            // Keeps the image ratio and bounds it by whichever page side is tighter: a 1000 by 800
            // page (ratio 1.25) holding an 850 by 1100 report (about 0.77) is height-bound, giving
            // about 618 by 800.
            return containerRatio > imageRatio ? new SizeF(PageSize.Height * imageRatio, PageSize.Height) : new SizeF(PageSize.Width, PageSize.Width / imageRatio);
        }

        public override void Print(IntPtr hdc, int left, int top)
        {
            using (var graphics = Graphics.FromHdc(hdc))
            {
                // The index is read before the increment, so pages are zero-based here.
                var stream = _pageStreams.ElementAt(CurrentPage++);
                // Rewinding lets the stream be decoded from its start.
                stream.Position = 0;
                using (var image = Image.FromStream(stream))
                {
                    var drawSize = GetDrawSize();
                    var savedPageUnit = graphics.PageUnit;
                    graphics.PageUnit = GraphicsUnit.Pixel;

                    // The spare space is split evenly to center the image, then shifted by the
                    // caller's margins.
                    var x = (PageSize.Width - drawSize.Width) / 2;
                    var y = (PageSize.Height - drawSize.Height) / 2;
                    graphics.DrawImage(image, x + left, y + top, drawSize.Width, drawSize.Height);

                    graphics.PageUnit = savedPageUnit;
                }
                // With 3 pages, the third call leaves CurrentPage at 3 and clears HasMorePages.
                HasMorePages = TotalPages - CurrentPage != 0;
            }
        }
    }
}
