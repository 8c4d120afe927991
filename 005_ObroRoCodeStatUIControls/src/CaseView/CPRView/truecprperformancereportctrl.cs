using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ObroRo.CSS.Renderer;
using ObroRo.CSS.Renderer.ComTypes;
using ObroRo.CSS.Renderer.DeviceContextRenderer;
using ObroRo.CSS.ToolBox;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.Helpers;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.TrueCPRPerformanceReport;
using ObroRo.TrueCPRPerformanceReport.Abstract;
using Color = System.Drawing.Color;
using Rect = ObroRo.CSS.Renderer.ComTypes.Rect;
using Timer = System.Timers.Timer;

namespace ObroRo.CodeStat.UI.Controls.CaseView.CPRView
{
    /// <summary>
    /// Represents a control that renders the TrueCPR performance report.
    /// </summary>
    internal class TrueCPRPerformanceReportCtrl : System.Windows.Controls.Control, IDisposable
    {
        #region Private & constants

        // Page width
        private const float ReportWidthInch = 8.5f;

        // Page height, inch
        private const float ReportHeightInch = 8f;
 
        // WPF = 1/96 of inch
        private const float WpfSizeFactor = 96f;

        // Indicates the cpr performance report.
        private ITrueCPRPerformanceReport _trueCPRPerformanceReport;

        // Indicates the background renderer.
        private readonly BackgroundRefresher _backgroundRenderer;
        /// <summary>
        /// Makes Dispose idempotent, so the background renderer is released only once.
        /// </summary>
        private bool _disposed;

        #endregion
        
        #region Dependency properties

        /// <summary>
        /// Defines device episode dependency property.
        /// </summary>
        public static readonly DependencyProperty DeviceEpisodeProperty = DependencyProperty.Register(
            "DeviceEpisode",
            typeof(IDeviceEpisode),
            typeof(TrueCPRPerformanceReportCtrl),
            new FrameworkPropertyMetadata(null, DeviceEpisodePropertyChanged));

        /// <summary>
        /// Defines time adjustment dependency property.
        /// </summary>
        public static readonly DependencyProperty TimeAdjustmentProperty = DependencyProperty.Register(
            "TimeAdjustment",
            typeof(TimeSpan),
            typeof(TrueCPRPerformanceReportCtrl),
            new FrameworkPropertyMetadata(TimeSpan.Zero, TimeAdjustmentPropertyChanged));
        
        /// <summary>
        /// Defines report content dependency property.
        /// </summary>
        public static readonly DependencyProperty ReportContentProperty = DependencyProperty.Register(
            "ReportContent",
            typeof(BitmapSource),
            typeof(TrueCPRPerformanceReportCtrl));

        /// <summary>
        /// Defines report width dependency property.
        /// </summary>
        public static readonly DependencyProperty ReportWidthProperty = DependencyProperty.Register(
            "ReportWidth",
            typeof(double),
            typeof(TrueCPRPerformanceReportCtrl));

        /// <summary>
        /// Defines report height dependency property.
        /// </summary>
        public static readonly DependencyProperty ReportHeightProperty = DependencyProperty.Register(
            "ReportHeight",
            typeof(double),
            typeof(TrueCPRPerformanceReportCtrl));
        
        static TrueCPRPerformanceReportCtrl()
        {
            // Makes the control use the default style keyed by its own type instead of the base
            // Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TrueCPRPerformanceReportCtrl), 
                new FrameworkPropertyMetadata(typeof(TrueCPRPerformanceReportCtrl)));
        }
        #endregion

