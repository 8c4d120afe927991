/*
 * Prints or previews a snapshot of a WPF element. The constructor renders the element into a
 * temporary in-memory XPS package and keeps the first page's visual in a container.
 * PrepareDocument scales and centres that container to the printer's printable area. Printing and
 * preview then write the container into a new in-memory XPS package under a page ticket that
 * follows the content's shape. During preview the package is registered in PackageStore, so a
 * change of printer settings can clear it, re-run PrepareDocument and rewrite the document in
 * place.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using ObroRo.CodeStat.Reports.Enumerations;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CodeStat.Reports.PreviewWindow;
using ObroRo.CodeStat.Reports.PreviewWindow.Views;
using ObroRo.CodeStat.Reports.Reports.Abstract;
using ObroRo.CodeStat.Reports.Resources;
using Report = ObroRo.CodeStat.Reports.Reports.Abstract.Report;

namespace ObroRo.CodeStat.Reports.Reports.CurrentViewReport
{
    internal class FrameworkElementReport : Report
    {
        /// <summary>
        /// WPF device-independent units are 1/96 inch, so inch values are multiplied by this to get
        /// layout units.
        /// </summary>
        private const float WpfUnitsPerInch = 96.0f;
        /// <summary>
        /// Holds the captured page visual; PrepareDocument sets its transform and every writer call
        /// renders it.
        /// </summary>
        private readonly ContainerVisual _containerVisual = new ContainerVisual();
        private readonly string _packName;
        private readonly Uri _packageUri;
        /// <summary>
        /// Printable area and extra margins are stored in inches, as the multiplications by
        /// WpfUnitsPerInch show; GetPageSize reads both.
        /// </summary>
        private RectangleF _printableArea;
        private RectangleF _extraMargins;

        public FrameworkElementReport(FrameworkElement frameworkElement)
        {
            _containerVisual.Children.Add(GetVisualElement(frameworkElement));
            // A GUID-based pack URI gives each instance its own PackageStore key, so several
            // reports can be registered at the same time without clashing.
            _packName = string.Format(@"pack://{0}.xps", Guid.NewGuid());
            _packageUri = new Uri(_packName, UriKind.RelativeOrAbsolute);
        }

        /// <summary>
        /// Writes the element to a throwaway XPS package, then returns the visual of page 0. Throws
        /// ArgumentException when no document sequence or no pages come back. Only the first page
        /// is kept, so anything the writer paginates beyond it is dropped.
        /// </summary>
        private static Visual GetVisualElement(FrameworkElement frameworkElement)
        {
            var newPackUriString = string.Format(@"pack://{0}.xps", Guid.NewGuid());
            var newUri = new Uri(newPackUriString, UriKind.RelativeOrAbsolute);

            using (var package = CreateXpsPackage())
            {
                // The package has to be registered under its pack URI while the XPS document is
                // built and read, and it is unregistered before the package is disposed.
                PackageStore.AddPackage(newUri, package);

                Visual visual;
                using (var document = CreateXpsDocument(package, newPackUriString,
                    xpsWriter => xpsWriter.Write(frameworkElement)))
                {
                    var documentSequence = document.GetFixedDocumentSequence();
                    if (documentSequence == null)
                        throw new ArgumentException(@"docSeq");

                    if (documentSequence.DocumentPaginator.PageCount == 0)
                        throw new ArgumentException(@"PageCount");

                    visual = documentSequence.DocumentPaginator.GetPage(0).Visual;
                }

                PackageStore.RemovePackage(newUri);

                return visual;
            }
        }

        /// <summary>
        /// Fits the container to the page. Orientation comes from the content shape, and the
        /// margins and printable area come from Measure. Printer offsets are read in device pixels
        /// and converted to inches through the DPI. The scale is the smaller of the width and
        /// height ratios, so the aspect ratio is kept, and the content is centred in the leftover
        /// space. printMode is not used here.
        /// </summary>
        protected override void PrepareDocument(PrintMode printMode, PrinterSettings printerSettings)
        {
            // Setting the position and size of the visual for printing
            var contentBounds = _containerVisual.ContentBounds;
            // Rect is a struct, so the union changes only this local copy and leaves the visual's
            // bounds alone.
            contentBounds.Union(_containerVisual.DescendantBounds);

            var isLandscape = IsLandscape(contentBounds);
            // Orientation is set before Measure so the measured area reflects the chosen
            // orientation.
            printerSettings.DefaultPageSettings.Landscape = isLandscape;

            // Retrieve the printer margins
            var g = printerSettings.CreateMeasurementGraphics();
            Measure(g, out _printableArea, out _extraMargins);

            // Retrieve the printer non-printable area reported by windows rather than the printer UI driver
            var hdc = g.GetHdc();
            float printableStartPageX;
            float printableStartPageY;
            try
            {
                printableStartPageX = ReportsConfigurationHelper.GetDeviceCaps(hdc, ReportsConfigurationHelper.PhysicalOffsetX);
                printableStartPageY = ReportsConfigurationHelper.GetDeviceCaps(hdc, ReportsConfigurationHelper.PhysicalOffsetY);
            }
            finally
            {
                g.ReleaseHdc(hdc);
            }

            // Convert to inches
            printableStartPageX = printableStartPageX / g.DpiX;
            // For example, a 50-pixel offset at 600 DPI is 0.0833 inch, and multiplying by 96
            // gives 8 units.
            printableStartPageY = printableStartPageY / g.DpiY;

            // Scale everything to WPF units
            var visualWidth = _containerVisual.DescendantBounds.Width;
            var visualHeight = _containerVisual.DescendantBounds.Height;
            printableStartPageX = printableStartPageX * WpfUnitsPerInch;
            printableStartPageY = printableStartPageY * WpfUnitsPerInch;
            // The printable size is reduced by the offset on one side only, left for width and top
            // for height.
            var printableWidth = (_printableArea.Width * WpfUnitsPerInch) - printableStartPageX;
            var printableHeight = (_printableArea.Height * WpfUnitsPerInch) - printableStartPageY;

            var percentScaleX = printableWidth/visualWidth;
            var percentScaleY = printableHeight/visualHeight;
            // For example, with a printable area of 768 by 1000 units and a visual of 1000 by 500,
            // the scales are 0.768 and 2.0. The smaller one, 0.768, wins, so the scaled height is
            // 384 and yTrans gets (1000 - 384) / 2 = 308 plus the top margin and offset.
            var percentScale = Math.Min(percentScaleX, percentScaleY);

            // Normalize to the printable area, taking into consideration the printer non-printable area and the margins the user specified
            var xTrans = ((printableWidth - (percentScale*visualWidth))/2) + (_extraMargins.Left*WpfUnitsPerInch) +
                         printableStartPageX;
            var yTrans = ((printableHeight - (percentScale*visualHeight))/2) + (_extraMargins.Top*WpfUnitsPerInch) +
                         printableStartPageY;
            // Uniform scale plus translation; the width and height are never scaled separately.
            _containerVisual.Transform = new MatrixTransform(percentScale, 0.0, 0.0, percentScale, xTrans, yTrans);
        }

        /// <summary>
        /// The stream is held only by the package, so disposing the package is the only cleanup
        /// callers perform.
        /// </summary>
        private static Package CreateXpsPackage()
        {
            var memoryStream = new MemoryStream();
            var package = Package.Open(memoryStream, FileMode.OpenOrCreate);
            return package;
        }

        /// <summary>
        /// Runs the write action before returning, so the returned document already holds the
        /// written content; the caller owns and disposes it.
        /// </summary>
        private static XpsDocument CreateXpsDocument(Package package, string pack,
            Action<XpsDocumentWriter> xpsWriteAction)
        {
            var xpsDocument = new XpsDocument(package, CompressionOption.Fast, pack);
            var xpsWriter = XpsDocument.CreateXpsDocumentWriter(xpsDocument);
            xpsWriteAction.Invoke(xpsWriter);
            return xpsDocument;
        }

        /// <summary>
        /// Only Print and Preview are handled; any other mode throws.
        /// </summary>
        protected override void Print(PrintMode printMode)
        {
            switch (printMode)
            {
                case PrintMode.Print:
                    DoPrintDocument();
                    break;
                case PrintMode.Preview:
                    DoPreviewDocument();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(@"printMode");
            }
        }

        /// <summary>
        /// Shows the XPS preview window itself and returns null, since this report builds no
        /// PrintDocument.
        /// </summary>
        protected override PrintDocument Preview()
        {
            DoPreviewDocument();
            return null;
        }

        private void DoPrintDocument()
        {
            // The dialog is never shown; only its PrintTicket orientation and its PrintDocument
            // call are used.
            var printDialog = new PrintDialog();

            // This package is not added to PackageStore, unlike the one in the preview path,
            // because nothing looks it up while printing.
            using (var package = CreateXpsPackage())
                DoPrintPreviewXpsDocument(package, _packName, documentPaginator =>
                {
                    var contentBounds = _containerVisual.ContentBounds;
                    contentBounds.Union(_containerVisual.DescendantBounds);

                    printDialog.PrintTicket.PageOrientation =
#pragma warning disable HeapAnalyzerImplicitParamsAllocationRule // Avoid implicit params arguments
                        IsLandscape(contentBounds) ? PageOrientation.Landscape : PageOrientation.Portrait;
#pragma warning restore HeapAnalyzerImplicitParamsAllocationRule // Avoid implicit params arguments

                    printDialog.PrintDocument(documentPaginator.DocumentPaginator,
                        LocalizableStrings.StatusPrintCurrentView);
                });
        }

        private void DoPreviewDocument()
        {
            using (var package = CreateXpsPackage())
            {
                // Stays registered while the modal preview is open, so OnPrinterSettingsChanged
                // can find the package by _packageUri.
                PackageStore.AddPackage(_packageUri, package);

                var documentPreview = new DocumentPreviewWindow();
                // Lets the viewer ask for a re-layout when the user picks other printer settings
                // during preview.
                documentPreview._viewer.PrinterSettingsChanged += OnPrinterSettingsChanged;
                // A null Application.Current leaves the preview without an owner window.
                var mainWindow = Application.Current != null ? Application.Current.MainWindow : null;

                DoPrintPreviewXpsDocument(package, _packName, documentPaginatorSource =>
                {
                    documentPreview._viewer.Document = documentPaginatorSource;
                    documentPreview.Owner = mainWindow;
                    documentPreview.WindowState = WindowState.Maximized;
                    // Blocks until the preview closes, and the XPS document stays open the whole
                    // time because this runs inside the writer's using block.
                    documentPreview.ShowDialog();
                });

                PackageStore.RemovePackage(_packageUri);
            }
        }

        /// <summary>
        /// Rebuilds the preview inside the same registered package. It deletes every part, re-fits
        /// the visual to the new settings, writes again and returns the new document through the
        /// event args.
        /// </summary>
        private void OnPrinterSettingsChanged(object sender, PrinterSettingsChangedEventArgs e)
        {
            var package = PackageStore.GetPackage(_packageUri);

            var parts = package.GetParts();
            // The URIs are copied to a list first so the parts are not deleted while the part
            // collection is being enumerated.
            var uriPartList = parts.Select(part => part.Uri).ToList();
            uriPartList.ForEach(package.DeletePart);

            // Must run before the rewrite so the new transform, printable area and margins are in
            // place when GetPageSize and the writer read them.
            PrepareDocument(PrintMode.Preview, e.PrinterSettings);
            DoPrintPreviewXpsDocument(package, _packName,
                printDocumentPreviewer => { e.Document = printDocumentPreviewer; });
        }

        private void DoPrintPreviewXpsDocument(Package package, string pack,
            Action<IDocumentPaginatorSource> printPreviewAction)
        {
            // Starts from the application-wide default printer settings, then overrides the
            // orientation and media size with the values below.
            var printTicket = ReportsConfigurationHelper.CreatePrintTicket(
                ApplicationWideServices.Lookup<IPrintingSettingsService>()
                    .DefaultApplicationPrinterSettings);

            var contentBounds = _containerVisual.ContentBounds;
            contentBounds.Union(_containerVisual.DescendantBounds);

            // The ticket used for writing follows the content shape.
            printTicket.PageOrientation =
#pragma warning disable HeapAnalyzerImplicitParamsAllocationRule // Avoid implicit params arguments
                IsLandscape(contentBounds) ? PageOrientation.Landscape : PageOrientation.Portrait;
#pragma warning restore HeapAnalyzerImplicitParamsAllocationRule // Avoid implicit params arguments
            // Depends on _printableArea and _extraMargins from the last PrepareDocument call.
            printTicket.PageMediaSize = GetPageSize();

            // The action receives the fixed document sequence while the XPS document is open; the
            // document is disposed as soon as the action returns.
            using (var document = CreateXpsDocument(package, pack,
                xpsWriter => xpsWriter.Write(_containerVisual, printTicket)))
                printPreviewAction.Invoke(document.GetFixedDocumentSequence());
        }

        /// <summary>
        /// A square or taller shape counts as portrait; only a strictly wider shape gives
        /// landscape.
        /// </summary>
        private static bool IsLandscape(Rect contentBounds)
        {
            return contentBounds.Width > contentBounds.Height;
        }

        /// <summary>
        /// Adds the margins back to the printable area to get the whole page in WPF units; for
        /// example, 8 + 0.25 + 0.25 = 8.5 inches gives 816 units.
        /// </summary>
        private PageMediaSize GetPageSize()
        {
            var width = _printableArea.Width + _extraMargins.Right + _extraMargins.Left;
            var height = _printableArea.Height + _extraMargins.Top + _extraMargins.Bottom;

            return new PageMediaSize(width*WpfUnitsPerInch, height*WpfUnitsPerInch);
        }
    }
}
