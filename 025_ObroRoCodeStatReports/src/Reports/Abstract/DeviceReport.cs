/*
 * Drives a System.Drawing print job for device reports and defines a small tree of drawable
 * objects for their header and footer. PrepareDocument(PrintMode, PrinterSettings) hooks the print
 * events. Each BeginPrint measures the page, builds the header and footer, and hands the remaining
 * details rectangle to the subclass's BeginPrint. Every PrintPage draws details, header and
 * footer, then compares the running page index with NumPages, which subclasses set; EndPrint
 * resets the index. Layout values are multiplied by the graphics DPI to get device coordinates.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using ObroRo.CodeStat.Reports.Footer;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CodeStat.Reports.Enumerations;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.Reports.Reports.Abstract
{
    public abstract class DeviceReport : Report
    {
        /// <summary>
        /// These are in the same units as the printable area. The footer band starts this far above
        /// the printable bottom, and the header always gets the fixed default height.
        /// </summary>
        private const float FooterHeight = 0.275f;
        private const float DefaultHeaderHeight = 1.5f;

        protected RenderObject HeaderContent;
        protected RenderObject FooterContent;
        /// <summary>
        /// Holds the one-based number of the page being printed once PrintPage has incremented it,
        /// and zero between runs.
        /// </summary>
        protected int CurrPageIndex;
        
        private readonly PrintDocument _printDocument = new PrintDocument();
        private bool _printReportHeader = true;
        private readonly IReportData _reportData;

        protected DeviceReport(IReportData reportData)
        {
            _reportData = reportData;
        }

        protected void SetPrintReportHeader(bool print)
        {
            _printReportHeader = print;
        }

        /// <summary>
        /// Only wires events; the layout is built later, when BeginPrint fires.
        /// </summary>
        protected override void PrepareDocument(PrintMode printMode, PrinterSettings printerSettings)
        {
            _printDocument.PrinterSettings = printerSettings;
            _printDocument.PrintPage += PrintPage;
            _printDocument.BeginPrint += BeginPrint;
            _printDocument.EndPrint += EndPrint;
            _printDocument.QueryPageSettings += QueryPageSettings;
        }

        /// <summary>
        /// Only in preview is the page forced to the report's layout. LayoutSize and LayoutMargins
        /// are scaled by 100 because PaperSize and Margins take hundredths of an inch. In
        /// landscape, width and height swap, and the margins rotate with them. Example: 8.5 by 11
        /// in landscape gives 1100 wide by 850 high.
        /// </summary>
        private void QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
            var doc = (PrintDocument) sender;

            var isPreview = doc.PrintController.IsPreview;

            if (isPreview)
            {
                var landscape = e.PageSettings.Landscape;

                e.PageSettings.PaperSize = new PaperSize
                {
                    Width = (int)(100 * (landscape ? LayoutSize.Height : LayoutSize.Width)),
                    Height = (int)(100 * (landscape ? LayoutSize.Width : LayoutSize.Height))
                };

                e.PageSettings.Margins = new Margins
                {
                    Left = (int)(100 * (landscape ? LayoutMargins.Top : LayoutMargins.Left)),
                    Top = (int)(100 * (!landscape ? LayoutMargins.Top : LayoutMargins.Left)),
                    Right = (int)(100 * (landscape ? LayoutMargins.Bottom : LayoutMargins.Right)),
                    Bottom = (int)(100 * (!landscape ? LayoutMargins.Bottom : LayoutMargins.Right)),
                };
            }
        }

        private void EndPrint(object sender, PrintEventArgs e)
        {
            EndPrint();
        }

        protected virtual void PrepareDocument(PrintDocument printDocument)
        {
            // Measures against the printer's settings, so the layout follows the target device.
            var graphics = printDocument.PrinterSettings.CreateMeasurementGraphics();
            PrepareDocument(graphics);
        }

        public void PrepareDocument(Graphics graphics)
        {
            RectangleF printableArea;
            RectangleF physicalArea;
            Measure(graphics, out printableArea, out physicalArea);

            PrepareDocumentInternal(graphics, printableArea);
        }

        protected void PrepareDocumentInternal(Graphics graphics, RectangleF printableArea)
        {
            var headerArea = new RectangleF(printableArea.Left, printableArea.Top, printableArea.Width, DefaultHeaderHeight);
            var footerArea = new RectangleF(printableArea.Left, printableArea.Bottom - FooterHeight, printableArea.Width, 0);

            string cc;
            HeaderContent = CreateHeaderContent(graphics, headerArea, out cc);

            FooterContent = CreateFooterContent(graphics, footerArea);

            // The header and footer must exist first, since the details rectangle is computed from
            // their locations.
            BeginPrint(graphics, GetDetailsRect(graphics.DpiX, graphics.DpiY, printableArea));
        }

        /// <summary>
        /// Fires at the start of every print or preview run, so the header, footer and subclass
        /// layout are rebuilt each time.
        /// </summary>
        private void BeginPrint(object sender, PrintEventArgs e)
        {
            var doc = (PrintDocument) sender;
            PrepareDocument(doc);
        }

        private RenderObject CreateFooterContent(Graphics graphics, RectangleF footerArea)
        {
            var footer = HeaderFooterFactory.CreateFooter(new ReportFooter(_reportData), footerArea);
            footer.Measure(graphics);
            return footer;
        }

        protected virtual void EndPrint()
        {
            CurrPageIndex = 0;
        }

        protected abstract RenderObject CreateHeaderContent(Graphics graphics, RectangleF headerArea, out string deviceReportTitle);

        protected abstract string GetReportCaption();

        protected abstract void BeginPrint(Graphics gr, RectangleF detailsRect);

        private void PrintReportHeader(Graphics graphics)
        {
            if (_printReportHeader)
            {
                HeaderContent.Draw(graphics);
            }
        }

        protected abstract void PrintReportDetails(Graphics graphics);

        protected virtual void PrintReportFooter(Graphics graphics)
        {
            // Find looks exactly two levels down, so the label must be a grandchild of the footer.
            // If it is missing or not a RenderText, the footer prints without page numbers.
            // Example: on page 2 of 5 the format receives 2 and 5.
            var pageLabel = FooterContent.Find("PageNumbers") as RenderText;

            if (pageLabel != null)
            {
                pageLabel.Content = string.Format(LocalizableStrings.PageXofY, CurrPageIndex, NumPages);
            }
            
            FooterContent.Draw(graphics);
        }

        public void PrintPage(object sender, PrintPageEventArgs ev)
        {
            // Incremented first, so the first page is numbered 1.
            CurrPageIndex++;

            // Details draw first, so the header and footer paint over anything that overlaps them.
            PrintReportDetails(ev.Graphics);
            PrintReportHeader(ev.Graphics);
            PrintReportFooter(ev.Graphics);

            // Example: with NumPages 3, pages 1 and 2 report more pages and page 3 ends the run.
            // With NumPages 0, one page still prints.
            ev.HasMorePages = HasMorePages();
        }

        public int NumPages { get; protected set; }

        private bool HasMorePages()
        {
            return CurrPageIndex < NumPages;
        }

        /// <summary>
        /// Spans from the header's bottom to the footer's top, as wide as the header, in device
        /// units. Example: header at Y 0.5 with height 1.5, footer at Y 10.225, 100 DPI: the top is
        /// 200 and the height is 822.5.
        /// </summary>
        private RectangleF GetDetailsRect(float dpiX, float dpiY)
        {
            var hp = HeaderContent.Location;

            return new RectangleF(
                hp.X * dpiX,
                (HeaderContent.Location.Y + HeaderContent.Size.Height) * dpiY,
                HeaderContent.Size.Width * dpiX,
                (FooterContent.Location.Y - (HeaderContent.Location.Y + HeaderContent.Size.Height)) * dpiY);
        }

        private RectangleF GetDetailsRect(float dpiX, float dpiY, RectangleF printArea)
        {
            // Without a printed header, the details start at the printable area's top and use its
            // full width.
            if (_printReportHeader)
            {
                return GetDetailsRect(dpiX, dpiY);
            }
            
            var hp = printArea.Location;

            return new RectangleF(
                hp.X * dpiX,
                printArea.Location.Y * dpiY,
                printArea.Width * dpiX,
                (FooterContent.Location.Y - printArea.Location.Y) * dpiY);
        }

        /// <summary>
        /// Passes the feature-specific settings and the active print color scheme from the
        /// configuration service to the viewer.
        /// </summary>
        protected void SetConfiguration(IConfigurableViewer configurableViewer)
        {
            configurableViewer.SetConfiguration(ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings);
            configurableViewer.SetColorScheme(ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.PrintColorSchemasConfig.ActiveScheme);
        }


        protected override PrintDocument Preview()
        {
            SetDocumentName();
            return _printDocument;
        }

        /// <summary>
        /// Preview mode only names the document here; the returned document is not used.
        /// </summary>
        protected override void Print(PrintMode printMode)
        {
            switch (printMode)
            {
                case PrintMode.Print:
                    if (_printDocument == null)
                    {
                        throw new System.InvalidOperationException("_printDocument");
                    }

                    SetDocumentName();
                    _printDocument.Print();
                    break;
                case PrintMode.Preview:
                    Preview();
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("printMode");
            }
        }

        private void SetDocumentName()
        {
            _printDocument.DocumentName = GetReportCaption();
        }
    }

    public abstract class RenderObject
    {
        /// <summary>
        /// Shared by all instances, so each new object gets a distinct default name such as
        /// RenderObject0, then RenderObject1.
        /// </summary>
        private static int _idx;

        protected RenderObject(PointF location, float width) : this(location, new SizeF(width, 0)) {}

        protected RenderObject(PointF location, SizeF size)
        {
            Location = location;
            Size = size;
            Hidden = false;
            Name = string.Format("RenderObject{0}", _idx++);
            Childs = new List<RenderObject>();
        }

        public PointF Location { get; set; }
        public SizeF Size { get; set; }
        public bool Hidden { get; set; }
        public string Name { get; set; } 
        public IList<RenderObject> Childs { get; private set; }

        public abstract void Draw(Graphics graphics);

        public virtual void Measure(Graphics graphics)
        {
            var hidden = Hidden;
        }

        /// <summary>
        /// Checks the children of each direct child in order and returns the first name match.
        /// Direct children and deeper levels are not searched, and null is returned when nothing
        /// matches.
        /// </summary>
        public RenderObject Find(string renderObjectName)
        {
            RenderObject needed = null;
            foreach (var child in Childs)
            {
                needed = child.Childs.FirstOrDefault(it => it.Name == renderObjectName);
                if (needed != null)
                {
                    break;
                }
            }

            return needed;
        }
    }
}
