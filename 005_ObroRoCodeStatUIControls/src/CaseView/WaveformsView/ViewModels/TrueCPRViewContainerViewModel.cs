/*
 * Renders chest-compression waveforms and a time scale through a TrueCPRViewer into frozen bitmaps
 * that the view binds to. The constructor derives the timeline bounds from the first power-on and
 * last power-off events, builds the child view models and sets up the viewer. Navigation,
 * scrolling, sweep speed, channel visibility, rate scale, size changes and time adjustment all
 * lead to Refresh. Refresh queues DrawWaveformToBitmap on a background refresher and hands its two
 * bitmaps to a completion callback, passing the current dispatcher along. Drawing clamps the
 * shared start time against _timelineBounds; the timeline, scroll commands and status bar then
 * read that state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.Common.Presentation.Controls.ChannelSelection;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.Helpers;
using ObroRo.Common.Presentation.InputEvents;
using ObroRo.Common.Presentation.InputEvents.Abstract;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.StatusBar;
using ObroRo.Common.Presentation.Timeline;
using ObroRo.CSS.Renderer;
using ObroRo.CSS.Renderer.ComTypes;
using ObroRo.CSS.Renderer.DeviceContextRenderer;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.Interop.LifeNetContViewCtrl;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.TrueCPRViewCtrl;
using ObroRo.TrueCPRViewCtrl.Enumerations;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.CaseView.Common.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseView.NavigationTimeline;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.Common.Presentation.UISettings;
using Rect = ObroRo.CSS.Renderer.ComTypes.Rect;
using RectangleF = ObroRo.CSS.Renderer.ComTypes.RectangleF;
using TimeInterval = ObroRo.CodeStatDataModel.TimeInterval;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
    /// <summary>
    /// Hosts the TrueCPR viewer as a case-view container and exposes it as a timeline provider, an
    /// input-event handler and a status bar source.
    /// </summary>
    public class TrueCPRViewContainerViewModel : ViewerContainerViewModel, ITimelineProvider, IInputEventsHandler, IStatusBarItemsSource, INotifyPropertyChanged
    {
        /// <summary>
        /// InputEvent compares these tags by reference to tell a right-button release from a mouse
        /// move; any other tag is rejected with an exception.
        /// </summary>
        public static readonly RequestedActionTag MouseRightButtonUp = new RequestedActionTag();
        public static readonly RequestedActionTag MouseMove = new RequestedActionTag();
        /// <summary>
        /// WPF sizes are in device-independent units of 1/96 inch, so pixels = units * dpi / 96.
        /// For example, 800 units at 144 dpi give 1200 pixels.
        /// </summary>
        private const float WpfSizeFactor = 96.0F;
        private readonly NavigationTimelineViewModel _navigationTimelineViewModel;
        private readonly TrueCPRChannelSelectionViewModel _trueCprChannelSelectionViewModel;
        private readonly SweepSpeedSelectionViewModel _sweepSpeedSelectionViewModel;
        private DelegateCommand<ScrollCommand> _scrollWaveformCommand;
        private readonly ICaseEventEntity _powerOnEvent;
        private readonly ICaseEventEntity _powerOffEvent;
        /// <summary>
        /// MinValue means no power-on device time is known; the constructor checks it before
        /// building timeline bounds.
        /// </summary>
        private DateTime _visibleWaveformStartTime = DateTime.MinValue;
        private TimeSpan _visibleWaveformDuration = TimeSpan.Zero;
        /// <summary>
        /// Stays at its default when the power-on or power-off event is missing. SetSweepSpeed may
        /// rebuild it later with padding.
        /// </summary>
        private TimeInterval _timelineBounds;
        private TrueCPRViewer _viewer;
        private BitmapSource _waveformImage;
        private BitmapSource _timeScaleImage;
        /// <summary>
        /// Refresh and CopyContentToClipboard both draw through this one refresher, so both render
        /// with the same viewer instance.
        /// </summary>
        private readonly BackgroundRefresher _waveformRefresher = new BackgroundRefresher(ThreadPriority.Normal, "TrueCPRWaveformRenderer");
        /// <summary>
        /// Scroll bar visibility at the last refresh triggered by a height change; ViewerHeight
        /// compares against it.
        /// </summary>
        private Visibility _oldVerticalScrollBarVisibility = Visibility.Collapsed;
        /// <summary>
        /// Per instance, so each view keeps its own width. The zero check in Activate sees only
        /// the width set by this instance's layout.
        /// </summary>
        private double _viewerWidth;
        private double _viewerHeight;
        private readonly EnumLocalizer<CompressionRateScale>[] _rateScaleOptions;
        private EnumLocalizer<CompressionRateScale> _selectedRateScale;
        private readonly DelegateCommand<WaveformMenuItem> _waveformMenuCommand;
        private ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>> _waveformMenuItems;
        private RectangleF _relativeMenuArea;
        /// <summary>
        /// Latches to true in DrawWaveformToBitmap and is never reset. While it is false, drawing
        /// returns an array of two nulls.
        /// </summary>
        private bool _isSweepSpeedSet;
        private readonly TimePositionStatusBarItemViewModel _timePositionStatusBarItem;
        private readonly ReadOnlyObservableCollection<StatusBarItemViewModel> _statusBarItems;

        public TrueCPRViewContainerViewModel(IRootContext rootContext, CaseDataAccessor caseAccessor, IReportEntity reportEntity, UIPropertyBag uiSettings)
            : base(rootContext, caseAccessor, reportEntity, uiSettings)
        {
                // On any failure the partly built instance is disposed and the exception is
                // rethrown.
                try
                {
                    VerticalScrollBarVisibility = Visibility.Collapsed;

                    // Only the first power-on event is used, and the start time is taken only when
                    // it carries a device time.
                    var powerOnEvents = reportEntity.SelectBoundEvents().SelectByType(EventType.eSYSALIOPwrOn);
                    if (powerOnEvents.Count > 0)
                    {
                        _powerOnEvent = powerOnEvents[0];
                        if (_powerOnEvent.DeviceTime.HasValue)
                            _visibleWaveformStartTime = _powerOnEvent.DeviceTime.Value;
                    }

                    var powerOffEvents = reportEntity.SelectBoundEvents().SelectByType(EventType.eSYSALIOPwrOff);
                    if (powerOffEvents.Count > 0)
                    {
                        // The last power-off event marks the end of the bounds.
                        _powerOffEvent = powerOffEvents[powerOffEvents.Count - 1];
                        if (_visibleWaveformStartTime != DateTime.MinValue)
                        {
                            // The nullable subtraction yields null when the power-off event has no
                            // device time, which becomes zero; a negative span is also clamped to
                            // zero. Example: power-on 10:00:00 and power-off 10:30:00 give bounds
                            // of 10:00:00 plus 30 minutes.
                            var timelineBoundsDuration = ((DateTime?)_powerOffEvent.DeviceTime - _visibleWaveformStartTime) ?? TimeSpan.Zero;
                            _timelineBounds = new TimeInterval(_visibleWaveformStartTime, timelineBoundsDuration >= TimeSpan.Zero ? timelineBoundsDuration : TimeSpan.Zero);
                        }
                    }

                    _navigationTimelineViewModel = new NavigationTimelineViewModel(rootContext, this, reportEntity);
                    _navigationTimelineViewModel.TimelineNavigation += TimelineViewModelTimelineNavigation;
                    
                    _trueCprChannelSelectionViewModel = new TrueCPRChannelSelectionViewModel(false);
                    _trueCprChannelSelectionViewModel.ChannelVisibilityChanged += TrueCprChannelVisibilityChanged;
                    // Builds one localized option for every CompressionRateScale value, so
                    // SelectedRateScale can always look up its entry by value.
                    _rateScaleOptions = Enum
                        .GetValues(typeof (CompressionRateScale))
                        .Cast<CompressionRateScale>()
                        .Select(s => new EnumLocalizer<CompressionRateScale>(s, s.ToLocalizedString()))
                        .ToArray();
                    // RateScale50to150cpm is the initial rate scale.
                    _selectedRateScale = RateScaleOptions.FirstOrDefault(scale => scale.Value == CompressionRateScale.RateScale50to150cpm);
                    _waveformMenuCommand = new DelegateCommand<WaveformMenuItem>(MenuItemCommand);

                    // Must run before the sweep speed view model is created, because that model's
                    // getter lambda reads _viewer.SweepSpeed.
                    InitializeViewer();
                    _sweepSpeedSelectionViewModel = new SweepSpeedSelectionViewModel(rootContext, () => _viewer.SweepSpeed, SetSweepSpeed);

                    _timePositionStatusBarItem = new TimePositionStatusBarItemViewModel();
                    // The status bar shows only the time-position item, which
                    // UpdateFormattedElapsedTime refreshes after the viewport moves.
                    _statusBarItems = new ReadOnlyObservableCollection<StatusBarItemViewModel>(new ObservableCollection<StatusBarItemViewModel> { _timePositionStatusBarItem });
                }
                catch
                {
                    // Dispose runs through DebugHelper.LogExceptions before the original exception
                    // is rethrown.
                    DebugHelper.LogExceptions(Dispose);
                    throw;
                }
        }

        #region NavigationTimeline
        public NavigationTimelineViewModel NavigationTimelineViewModel 
        { 
            get { return _navigationTimelineViewModel; }
        }
        #endregion

        #region TrueCPRChannelSelectionViewModel
        public TrueCPRChannelSelectionViewModel TrueCPRChannelSelectionViewModel
        {
            get { return _trueCprChannelSelectionViewModel; }
        }
        #endregion

        #region TimeScaleImage
        public BitmapSource TimeScaleImage
        {
            get { return _timeScaleImage; }
            private set { ChangeRefProperty("TimeScaleImage", ref _timeScaleImage, value); }
        }
        
        /// <summary>
        /// Converts the time-scale bitmap's pixel width back to WPF units using the current screen
        /// DPI.
        /// </summary>
        [DependsOnProperty("TimeScaleImage")]
        public double TimeScaleImageWidth
        {
            get { return GetActualImageSize(_timeScaleImage, true); }
        }

        [DependsOnProperty("TimeScaleImage")]
        public double TimeScaleImageHeight
        {
            [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
            get { return GetActualImageSize(_timeScaleImage, false); }
        }
        #endregion

        #region WaveformImage
        public BitmapSource WaveformImage
        {
            get { return _waveformImage; }
            private set { ChangeRefProperty("WaveformImage", ref _waveformImage, value); }
        }
        
        /// <summary>
        /// Converts the waveform bitmap's pixel width back to WPF units using the current screen
        /// DPI.
        /// </summary>
        [DependsOnProperty("WaveformImage")]
        public double WaveformImageWidth
        {
            get { return GetActualImageSize(_waveformImage, true); }
        }

        [DependsOnProperty("WaveformImage")]
        public double WaveformImageHeight
        {
            [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
            get { return GetActualImageSize(_waveformImage, false); }
        }
        #endregion

        /// <summary>
        /// Every width change redraws and moves the viewport, because the visible duration depends
        /// on the width in pixels.
        /// </summary>
        public double ViewerWidth
        {
            get { return _viewerWidth; }
            set
            {
                if (ChangeValueProperty("ViewerWidth", ref _viewerWidth, value))
                    Refresh(true);
            }
        }

        /// <summary>
        /// A height change alone does not redraw. It redraws only when VerticalScrollBarVisibility
        /// differs from its value at the last such redraw, since that changes WaveformWidth.
        /// </summary>
        public double ViewerHeight
        {
            get { return _viewerHeight; }
            set
            {
                if (ChangeValueProperty("ViewerHeight", ref _viewerHeight, value))
                {
                    if (VerticalScrollBarVisibility == _oldVerticalScrollBarVisibility)
                        return;
                    _oldVerticalScrollBarVisibility = VerticalScrollBarVisibility;
                    Refresh(true);
                }
            }
        }

        /// <summary>
        /// A plain auto-property without change notification; setting it has no effect until the
        /// next refresh reads WaveformWidth.
        /// </summary>
        public Visibility VerticalScrollBarVisibility { get; set;}

        /// <summary>
        /// Subtracts the system scroll bar width while the bar is visible. The time scale in
        /// DrawWaveformToBitmap uses the full ViewerWidth instead.
        /// </summary>
        private double WaveformWidth
        {
            get
            {
                return VerticalScrollBarVisibility == Visibility.Visible ? ViewerWidth - SystemParameters.ScrollWidth : ViewerWidth;
            }
        }

        public IEnumerable<EnumLocalizer<CompressionRateScale>> RateScaleOptions
        {
            get { return _rateScaleOptions; }
        }

        /// <summary>
        /// Compares by Value and stores the matching entry from RateScaleOptions rather than the
        /// passed instance. This lets RefreshScalingStatuses pass a localizer with null text and
        /// still get the localized entry.
        /// </summary>
        public EnumLocalizer<CompressionRateScale> SelectedRateScale
        {
            get { return _selectedRateScale; }
            set
            {
                if (_selectedRateScale.Value == value.Value) return;
                _selectedRateScale = RateScaleOptions.FirstOrDefault(scale => scale.Value == value.Value);
                NotifyPropertyChanged("SelectedRateScale");
                Refresh();
            }
        }

        public ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>> WaveformMenuItems
        {
            set { ChangeRefProperty("WaveformMenuItems", ref _waveformMenuItems, value); }
            get { return _waveformMenuItems; }
        }

        public ICommand WaveformMenuCommand
        {
            get { return _waveformMenuCommand; }
        }

        public RectangleF RelativeMenuArea
        {
            set { ChangeValueProperty("RelativeMenuArea", ref _relativeMenuArea, value); }
            get { return _relativeMenuArea; }
        }

        public SweepSpeedSelectionViewModel SweepSpeedSelectionViewModel
        {
            get { return _sweepSpeedSelectionViewModel; }
        }

        public object TrueCPRViewer
        {
            get { return _viewer; }
        }

        /// <summary>
        /// The null guard makes repeated calls do nothing. The viewer is attached to
        /// DeviceEpisode.Value and starts at 50 mm/s.
        /// </summary>
        private void InitializeViewer()
        {
            if (_viewer != null)
                return;

            _viewer = new TrueCPRViewer();
            // PauseIndication is hidden once here. Unlike the other channels, it is not reapplied on
            // each render.
            _viewer.SetChannelVisibility(TrueCPRChannel.PauseIndication, false);
            _viewer.AttachPDO(DeviceEpisode.Value);
            _viewer.SweepSpeed = SweepSpeed.SWEEP_50mmPerSec;
        }

        /// <summary>
        /// Takes the navigation position as the new start time unchecked; DrawWaveformToBitmap
        /// clamps it into the bounds.
        /// </summary>
        private void TimelineViewModelTimelineNavigation(object sender, TimelineNavigationEventArgs e)
        {
            _visibleWaveformStartTime = e.NavigationPositionDeviceTime;
            Refresh(true);
        }

        private void TrueCprChannelVisibilityChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// The work item returns two bitmaps: waveform first, time scale second. A null waveform
        /// means the sweep speed has not settled yet, so no images are shown and the sweep speed
        /// model is asked to Zoom(false) instead.
        /// </summary>
        private void Refresh(bool changeViewportBounds = false)
        {
            _waveformRefresher.EnqueueWorkItem(DrawWaveformToBitmap, 
                imgs =>
                {
                    if (imgs[0] == null)
                    {
                        _sweepSpeedSelectionViewModel.Zoom(false);
                        return;
                    }

                    try
                    {
                        // The converted images are frozen before assignment, which lets WPF use
                        // them outside the thread that created them. The GDI bitmaps are disposed
                        // in the finally block whether or not conversion succeeds.
                        WaveformImage = imgs[0].ToBitmapSource();
                        WaveformImage.Freeze();

                        TimeScaleImage = imgs[1].ToBitmapSource();
                        TimeScaleImage.Freeze();
                    }
                    finally
                    {
                        imgs[0].Dispose();
                        imgs[1].Dispose();
                    }

                    // Only refreshes that may move the viewport raise ViewportBoundsChanged and
                    // update the status bar text.
                    if (changeViewportBounds)
                    {
                        OnViewportBoundsChanged(EventArgs.Empty);
                        UpdateFormattedElapsedTime();
                    }
                },
                ex => { throw new ResuscitationSuiteException(NonLocalizableCaseViewStrings.UnableDrawWaveforms, ex); },
                Dispatcher.CurrentDispatcher, true);
        }

        /// <summary>
        /// Runs on the refresher's thread. It pushes the current channel visibility, time
        /// adjustment and rate scale into the viewer on every call, so each render reflects the
        /// view model at that moment.
        /// </summary>
        private Bitmap[] DrawWaveformToBitmap()
        {
            _viewer.SetChannelVisibility(TrueCPRChannel.RecoilIndication, _trueCprChannelSelectionViewModel.RecoilBarVisible);
            _viewer.SetChannelVisibility(TrueCPRChannel.Depth, _trueCprChannelSelectionViewModel.DepthWaveformVisible);
            _viewer.SetChannelVisibility(TrueCPRChannel.Rate, _trueCprChannelSelectionViewModel.RateWaveformVisible);
            _viewer.SetChannelVisibility(TrueCPRChannel.Force, _trueCprChannelSelectionViewModel.ForceWaveformVisible);
            _viewer.SetChannelVisibility(TrueCPRChannel.ChestHeight_Hmethod, _trueCprChannelSelectionViewModel.ChestHeightHMethodWaveformVisible);
            _viewer.SetChannelVisibility(TrueCPRChannel.ChestHeight_Xdimension, _trueCprChannelSelectionViewModel.ChestHeightXDimensionWaveformVisible);
            _viewer.SetChannelVisibility(TrueCPRChannel.ChestHeightPeaks_Hmethod, _trueCprChannelSelectionViewModel.ChestHeightPeakHMethodWaveformVisible);
            _viewer.SetChannelVisibility(TrueCPRChannel.ChestHeightPeaks_Xdimension, _trueCprChannelSelectionViewModel.ChestHeightPeakXDimensionWaveformVisible);
            _viewer.SetChannelVisibility(TrueCPRChannel.ChestHeightPeaksAmpRatio_Hmethod, _trueCprChannelSelectionViewModel.ChestHeightRatioHMethodWaveformVisible);
            _viewer.SetChannelVisibility(TrueCPRChannel.ChestHeightPeaksAmpRatio_Xdimension, _trueCprChannelSelectionViewModel.ChestHeightRatioXDimensionWaveformVisible);
            _viewer.DateTimeAdjustmentDays = TimeAdjustment.TotalDays;
            _viewer.CompressionRateScale = SelectedRateScale.Value;

            int waveformWidth;
            // Polls every 200 ms until layout has given a width. The int cast truncates, so any
            // width below one unit also keeps waiting.
            while ((waveformWidth = (int)WaveformWidth) == 0)
            {
                Thread.Sleep(200);
            }

            var screenDpi = ScreenHelper.GetScreenDpi();
            // Converts units to pixels. For example, 1000 units at 120 dpi become 1250 pixels.
            waveformWidth = (int)(waveformWidth * screenDpi.X / WpfSizeFactor);

            int waveformheight;
            int timeScaleHeight;
            // A one-pixel-high scratch bitmap only supplies a device context, so LayoutForDrawing
            // can report the waveform and time-scale heights for this width.
            using (var bitmap = new Bitmap(waveformWidth, 1))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var defaultGraphics = new DeviceContextGraphics(graphics))
            {
                _viewer.LayoutForDrawing(defaultGraphics, 0, 0, waveformWidth, out waveformheight, out timeScaleHeight);
            }

            // The span that fits across the width at the current sweep speed; scrolling and the
            // viewport both use it.
            _visibleWaveformDuration = _viewer.GetvisibleWaveformDuration();
            // The latch becomes true once the visible span covers the whole timeline or the sweep
            // speed is at or below SweepSpeed3000. Until then, two nulls are returned so Refresh
            // zooms instead of drawing.
            _isSweepSpeedSet = _isSweepSpeedSet || _visibleWaveformDuration >= _timelineBounds.Duration || _viewer.SweepSpeed <= SweepSpeed.SweepSpeed3000;
            if (!_isSweepSpeedSet)
                return new Bitmap[2];

            // The end is clamped first and the start second, so when the window is longer than the
            // bounds the start wins. Example: with bounds 10:00–10:30 and a 5-minute span, a start
            // of 10:28 becomes 10:25. With a 40-minute span, the start becomes 9:50 and is then
            // reset to 10:00.
            if (_visibleWaveformStartTime + _visibleWaveformDuration > _timelineBounds.EndTime)
                _visibleWaveformStartTime = _timelineBounds.EndTime - _visibleWaveformDuration;
            if (_visibleWaveformStartTime < _timelineBounds.StartTime)
                _visibleWaveformStartTime = _timelineBounds.StartTime;

            _viewer.BeginOfInterval = _visibleWaveformStartTime;

            Bitmap waveformBitmap = null;
            try
            {
                // On failure the bitmap is disposed and the exception rethrown; on success the
                // caller owns it and disposes it.
                waveformBitmap = new Bitmap(waveformWidth, waveformheight);
                using (var graphics = Graphics.FromImage(waveformBitmap))
                using (var defaultGraphics = new DeviceContextGraphics(graphics))
                {
                    defaultGraphics.FillRect(Brushes.White, new Rect(0, 0, waveformWidth, waveformheight));
                    _viewer.Draw(defaultGraphics);
                }
            }
            catch
            {
                if (waveformBitmap != null)
                    waveformBitmap.Dispose();
                throw;
            }

            // The time scale is drawn at the full ViewerWidth in pixels, scroll bar area included,
            // so it can be wider than the waveform bitmap.
            waveformWidth = (int)(ViewerWidth * screenDpi.X / WpfSizeFactor);
            Bitmap timeScaleBitmap = null;
            try
            {
                timeScaleBitmap = new Bitmap(waveformWidth, timeScaleHeight);
                using (var graphics = Graphics.FromImage(timeScaleBitmap))
                using (var defaultGraphics = new DeviceContextGraphics(graphics))
                {
                    defaultGraphics.FillRect(Brushes.White, new Rect(0, 0, waveformWidth, timeScaleHeight));
                    _viewer.DrawTimeScale(defaultGraphics);
                }
            }
            catch
            {
                if (timeScaleBitmap != null)
                    timeScaleBitmap.Dispose();
                throw;
            }

            // The order is fixed: index 0 is the waveform and index 1 the time scale, as Refresh
            // and CopyContentToClipboard expect.
            return new [] { waveformBitmap, timeScaleBitmap };
        }

        /// <summary>
        /// The adjustment reaches the viewer through DateTimeAdjustmentDays during the next render;
        /// the viewport does not move.
        /// </summary>
        protected override void OnTimeAdjustmentChanged()
        {
            Refresh();
        }

        public override void OnColorSchemeChanged()
        {
            base.OnColorSchemeChanged();
            _navigationTimelineViewModel.RefreshColorScheme();
        }

        /// <summary>
        /// With withOffset, the start moves one second earlier so the target time is not on the
        /// left edge. It returns true without checking bounds; drawing clamps the start.
        /// </summary>
        public override bool SetCurrentWaveformPosition(DateTime positionDeviceTime, bool resetPausePosition, bool withOffset)
        {
            _visibleWaveformStartTime = positionDeviceTime;
            if (withOffset)
                _visibleWaveformStartTime = _visibleWaveformStartTime.AddSeconds(-1);
            Refresh(true);
            return true;
        }

        /// <summary>
        /// The bounds are rebuilt only when both event times are known and BoxDuration is nonzero,
        /// padding the end by five boxes. Example: power-on 10:00, power-off 10:30 and a
        /// BoxDuration of 0.2 s give a 1-second pad, ending at 10:30:01.
        /// </summary>
        public void SetSweepSpeed(SweepSpeed sweepSpeed)
        {
            _viewer.SweepSpeed = sweepSpeed;
            var powerOnEvent = _powerOnEvent != null && _powerOnEvent.DeviceTime.HasValue ? _powerOnEvent.DeviceTime.Value : DateTime.MinValue;
            var powerOffEvent = _powerOffEvent != null && _powerOffEvent.DeviceTime.HasValue ? _powerOffEvent.DeviceTime.Value : DateTime.MinValue;
            if (_viewer.BoxDuration != 0 && powerOnEvent > DateTime.MinValue && powerOffEvent > DateTime.MinValue)
            {
                var timelineBoundsDuration = (powerOffEvent - powerOnEvent).Add(new TimeSpan((long)(5 * _viewer.BoxDuration * TimeSpan.TicksPerSecond)));
                _timelineBounds = new TimeInterval(powerOnEvent, timelineBoundsDuration);
            }

            Refresh(true);
        }

        /// <summary>
        /// Skips the refresh until layout has set a width, since drawing would otherwise wait for a
        /// nonzero width.
        /// </summary>
        internal override void Activate()
        {
            base.Activate();
            if (_viewerWidth != 0)
                Refresh(true);
        }

        /// <summary>
        /// Returns 0 for a missing image, otherwise pixels * 96 / dpi. Example: 1250 pixels at 120
        /// dpi give 1000 units.
        /// </summary>
        private static double GetActualImageSize(BitmapSource image, bool width)
        {
            if (image == null)
                return 0;
            return (width ? image.PixelWidth : image.PixelHeight) * WpfSizeFactor / ScreenHelper.GetScreenDpi().X;
        }

        /// <summary>
        /// Child view models and the refresher are released only when disposing; the base class is
        /// disposed in every case through finally.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed) return;

            try
            {
                if (disposing)
                {
                    _navigationTimelineViewModel.Dispose();
                    _trueCprChannelSelectionViewModel.Dispose();
                    _waveformRefresher.Dispose();
                    _sweepSpeedSelectionViewModel.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Created on first access; exceptions from scrolling are routed through HandleExceptions.
        /// </summary>
        public ICommand ScrollWaveformCommand
        {
            get
            {
                return _scrollWaveformCommand ??
                    (_scrollWaveformCommand =
                        new DelegateCommand<ScrollCommand>
                            (
                                cmd => HandleExceptions(() => ScrollWaveform(cmd)),
                                CanScrollWaveform
                            )
                    );
            }
        }

        /// <summary>
        /// Disabled while async tasks run. The upward commands need the start to be after the
        /// bounds start; the downward commands need the window end to be before the bounds end.
        /// </summary>
        private bool CanScrollWaveform(ScrollCommand command)
        {
            if (AsyncTaskManager.HasRunningTasks) return false;

            switch (command)
            {
                case ScrollCommand.LineUp:
                case ScrollCommand.PageUp:
                case ScrollCommand.TopOrLeft:
                    return _visibleWaveformStartTime > _timelineBounds.StartTime;

                case ScrollCommand.LineDown:
                case ScrollCommand.PageDown:
                case ScrollCommand.BottomOrRight:
                    return _visibleWaveformStartTime + _visibleWaveformDuration < _timelineBounds.EndTime;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Line steps move 10% of the visible span and page steps a whole span; TopOrLeft and
        /// BottomOrRight move the same as a page. Example: a 5-minute span scrolls 30 seconds per
        /// line. Overshoot is clamped during drawing.
        /// </summary>
        private void ScrollWaveform(ScrollCommand command)
        {
            switch (command)
            {
                case ScrollCommand.LineUp:
                    _visibleWaveformStartTime -= _visibleWaveformDuration.MultiplyBy(0.1);
                    break;
                case ScrollCommand.LineDown:
                    _visibleWaveformStartTime += _visibleWaveformDuration.MultiplyBy(0.1);
                    break;
                case ScrollCommand.PageUp:
                case ScrollCommand.TopOrLeft:
                    _visibleWaveformStartTime -= _visibleWaveformDuration;
                    break;
                case ScrollCommand.PageDown:
                case ScrollCommand.BottomOrRight:
                    _visibleWaveformStartTime += _visibleWaveformDuration;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("command");
            }

            Refresh(true);
        }
        
        /// <summary>
        /// A custom-scaling item opens a blocking popup, yet the viewer still receives the item
        /// right away. After that, Hide reads channel visibility back from the viewer and
        /// ScaleByEnum reads back the rate scale.
        /// </summary>
        private void MenuItemCommand(WaveformMenuItem menuItem)
        {
            if (menuItem.Command == WaveformCommand.ScaleByCustomParameters)
            {
                var popupViewModel = new CustomScalingViewModel(menuItem);
                popupViewModel.Finished += CustomScalingPopupFinished;
                RootContext.EnqueueBlockingPopupViewModel(popupViewModel);
            }
            _viewer.ProcessMenuCommand(menuItem);
            switch (menuItem.Command)
            {
                case WaveformCommand.Hide:
                    RefreshVisibleStatuses();
                    break;
                case WaveformCommand.ScaleByEnum:
                    RefreshScalingStatuses();
                    break;
            }
        }

        /// <summary>
        /// Unsubscribes first, applies the popup's item and redraws only when the popup was not
        /// canceled, and always removes the popup.
        /// </summary>
        private void CustomScalingPopupFinished(object sender, EventArgs e)
        {
            var viewModel = (CustomScalingViewModel)sender;
            viewModel.Finished -= CustomScalingPopupFinished;
            if (!viewModel.Canceled)
            {
                _viewer.ProcessMenuCommand(viewModel.MenuItem);
                Refresh();
            }
            RootContext.RemoveBlockingPopupViewModel(viewModel);
        }

        /// <summary>
        /// Wraps the viewer's current rate scale with null text; the SelectedRateScale setter swaps
        /// in the localized entry and redraws if the value changed.
        /// </summary>
        private void RefreshScalingStatuses()
        {
            SelectedRateScale = new EnumLocalizer<CompressionRateScale>(_viewer.CompressionRateScale, null);
        }

        /// <summary>
        /// Recoil, depth and rate are always read back from the viewer. The force and chest-height
        /// channels are read back only when IsPhysioOnlyViewEnabled is set.
        /// </summary>
        private void RefreshVisibleStatuses()
        {
            _trueCprChannelSelectionViewModel.RecoilBarVisible = _viewer.GetChannelVisibility(TrueCPRChannel.RecoilIndication);
            _trueCprChannelSelectionViewModel.DepthWaveformVisible = _viewer.GetChannelVisibility(TrueCPRChannel.Depth);
            _trueCprChannelSelectionViewModel.RateWaveformVisible = _viewer.GetChannelVisibility(TrueCPRChannel.Rate);
            if (_trueCprChannelSelectionViewModel.IsPhysioOnlyViewEnabled)
            {
                _trueCprChannelSelectionViewModel.ForceWaveformVisible = _viewer.GetChannelVisibility(TrueCPRChannel.Force);
                _trueCprChannelSelectionViewModel.ChestHeightHMethodWaveformVisible = _viewer.GetChannelVisibility(TrueCPRChannel.ChestHeight_Hmethod);
                _trueCprChannelSelectionViewModel.ChestHeightXDimensionWaveformVisible = _viewer.GetChannelVisibility(TrueCPRChannel.ChestHeight_Xdimension);
                _trueCprChannelSelectionViewModel.ChestHeightPeakHMethodWaveformVisible = _viewer.GetChannelVisibility(TrueCPRChannel.ChestHeightPeaks_Hmethod);
                _trueCprChannelSelectionViewModel.ChestHeightPeakXDimensionWaveformVisible = _viewer.GetChannelVisibility(TrueCPRChannel.ChestHeightPeaks_Xdimension);
                _trueCprChannelSelectionViewModel.ChestHeightRatioHMethodWaveformVisible = _viewer.GetChannelVisibility(TrueCPRChannel.ChestHeightPeaksAmpRatio_Hmethod);
                _trueCprChannelSelectionViewModel.ChestHeightRatioXDimensionWaveformVisible = _viewer.GetChannelVisibility(TrueCPRChannel.ChestHeightPeaksAmpRatio_Xdimension);
            }
        }

        /// <summary>
        /// Draws fresh bitmaps rather than reusing the displayed ones. Nothing is copied while the
        /// sweep speed is unsettled. The time scale is placed on top and the waveform below, on a
        /// canvas as wide as the waveform, so a wider time scale is cut off. The source bitmaps are
        /// disposed afterwards.
        /// </summary>
        public void CopyContentToClipboard()
        {
            _waveformRefresher.EnqueueWorkItem(DrawWaveformToBitmap,
                imgs =>
                {
                    if (imgs[0] == null)
                        return;

                    try
                    {
                        using (var bmp = new Bitmap(imgs[0].Width, imgs[1].Height + imgs[0].Height))
                        {
                            using (Graphics gfx = Graphics.FromImage(bmp))
                            {
                                gfx.DrawImageUnscaled(imgs[1], 0, 0);
                                gfx.DrawImageUnscaled(imgs[0], 0, imgs[1].Height);
                            }
                            BitmapSource bmpSource = bmp.ToBitmapSource();
                            bmpSource.Freeze();
                            Clipboard.SetImage(bmpSource);
                        }
                    }
                    finally
                    {
                        imgs[0].Dispose();
                        imgs[1].Dispose();
                    }
                    
                },
                ex => { throw new ResuscitationSuiteException(NonLocalizableCaseViewStrings.UnableDrawWaveforms, ex); },
                Dispatcher.CurrentDispatcher, true);
        }

        /// <summary>
        /// Calibration is reset before the redraw, so the new render uses the reset state.
        /// </summary>
        public void RefreshCalibration()
        {
            _viewer.ResetCalibration();
            Refresh(true);
        }

        /// <summary>
        /// ITimelineProvider
        /// </summary>
        #region Events
        public event EventHandler ViewportBoundsChanged;
        #pragma warning  disable 67
        /// <summary>
        /// These interface events never fire; the empty accessors discard any subscription.
        /// </summary>
        event EventHandler ITimelineProvider.TimelineBoundsChanged { add {} remove {} }
        event EventHandler ITimelineProvider.MarkerChanged { add {} remove {} }
        #pragma warning  restore 67
        #endregion

        /// <summary>
        /// Raises the ViewportBounds property change before the event, copying the handler to a
        /// local before the null check.
        /// </summary>
        private void OnViewportBoundsChanged(EventArgs e)
        {
            NotifyPropertyChanged(this.GetPropertyName(x => x.ViewportBounds));
            var handler = ViewportBoundsChanged;
            if (handler != null) handler(this, e);
        }

        #region Properties

        /// <summary>
        /// The time interval which represents the boundaries of the contained CaseEvents
        /// </summary>
        public TimeInterval TimelineBounds
        {
            get { return _timelineBounds; }
        }

        /// <summary>
        /// The time interval visible inside the viewer
        /// </summary>
        public TimeInterval ViewportBounds
        {
            // A negative visible span is reported as zero.
            get { return new TimeInterval(_visibleWaveformStartTime, _visibleWaveformDuration >= TimeSpan.Zero ? _visibleWaveformDuration : TimeSpan.Zero); }
        }

        /// <summary>
        /// Always reports the start of the timeline bounds.
        /// </summary>
        public DateTime MarkerPosition
        {
            [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
            get { return TimelineBounds.StartTime; }
        }

        public TimelineMarkerType MarkerType
        {
            [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
            get { return TimelineMarkerType.Custom; }
        }

        #endregion

        /// <summary>
        /// IInputEventsHandler
        /// </summary>
        public void InputEvent(InputEventDescriptor eventDescriptor)
        {
            // Right-button release with coordinates loads menu items for that point, and a move
            // with coordinates updates the menu area. Any other input throws, including these tags
            // without coordinates.
            if (eventDescriptor.RequestedActionTag == MouseRightButtonUp && eventDescriptor.HasCoordinates)
            {
                WaveformMenuItems = _viewer.GetMenuItems(eventDescriptor.X, eventDescriptor.Y);
            }
            else if (eventDescriptor.RequestedActionTag == MouseMove && eventDescriptor.HasCoordinates)
            {
                RelativeMenuArea = _viewer.GetCurrentMenuArea(eventDescriptor.X, eventDescriptor.Y);
            }
            else
            {
                throw new ArgumentOutOfRangeException("eventDescriptor");
            }
        }

        /// <summary>
        /// IStatusBarItemsSource
        /// </summary>
        #region status bar
        public ReadOnlyObservableCollection<StatusBarItemViewModel> StatusBarItems
        {
            get { return _statusBarItems; }
        }
        #endregion

        /// <summary>
        /// Passes the bounds and the current start time to the status bar item, which formats the
        /// displayed position.
        /// </summary>
        private void UpdateFormattedElapsedTime()
        {
            _timePositionStatusBarItem.Update(_timelineBounds, _visibleWaveformStartTime);
        }
    }
}
