namespace ObroRo.CSS.Renderer.PdfRenderer
{
    /// <summary>
    /// Works out how many table of contents pages a given number of lines needs. All sizes share
    /// the unit of the page height passed in, and the settings use 72 per inch.
    /// </summary>
    public class PdfTableOfContentsNumberOfPagesDetector
    {
        /// <summary>
        /// The pagePrintableHeight.
        /// </summary>
        private readonly int _pagePrintableHeight;

        /// <summary>
        /// Initializes a new instance of the TableOfContentsNumberOfPagesDetector class.
        /// </summary>
        /// <param name="pagePrintableHeight">The page printable height.</param>
        public PdfTableOfContentsNumberOfPagesDetector(int pagePrintableHeight)
        {
            _pagePrintableHeight = pagePrintableHeight;
        }

        /// <summary>
        /// Counts number of lines of table of content page.
        /// </summary>
        /// <param name="firstPageOfTableOfContent">true if first page of table of content.</param>
        /// <returns>number of lines of table of content page.</returns>
        internal int CountNumberOfLinesOfTableOfContentPage(bool firstPageOfTableOfContent)
        {
            var numberOfLines = 0;
            // Title space is reserved on the first page only, so later pages hold more lines.
            var heightReservedForTitle = firstPageOfTableOfContent ? PdfTableOfContentsSettings.SpaceBetweenTitleAndContent : 0;
            // Counts up until twice the margin, the title space and the lines reach the height, so
            // the result is the first count that is no longer below it. With height 842 the first
            // page gives 34 (144 + 28 + 680 = 852), and later pages give 35 (144 + 700 = 844).
            // Returns 0 once the margins alone reach the height.
            while (PdfTableOfContentsSettings.Margin * 2 +
                   heightReservedForTitle +
                   numberOfLines * PdfTableOfContentsSettings.LineSpacing < _pagePrintableHeight)
            {
                numberOfLines++;
            }
            return numberOfLines;
        }

        /// <summary>
        /// Calculates number of pages for table of content.
        /// </summary>
        /// <param name="numberOfLinesForTableOfContent">The number of lines for table of content.</param>
        /// <returns>number of pages for table of content.</returns>
        public int CalculateNumberOfPagesForTableOfContent(int numberOfLinesForTableOfContent)
        {
            var numberOfLinesOfTableOfContentFirstPage = CountNumberOfLinesOfTableOfContentPage(true);
            var numberOfLinesOfTableOfContentPage = CountNumberOfLinesOfTableOfContentPage(false);

            // The comparison is strictly less. A count equal to the first-page capacity goes on
            // below, where a zero remainder still yields 1.
            if (numberOfLinesForTableOfContent < numberOfLinesOfTableOfContentFirstPage)
            {
                return 1;
            }

            var numberOfLinesForTableOfContentWithoutFirstPage = numberOfLinesForTableOfContent - numberOfLinesOfTableOfContentFirstPage;
            // Pages after the first are rounded up. With 100 lines, 34 on the first page and 35 on
            // the others: 66 remain, 66 / 35 = 1, plus 1 for the remainder 31, plus the first
            // page, gives 3. A per-page count of 0 throws DivideByZeroException here.
            return (numberOfLinesForTableOfContentWithoutFirstPage) / numberOfLinesOfTableOfContentPage +
                   ((numberOfLinesForTableOfContentWithoutFirstPage) % numberOfLinesOfTableOfContentPage == 0 ? 0 : 1) + 1;
        }
    }

    /// <summary>
    /// The PdfTableOfContentsSettings class.
    /// </summary>
    internal static class PdfTableOfContentsSettings
    {
        /// <summary>
        /// Initializes static members of the PdfTableOfContentsSettings class.
        /// </summary>
        static PdfTableOfContentsSettings()
        {
            Margin = 72; // inch * 72
            SpaceBetweenTitleAndContent = 28;
            LineSpacing = 20;
        }

        /// <summary>
        /// Gets the Margin.
        /// </summary>
        public static int Margin { get; private set; }

        /// <summary>
        /// Gets the SpaceBetweenTitleAndContent.
        /// </summary>
        public static int SpaceBetweenTitleAndContent { get; private set; }

        /// <summary>
        /// Gets the LineSpacing.
        /// </summary>
        public static int LineSpacing { get; private set; }
    }
}
