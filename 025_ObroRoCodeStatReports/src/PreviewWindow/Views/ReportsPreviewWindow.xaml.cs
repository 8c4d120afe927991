/*
 * Code-behind for a print preview window that hosts a Windows Forms print preview control and
 * drives its zoom and its one- or two-page layout from toolbar buttons. When the printer or
 * printer settings change in the view model, every print document is reset to the application's
 * default printer settings and the preview reloads. The handlers reach the view model through
 * DataContext, so it must be set before the first layout pass or button click. The hosted
 * control's Layout event wires the printer events, re-fits the two-page view after a width change
 * and refreshes the zoom buttons.
 */
using System.Windows;
using System.Windows.Forms;
using ObroRo.CodeStat.Reports.PreviewWindow.ViewModels;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.CodeStat.Reports.PreviewWindow.Views
{
    /// <summary>
    /// Interaction logic for ReportsPreviewWindow.xaml
    /// </summary>
    public partial class ReportsPreviewWindow
    {
        private const int MarginBetweenEdges = 6;
        private const double ZoomFactor = 1.25;
        /// <summary>
        /// Reciprocal of ZoomFactor (1 / 1.25), so one zoom in followed by one zoom out returns to
        /// the previous zoom.
        /// </summary>
        private const double OneDividedByZoomFactor = 0.8;
        /// <summary>
        /// A button turns off only after the zoom has passed its limit, so the zoom can overshoot
        /// by one step. Starting from 1, twelve zoom-ins give about 14.55, and the thirteenth gives
        /// about 18.19 and disables zoom in.
        /// </summary>
        private const double MaximumZoomValue = 15;
        private const double MinimumZoomValue = 0.3;
        /// <summary>
        /// Control width recorded at the last zoom click. It is 0 after a two-page fit.
        /// </summary>
        private int _oldPrintPreviewControlWidth;
        public ReportsPreviewWindow()
        {
            InitializeComponent();
            _printPreviewControlWrapper.Child.Layout += PrintPreviewControlLayout;
        }

        /// <summary>
        /// Null when DataContext is not a ReportsPreviewWindowViewModel, and the handlers use it
        /// without a check.
        /// </summary>
        private ReportsPreviewWindowViewModel ViewModel
        {
            get { return DataContext as ReportsPreviewWindowViewModel; }
        }

        private void PrintPreviewControlLayout(object sender, LayoutEventArgs e)
        {
            // Removing each handler before adding it keeps a single subscription per handler, even
            // though Layout fires many times.
            ViewModel.PrinterSelectionViewModel.PrinterChanged -= OnPrinterSelectionViewModelPrinterChanged;
            ViewModel.PrinterSelectionViewModel.PrinterChanged += OnPrinterSelectionViewModelPrinterChanged;
            ViewModel.PrinterSelectionViewModel.PrinterSettingsChanged -= OnPrinterSelectionViewModelPrinterSettingsChanged;
            ViewModel.PrinterSelectionViewModel.PrinterSettingsChanged += OnPrinterSelectionViewModelPrinterSettingsChanged;

            // In two-page view, re-fit only when the control width changed since it was last
            // recorded. Zooming records the width so its own layout pass does not undo the zoom.
            if (_printPreviewControlWrapper.Child.Columns == 2 && _printPreviewControlWrapper.Child.Width != _oldPrintPreviewControlWidth)
            {
                LayoutTwoPagesForPreview();
            }
            CheckZoomButtonsAvailability();
        }

        private void OnPrinterSelectionViewModelPrinterChanged(object sender, System.EventArgs e)
        {
            ResetLayout();
        }

        private void OnPrinterSelectionViewModelPrinterSettingsChanged(object sender, System.EventArgs e)
        {
            ResetLayout();
        }

        private void PrintButtonClick(object sender, RoutedEventArgs e)
        {
            OnePageOnTheScreen();
            ViewModel.Print();
        }

        private void ZoomInButtonClick(object sender, RoutedEventArgs e)
        {
            _oldPrintPreviewControlWidth = _printPreviewControlWrapper.Child.Width;
            _printPreviewControlWrapper.Child.Zoom *= ZoomFactor;
            CheckZoomButtonsAvailability();
        }

        private void ZoomOutButtonClick(object sender, RoutedEventArgs e)
        {
            _oldPrintPreviewControlWidth = _printPreviewControlWrapper.Child.Width;
            _printPreviewControlWrapper.Child.Zoom *= OneDividedByZoomFactor;
            CheckZoomButtonsAvailability();
        }

        private void OriginalSizeButtonClick(object sender, RoutedEventArgs e)
        {
            OnePageOnTheScreen();
            _printPreviewControlWrapper.Child.Zoom = 1;
        }

        private void PageWidthButtonClick(object sender, RoutedEventArgs e)
        {
            OnePageOnTheScreen();
            _printPreviewControlWrapper.Child.Zoom = GetWidthZoom();
        }

        private void PageHeightButtonClick(object sender, RoutedEventArgs e)
        {
            OnePageOnTheScreen();
            _printPreviewControlWrapper.Child.Zoom = GetHeightZoom();
        }

        private void TwoPagesButtonClick(object sender, RoutedEventArgs e)
        {
            _printPreviewControlWrapper.Child.Columns = 2;
            ViewModel.Columns = _printPreviewControlWrapper.Child.Columns;
            LayoutTwoPagesForPreview();
        }

        /// <summary>
        /// Gives every print document the default application printer settings. The control's
        /// document is then cleared and restored so the preview rebuilds its pages with those
        /// settings, and the wrapper's document is captured before the clear.
        /// </summary>
        private void ResetLayout()
        {
            var printDocument = _printPreviewControlWrapper.PrintDocument;
            foreach (var doc in ViewModel.PrintDocuments)
            {
                doc.Value.PrinterSettings = ApplicationWideServices.Lookup<IPrintingSettingsService>().DefaultApplicationPrinterSettings;
            }
            _printPreviewControlWrapper.Child.Document = null;
            _printPreviewControlWrapper.Child.Document = printDocument;
        }

        private void CheckZoomButtonsAvailability()
        {
            _zoomInButton.IsEnabled = _printPreviewControlWrapper.Child.Zoom < MaximumZoomValue;
            _zoomOutButton.IsEnabled = _printPreviewControlWrapper.Child.Zoom > MinimumZoomValue;
        }

        private void OnePageOnTheScreen()
        {
            _printPreviewControlWrapper.Child.Columns = 1;
            ViewModel.Columns = _printPreviewControlWrapper.Child.Columns;
        }

        private double GetWidthZoom()
        {
            // Available width, less a 6-unit margin on each side, divided by the page width. For
            // example, a control width of 862 and a page width of 850 give (862 - 12) / 850 = 1.0.
            return (double)(_printPreviewControlWrapper.Child.Width - 2 * MarginBetweenEdges) / _printPreviewControlWrapper.Child.Document.DefaultPageSettings.Bounds.Width;
        }

        private double GetHeightZoom()
        {
            return (double)(_printPreviewControlWrapper.Child.Height - 2 * MarginBetweenEdges) / _printPreviewControlWrapper.Child.Document.DefaultPageSettings.Bounds.Height;
        }

        private void LayoutTwoPagesForPreview()
        {
            var widthRate = GetWidthZoom();
            var heightRate = GetHeightZoom();

            // Uses the smaller of half the width fit and the height fit, so two pages sit side by
            // side and fit in height. For example, a widthRate of 1.6 and a heightRate of 0.7 give
            // min(0.8, 0.7) = 0.7.
            _printPreviewControlWrapper.Child.Zoom = widthRate / 2 < heightRate ? widthRate / 2 : heightRate;
            // Resetting to 0 makes the next two-column layout pass re-fit, unless a zoom records
            // the width first.
            _oldPrintPreviewControlWidth = 0;
        }
    }
}
