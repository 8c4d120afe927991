/*
 * WPF control that draws every lead of a RegionWaveform into a frozen bitmap and publishes it as
 * WaveformImage for its template to show. Changes to the source, time interval, time shift or
 * render size, and each raising of RefreshWaveformSignal, all lead to Refresh, which captures the
 * current values and queues DrawWaveformToBitmap on a BackgroundRefresher whose result is written
 * back through the Dispatcher. The refresher exists only between Loaded and Unloaded; without it
 * Refresh just clears the image. Unloading disposes it and unhooks the signal, and a later load
 * creates a new one, rehooks the signal and redraws.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.WaveformRenderer;
using ObroRo.Common.Presentation.WaveformRenderer.Scales;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.Renderer;
using ObroRo.CSS.Renderer.DeviceContextRenderer;
using ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser;
using TimeInterval = ObroRo.CodeStatDataModel.TimeInterval;
using Brushes = System.Drawing.Brushes;
using Pen = System.Drawing.Pen;

namespace ObroRo.Common.Presentation.WaveformViewer
{
    /// <summary>
    /// Content placed inside the element in XAML is assigned to WaveformSource.
    /// </summary>
    [ContentProperty("WaveformSource")]
    public class RegionWaveformViewer : Control, IDisposable
    {
        #region Constructor

        static RegionWaveformViewer()
        {
            // Makes the control pick up the theme style keyed by its own type.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(RegionWaveformViewer),
                new FrameworkPropertyMetadata(typeof(RegionWaveformViewer))
            );
        }

        public RegionWaveformViewer()
        {
            Loaded += RegionWaveformViewer_OnLoaded;
            Unloaded += RegionWaveformViewer_OnUnloaded;
        }

        #endregion

        #region Public properties

        private BackgroundRefresher _waveformRefresher;

        /// <summary>
        /// Source, interval and shift share one change callback, so changing any of them redraws.
        /// </summary>
        public static readonly DependencyProperty WaveformSourceProperty =
            DependencyProperty.Register("WaveformSource", typeof(RegionWaveform), typeof(RegionWaveformViewer),
                new PropertyMetadata(default(RegionWaveform), WaveformRelatedProperty_OnChanged));

        public RegionWaveform WaveformSource
        {
            get { return (RegionWaveform)GetValue(WaveformSourceProperty); }
            set { SetValue(WaveformSourceProperty, value); }
        }

        public static readonly DependencyProperty WaveformTimeIntervalProperty =
            DependencyProperty.Register("WaveformTimeInterval", typeof(TimeInterval), typeof(RegionWaveformViewer),
                new PropertyMetadata(default(TimeInterval), WaveformRelatedProperty_OnChanged));

        public TimeInterval WaveformTimeInterval
        {
            get { return (TimeInterval)GetValue(WaveformTimeIntervalProperty); }
            set { SetValue(WaveformTimeIntervalProperty, value); }
        }

        public static readonly DependencyProperty WaveformTimeShiftProperty =
            DependencyProperty.Register("WaveformTimeShift", typeof(TimeSpan), typeof(RegionWaveformViewer),
                new PropertyMetadata(TimeSpan.Zero, WaveformRelatedProperty_OnChanged));

        /// <summary>
        /// Determines how much time back the waveform will be shifted before rendering.
        /// This is useful for rendering several waveform viewers at a time, where each one renders its own lead.
        /// </summary>
        public TimeSpan WaveformTimeShift
        {
            get { return (TimeSpan)GetValue(WaveformTimeShiftProperty); }
            set { SetValue(WaveformTimeShiftProperty, value); }
        }

        /// <summary>
        /// Registered read-only, so bindings can read the image but only this control sets it
        /// through the key.
        /// </summary>
        private static readonly DependencyPropertyKey WaveformImagePropertyKey =
            DependencyProperty.RegisterReadOnly("WaveformImage", typeof(ImageSource), typeof(RegionWaveformViewer),
                new PropertyMetadata(null));
        public static readonly DependencyProperty WaveformImageProperty = WaveformImagePropertyKey.DependencyProperty;

        public ImageSource WaveformImage
        {
            get { return (ImageSource)GetValue(WaveformImageProperty); }
            set { SetValue(WaveformImagePropertyKey, value); }
        }

        public static readonly DependencyProperty RefreshWaveformSignalProperty =
            DependencyProperty.Register("RefreshWaveformSignal", typeof(Signal), typeof(RegionWaveformViewer),
                new PropertyMetadata(null, RefreshWaveformSignalProperty_OnChanged));

        /// <summary>
        /// Used to properly refresh the waveform in case WaveformSource changes but new WaveformSource value is equal to the old one.
        /// </summary>
        public Signal RefreshWaveformSignal
        {
            get { return (Signal)GetValue(RefreshWaveformSignalProperty); }
            set { SetValue(RefreshWaveformSignalProperty, value); }
        }

        #endregion

        #region Private Event Handlers

        private static void WaveformRelatedProperty_OnChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e
        )
        {
            ((RegionWaveformViewer)d).Refresh();
        }

        /// <summary>
        /// Moves the SignalSet subscription from the old signal to the new one; a signal that is
        /// already set is handled at once so a request made before binding is not lost.
        /// </summary>
        private static void RefreshWaveformSignalProperty_OnChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e
        )
        {
            RegionWaveformViewer viewer = (RegionWaveformViewer)d;
            Signal oldSignal = (Signal)e.OldValue;
            Signal newSignal = (Signal)e.NewValue;

            if (oldSignal != null)
            {
                oldSignal.SignalSet -= viewer.Signal_OnSignalSet;
            }
            if (newSignal != null)
            {
                newSignal.SignalSet += viewer.Signal_OnSignalSet;
                if (newSignal.IsSet)
                {
                    viewer.Signal_OnSignalSet(newSignal, System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Resetting after the refresh matters because Signal only raises SignalSet on a
        /// false-to-true change: a signal left set would ignore the next Set.
        /// </summary>
        private void Signal_OnSignalSet(object sender, System.EventArgs e)
        {
            Refresh();
            ((Signal)sender).Reset();
        }

        /// <summary>
        /// The bitmap is sized to RenderSize, so any resize needs a redraw at the new pixel size.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            Refresh();
        }

        private void RegionWaveformViewer_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The null check makes a repeated Loaded a no-op and lets a load after Unloaded
            // rebuild everything.
            if (_waveformRefresher == null)
            {
                _waveformRefresher = new BackgroundRefresher(ThreadPriority.BelowNormal, "WaveformRenderer");
                var signal = RefreshWaveformSignal;
                if (signal != null)
                {
                    // Removing before adding keeps the handler from being attached twice when the
                    // property callback already hooked it.
                    signal.SignalSet -= Signal_OnSignalSet;
                    signal.SignalSet += Signal_OnSignalSet;
                    if (signal.IsSet)
                    {
                        // Only reset here instead of calling the handler, since the Refresh below
                        // already redraws.
                        signal.Reset();
                    }
                }
                Refresh();
            }
        }

        private void RegionWaveformViewer_OnUnloaded(object sender, RoutedEventArgs e)
        {
            Dispose();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Example: with no source, a zero-length interval, or before Loaded, the else branch sets
        /// WaveformImage to null.
        /// </summary>
        private void Refresh()
        {
            // Dependency properties are read here on the control's thread and passed as captured
            // locals, because the queued work must not touch the control itself.
            var waveform = WaveformSource;
            TimeInterval renderingInterval = WaveformTimeInterval;
            if (waveform != null && renderingInterval.Duration > TimeSpan.Zero && _waveformRefresher != null)
            {
                // The drawn window is the bound interval minus WaveformTimeShift, letting several
                // viewers share one interval while each shows its own offset.
                var actualInterval = WaveformTimeInterval - WaveformTimeShift;
                var renderSize = RenderSize;
                // The result callback publishes the image; the error callback rethrows the
                // exception from the worker.
                _waveformRefresher.EnqueueWorkItem(() => DrawWaveformToBitmap(waveform, actualInterval, renderSize),
                    img => WaveformImage = img,
                    ex => { throw ex; }, Dispatcher, true);
            }
            else
            {
                WaveformImage = null;
            }
        }

        private BitmapSource DrawWaveformToBitmap(RegionWaveform waveform, TimeInterval renderingInterval, System.Windows.Size renderSize)
        {
            // Sizes are rounded up, so a width of 100.2 gives a 101-pixel bitmap that covers the
            // whole control.
            int width = (int)Math.Ceiling(renderSize.Width);
            int height = (int)Math.Ceiling(renderSize.Height);
            var renderingRect = new RectangleF(0, 0, width, height);
            // The lead colours come from the active display colour scheme in the application
            // configuration.
            var colorScheme =
                ApplicationWideServices.Lookup<IConfigurationService>()
                    .Configuration.FeatureSpecificSettings.DisplayColorSchemasConfig.ActiveScheme;

            using (var bmp = new Bitmap(width, height))
            {
                using (var bmpGraphics = Graphics.FromImage(bmp))
                using (IGraphics graphics = new DeviceContextGraphics(bmpGraphics))
                {
                    // The white fill clears the bitmap before the leads are drawn over the full
                    // rectangle.
                    graphics.FillRectangleF(Brushes.White, renderingRect);
                    foreach (LeadWaveform strip in waveform.Leads)
                    {
                        // Each lead gets its own auto scale over the same interval, so the leads
                        // overlap in one rectangle, each fitted to its own range.
                        var scale = new WaveformAutoScale(strip, renderingInterval);
                        var renderer = new LeadWaveformRenderer(strip, scale, scale);
                        var color = colorScheme.GetColor(strip.LeadId.ToLeadType());
                        // A GDI+ pen of width 0 always draws one pixel wide.
                        using (var pen = new Pen(color, 0))
                        {
                            renderer.RenderWaveform(graphics, renderingRect, pen);
                        }
                    }
                }
                var img = ImagingHelper.ToBitmapSource(bmp);
                // Freezing makes the BitmapSource usable from threads other than the one that
                // built it, which is needed for handing the result to the UI thread.
                img.Freeze();
                return img;
            }
        }
        #endregion

        #region Implementation of IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only disposes when a refresher exists, so calling Dispose twice or after an Unloaded
        /// that already ran does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _waveformRefresher != null)
            {
                _waveformRefresher.Dispose();
                _waveformRefresher = null;
                // Unhooks this viewer from the current signal; loading again hooks it back.
                var signal = RefreshWaveformSignal;
                if (signal != null)
                {
                    signal.SignalSet -= Signal_OnSignalSet;
                }
            }
        }

        #endregion
    }
}