        #region Public ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="TrueCPRPerformanceReportCtrl"/> class.
        /// </summary>
        public TrueCPRPerformanceReportCtrl()
        {
            // Each control has its own background worker; renders are queued on it, and it is
            // released in Dispose.
            _backgroundRenderer = new BackgroundRefresher(ThreadPriority.Normal, "TrueCPRStatisticRenderer");
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Managed resources are released only when disposing is true.
                if (disposing)
                {
                    _backgroundRenderer.Dispose();
                }

                _disposed = true;
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the time adjustment.
        /// </summary>
        public TimeSpan TimeAdjustment
        {
            get { return (TimeSpan)GetValue(TimeAdjustmentProperty); }
            set { SetValue(TimeAdjustmentProperty, value); }
        }

        /// <summary>
        /// Gets the report content.
        /// </summary>
        public BitmapSource ReportContent
        {
            get { return (BitmapSource)GetValue(ReportContentProperty); }
            private set { SetValue(ReportContentProperty, value); }
        }

        /// <summary>
        /// Gets the width of the report.
        /// </summary>
        public double ReportWidth
        {
            get { return (double)GetValue(ReportWidthProperty); }
            private set { SetValue(ReportWidthProperty, value); }
        }

        /// <summary>
        /// Gets the height of the report.
        /// </summary>
        public double ReportHeight
        {
            get { return (double)GetValue(ReportHeightProperty); }
            private set { SetValue(ReportHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the device episode.
        /// </summary>
        public IDeviceEpisode DeviceEpisode
        {
            get { return (IDeviceEpisode)GetValue(DeviceEpisodeProperty); }
            set { SetValue(DeviceEpisodeProperty, value); }
        }

        #endregion

        private static void TimeAdjustmentPropertyChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs args)
        {
            TrueCPRPerformanceReportCtrl performanceReportCtrl = (TrueCPRPerformanceReportCtrl)dependencyObject;

            // The report takes the offset in fractional days; for example, a 6-hour adjustment is
            // passed as 0.25. It is stored before any reload so the queued render uses it.
            performanceReportCtrl.SetTimeAdjustmentInternal(((TimeSpan)args.NewValue).TotalDays);

            // With no episode there is nothing to draw, so the offset is only stored and takes
            // effect when an episode is attached.
            if (performanceReportCtrl.DeviceEpisode != null)
            {
                performanceReportCtrl.Reload();
            }
        }

        private static void DeviceEpisodePropertyChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs args)
        {
            // A null episode leaves the report and the last rendered image unchanged.
            if (args.NewValue != null)
            {
                TrueCPRPerformanceReportCtrl performanceReportCtrl = (TrueCPRPerformanceReportCtrl)dependencyObject;
                
                // The episode must be attached before Reload so that the queued render draws it.
                performanceReportCtrl.AttachDeviceEpisode((IDeviceEpisode)args.NewValue);

                performanceReportCtrl.Reload();
            }
        }

        private void Reload()
        {
            // The report is read when the work item runs, not when it is queued. Both callbacks
            // are given this control's Dispatcher.
            _backgroundRenderer.EnqueueWorkItem(() => RenderReportToBitmapSource(_trueCPRPerformanceReport), img =>
            {
                // Calculate visual imaged sizes.
                PointF dpi = ScreenHelper.GetScreenDpi();
                // Converts pixels to WPF units so the image shows at physical size: 816 pixels
                // gives 816 at 96 dpi and 652.8 at 120 dpi.
                ReportWidth = img.PixelWidth * WpfSizeFactor / dpi.X;
                ReportHeight = img.PixelHeight * WpfSizeFactor / dpi.Y;

                ReportContent = img;
            }, ex =>
            {
                // Have no clue what happened. Rethrow.
                throw ex;
            }, Dispatcher, true);
        }
        
        private void AttachDeviceEpisode(IDeviceEpisode deviceEpisode)
        {
            EnsureTrueCPRPerformanceReportCreated();

            // Attach device episode for report rendering.
            _trueCPRPerformanceReport.AttachPDO(deviceEpisode);
        }

        private void EnsureTrueCPRPerformanceReportCreated()
        {
            // Created once and reused; the offset and the episode can arrive in either order, so
            // both paths call this.
            _trueCPRPerformanceReport = _trueCPRPerformanceReport ?? new ObroRo.TrueCPRPerformanceReport.TrueCPRPerformanceReport(false);
        }

        private void SetTimeAdjustmentInternal(double timeAdjustment)
        {
            EnsureTrueCPRPerformanceReportCreated();

            _trueCPRPerformanceReport.DateTimeAdjustmentDays = timeAdjustment;
        }

        private static BitmapSource RenderReportToBitmapSource(
            ITrueCPRPerformanceReport trueCPRPerformanceReport)
        {
            // All page measurements are in screen pixels, so the bitmap size follows the screen
            // DPI.
            PointF dpi = ScreenHelper.GetScreenDpi();

            // A page has a paddings for 0.15 inch (exact value) from a left and right sides.
            int dxMargin = (int)(0.15f * dpi.X);

            // A page has a gap for 0.2 inch (exact value) from a header and footer.
            int dyMargin = (int)(0.2f * dpi.Y);

            // Calculates a page width regarding paddings on left and right sides.
            int pageWidth = (int)(ReportWidthInch * dpi.X);
            // Drawable width inside both side margins: at 96 dpi, 816 - 2 * 14 = 788 pixels.
            int width = pageWidth - dxMargin * 2;

            // Calculates a page height regarding hreader and footer for paddings for left and right sides. 
            int pageHeight = (int)(ReportHeightInch * dpi.Y);

            // Create a temporary image used for measuring only.
            using (Bitmap sourceBitmap = new Bitmap(pageWidth, 1))
            {
                // Calculate a height of the image.
                using (Graphics tmpGraphics = Graphics.FromImage(sourceBitmap))
                {
                    // The one-pixel-high bitmap only provides a device context for measuring. The
                    // final height is the fixed 8-inch page plus the waveform section plus one
                    // dyMargin: at 96 dpi, 768 + h + 19.
                    using (IGraphics tmpRenderer =  new DeviceContextGraphics(tmpGraphics))
                    {
                        // Measure CondensedWaveforms report section.
                        float cprTimelineHeight = trueCPRPerformanceReport.MeasureCondensedWaveformsSection(tmpRenderer);

                        // Calculates a page height regarding hreader and footer for paddings for left and right sides. 
                        pageHeight = pageHeight + (int)(cprTimelineHeight + dyMargin);
                        
                        // Render the real image.
                        return RenderPage(renderer =>
                                trueCPRPerformanceReport.Draw(renderer, dyMargin, dxMargin, pageHeight, width),
                            pageWidth, pageHeight);
                    }
                }
            }
        }

        /// <summary>
        /// The GDI bitmap is disposed on return; only the frozen BitmapSource leaves this method.
        /// </summary>
        private static BitmapSource RenderPage(Action<IGraphics> renderAction, int width, int height)
        {
            // Create a non-initialized image.
            using (Bitmap sourceBitmap = new Bitmap(width, height))
            {
                using (Graphics gdiGraphics = Graphics.FromImage(sourceBitmap))
                {
                    using (IGraphics renderer = new DeviceContextGraphics(gdiGraphics))
                    {
                        // Clear the image with white color.
                        renderer.FillRect(System.Drawing.Brushes.White, new Rect(0, 0, width, height));
                        // Drawing happens over the white fill because a new Bitmap starts out
                        // transparent.
                        renderAction(renderer);
                    }
                }

                BitmapSource source = source = ImagingHelper.ToBitmapSource(sourceBitmap);
                // Freezing lets an image built on the background worker be used on the UI thread.
                source.Freeze();
                return source;
            }
        }

        /// <summary>
        /// Copies the content to the clipboard.
        /// </summary>
        public void CopyContentToClipboard()
        {
            BitmapSource reportContent = ReportContent;

            // When nothing has been rendered yet, the clipboard is cleared rather than left
            // holding older content.
            if (reportContent != null)
            {
                System.Windows.Clipboard.SetImage(reportContent);
            }
            else
            {
                // Clear clipboard.
                System.Windows.Clipboard.Clear();
            }
        }

        /// <summary>
        /// Redraws the content.
        /// </summary>
        public void RedrawContent()
        {
            // Renders again with the current report, time offset and screen DPI.
            Reload();
        }
    }
}
