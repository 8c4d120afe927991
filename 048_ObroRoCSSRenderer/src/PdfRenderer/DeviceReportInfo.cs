/*
 * Holds one bookmark entry: a report name, a page number and a table-of-contents report type,
 * which only the constructor sets.
 */
namespace ObroRo.CSS.Renderer.PdfRenderer
{
    // Used to store bookmarks info
    internal struct DeviceReportInfo
    {
        /// <summary>
        /// Chaining to this() zero-initialises the struct first, so the constructor body may assign
        /// through the auto-property setters.
        /// </summary>
        public DeviceReportInfo(string reportName, int pageNumber, TableOfContentsReportType reportType)
            : this()
        {
            ReportName = reportName;
            PageNumber = pageNumber;
            ReportType = reportType;
        }

        public string ReportName { get; private set; }
        public int PageNumber { get; private set; }
        public TableOfContentsReportType ReportType { get; private set; }
    }
}
