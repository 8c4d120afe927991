using System;
using System.Threading;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.Common.Presentation.Core;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Interop.LifeNetContViewCtrl;
using ObroRo.Interop.LifeNetViewerConfig;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView
{
    /// <summary>
    /// Keeps viewer settings in delayed-bound holders so the case-review screen can read and write
    /// them before a viewer exists. Each holder is built from a viewer getter, a setter or both,
    /// plus an initial value. SetViewer hands the current viewer, or null, to every holder and
    /// forwards the viewer's playing, position and viewport events.
    /// </summary>
    public class ContinuousViewerDelayedBoundProxy
    {
        private IContinuousViewer _viewer;

        private readonly IDelayedBound<IContinuousViewer>[] _delayedBoundProperties;
        private readonly DelayedBoundValue<IContinuousViewer, int> _gridCount;
        private readonly DelayedBoundValue<IContinuousViewer, bool> _areCPREventsShown;
        private readonly DelayedBoundDictionary<IContinuousViewer, RegionId, bool> _isChannelAvailable;
        private readonly DelayedBoundDictionary<IContinuousViewer, RegionId, bool> _isChannelShown;
        private readonly DelayedBoundValue<IContinuousViewer, ImpedanceView> _impedanceViewMode;
        private readonly DelayedBoundValue<IContinuousViewer, SweepSpeed> _sweepSpeed;
        private readonly DelayedBoundDictionary<IContinuousViewer, ScalableSignalType, bool> _isSignalAvailable;
        private readonly DelayedBoundDictionary<IContinuousViewer, ScalableSignalType, IScaleInfo> _selectedScales;

        private readonly DelayedBoundValue<IContinuousViewer, ViewMode> _viewMode;
        private readonly DelayedBoundValue<IContinuousViewer, bool> _isPlaying;
        private readonly DelayedBoundValue<IContinuousViewer, DateTime> _pausePosition;
        private readonly DelayedBoundValue<IContinuousViewer, DateTime> _viewportStartPosition;
        private readonly DelayedBoundValue<IContinuousViewer, TimeSpan> _viewportWidth;
        private readonly DelayedBoundValue<IContinuousViewer, bool> _canPlayWaveform;
        private readonly DelayedBoundValue<IContinuousViewer, DateTime> _currentWaveformPosition;
        private readonly DelayedBoundValue<IContinuousViewer, DateTime> _waveformStart;
        private readonly DelayedBoundValue<IContinuousViewer, DateTime> _waveformEnd;

        private readonly DelayedBoundValue<IContinuousViewer, int> _audioVolumePercents;
        private readonly DelayedBoundValue<IContinuousViewer, bool> _hasAudio;

        /// <summary>
        /// True only after StartWaitingForUserAction paused a playing viewer. It stays true until
        /// EndWaitingForUserAction, PlayWaveform or PausePlaying runs.
        /// </summary>
        private bool _playWhenUserActionWillBeCompleted;

        public ContinuousViewerDelayedBoundProxy()
        {
            _gridCount = new DelayedBoundValue<IContinuousViewer, int>(
                v => v.GridCount, (v, value) => v.GridCount = value, 0);
            
            _areCPREventsShown = new DelayedBoundValue<IContinuousViewer, bool>(
                v => v.AreCPREventsShown, (v, value) => v.AreCPREventsShown = value, false);

            // Only a getter is given, so channel availability is read from the viewer and never
            // pushed to it.
            _isChannelAvailable = new DelayedBoundDictionary<IContinuousViewer, RegionId, bool>(
                (v, channel) => v.IsChannelAvailable(channel));

            _isChannelShown = new DelayedBoundDictionary<IContinuousViewer, RegionId, bool>(
                (v, channel) => v.IsChannelShown(channel),
                (v, channel, value) => v.SetIsChannelShown(channel, value));

            _impedanceViewMode = new DelayedBoundValue<IContinuousViewer, ImpedanceView>(
                v => v.ImpedanceViewMode,
                (v, value) => v.ImpedanceViewMode = v.IsImpedanceViewModeSupported(value) ? value : ImpedanceView.Trends, ImpedanceView.ImpedanceViewOFF);
            
            _sweepSpeed = new DelayedBoundValue<IContinuousViewer, SweepSpeed>(
                v => v.SweepSpeed,
                (v, value) => v.SweepSpeed = value,
                default(SweepSpeed));
            
            // A signal type counts as available when the viewer has at least one lead of that
            // type.
            _isSignalAvailable = new DelayedBoundDictionary<IContinuousViewer, ScalableSignalType, bool>(
                (v, st) => v.IsLeadPresent(l => l.IsOfType(st)));
            
            // Only a setter is given. The signal type key is not passed to the viewer, only the
            // scale info.
            _selectedScales = new DelayedBoundDictionary<IContinuousViewer, ScalableSignalType, IScaleInfo>(
                (v, st, value) => v.SetScale(value));

            _viewMode = new DelayedBoundValue<IContinuousViewer, ViewMode>(
                v => v.ViewMode, 
                (v, value) => v.ViewMode = value, 
                ViewMode.Auto);
            
            // State owned by the viewer: only getters are given, so these values are read from the
            // viewer and have no setter to apply on attach.
            _isPlaying = new DelayedBoundValue<IContinuousViewer, bool>(
                v => v.IsPlaying, default(bool));

            _pausePosition = new DelayedBoundValue<IContinuousViewer, DateTime>(
                v => v.PausePosition, default(DateTime));
            
            _viewportStartPosition = new DelayedBoundValue<IContinuousViewer, DateTime>(
                v => v.ViewportStartPosition, default(DateTime));
            
            _viewportWidth = new DelayedBoundValue<IContinuousViewer, TimeSpan>(
                v => v.ViewportWidth, default(TimeSpan));
            
            _canPlayWaveform = new DelayedBoundValue<IContinuousViewer, bool>(
                v => v.CanPlayWaveform(), default(bool));

            // Settable, unlike the other positions. Its initial value is TimeHelper.EmptyDateTime
            // rather than default(DateTime), and so are those of the waveform start and end.
            _currentWaveformPosition = new DelayedBoundValue<IContinuousViewer, DateTime>(
                v => v.CurrentWaveformPosition, 
                (v, value) => v.CurrentWaveformPosition = value, 
                TimeHelper.EmptyDateTime);

            _waveformStart = new DelayedBoundValue<IContinuousViewer, DateTime>(
                v => v.GetWaveformStart(), TimeHelper.EmptyDateTime);
            
            _waveformEnd = new DelayedBoundValue<IContinuousViewer, DateTime>(
                v => v.GetWaveformEnd(), TimeHelper.EmptyDateTime);

            // Only a setter is given, so the volume is pushed to the viewer but never read back
            // from it.
            _audioVolumePercents = new DelayedBoundValue<IContinuousViewer, int>((v, value) => v.SetAudioVolumePercents(value), 0);

            _hasAudio = new DelayedBoundValue<IContinuousViewer, bool>(v => v.HasAudio(), default(bool));

            // SetViewer retargets only the holders listed here. A holder missing from this array
            // never receives the viewer.
            _delayedBoundProperties = new IDelayedBound<IContinuousViewer>[]
                                          {
                                              _gridCount,
                                              _areCPREventsShown,
                                              _isChannelAvailable,
                                              _isChannelShown,
                                              _impedanceViewMode,
                                              _sweepSpeed,
                                              _isSignalAvailable,
                                              _selectedScales,

                                              _viewMode,
                                              _isPlaying,
                                              _pausePosition,
                                              _viewportWidth,
                                              _viewportStartPosition,
                                              _canPlayWaveform,
                                              _currentWaveformPosition,
                                              _waveformStart,
                                              _waveformEnd,

                                              _audioVolumePercents,
                                              _hasAudio
                                          };
        }

        public IContinuousViewer SetViewer(IContinuousViewer viewer)
        {
            // Swaps the viewer atomically and returns the previous one, so the old viewer can be
            // detached exactly once.
            IContinuousViewer oldViewer = Interlocked.Exchange(ref _viewer, viewer);
            if (oldViewer != null)
            {
                // Unsubscribes the old viewer so its events no longer reach this proxy's
                // listeners. If the same viewer is passed again, it is unsubscribed here and
                // subscribed again below, so handlers are never doubled.
                oldViewer.IsPlayingChanged -= ViewerIsPlayingChanged;
                oldViewer.CurrentWaveformPositionChanged -= ViewerCurrentWaveformPositionChanged;
                oldViewer.PausePositionChanged -= ViewerPausePositionChanged;
                oldViewer.ViewportChanged -= ViewerViewportChanged;
            }

            // Holders are retargeted before any event is raised. Handlers that read this proxy's
            // properties then go through holders that already point at the new viewer. A null
            // viewer is passed on too.
            foreach (var boundProperty in _delayedBoundProperties)
                boundProperty.SetTarget(viewer);

            // Raised on every call, including when the same viewer or null is passed again.
            InvokeIsViewerSetChanged();
            
            // Each subscription is followed by raising the event once. Listeners then get the new
            // viewer's current state without waiting for its first change. When detaching, only
            // IsViewerSetChanged is raised.
            if (viewer != null)
            {
                viewer.IsPlayingChanged += ViewerIsPlayingChanged;
                InvokeIsPlayingChanged();

                viewer.CurrentWaveformPositionChanged += ViewerCurrentWaveformPositionChanged;
                InvokeCurrentWaveformPositionChanged();

                viewer.PausePositionChanged += ViewerPausePositionChanged;
                InvokePausePositionChanged();

                viewer.ViewportChanged += ViewerViewportChanged;
                InvokeViewportChanged();
            }

            // The caller gets the detached viewer back; this proxy no longer listens to it.
            return oldViewer;
        }

        public IContinuousViewer Viewer { get { return _viewer; } }

        private void ViewerIsPlayingChanged(object sender, EventArgs e)
        {
            InvokeIsPlayingChanged();
        }

        private void ViewerCurrentWaveformPositionChanged(object sender, ViewerPropertyChangedEventArgs<DateTime> e)
        {
            InvokeCurrentWaveformPositionChanged();
        }

        private void ViewerPausePositionChanged(object sender, ViewerPropertyChangedEventArgs<DateTime> e)
        {
            InvokePausePositionChanged();
        }

        private void ViewerViewportChanged(object sender, EventArgs e)
        {
            InvokeViewportChanged();
        }

        #region IsViewerSetChanged Event Support

        /// <summary>
        /// Indicates that IContinuousViewer was changed.
        /// </summary>
        public event EventHandler IsViewerSetChanged;

        private void InvokeIsViewerSetChanged()
        {
            // The delegate is copied first so a handler removed between the null check and the
            // call cannot cause a NullReferenceException. The other Invoke methods follow the same
            // pattern.
            var isViewerSetChanged = IsViewerSetChanged;
            if (isViewerSetChanged != null)
                isViewerSetChanged(this, EventArgs.Empty);
        }

        #endregion

        #region CurrentWaveformPositionChanged Event Support

        /// <summary>
        /// Occurs when IContinuousViewer.CurrentWaveformPosition is changed.
        /// </summary>
        public event EventHandler<ViewerPropertyChangedEventArgs<DateTime>> CurrentWaveformPositionChanged;

        private void InvokeCurrentWaveformPositionChanged()
        {
            var currentWaveformPositionChanged = CurrentWaveformPositionChanged;
            if (currentWaveformPositionChanged != null)
                currentWaveformPositionChanged(this, new ViewerPropertyChangedEventArgs<DateTime>(CurrentWaveformPosition));
        }

        #endregion

        #region IsPlayingChanged Event Support

        /// <summary>
        /// Indicates that IContinuousViewer.IsPlaying was changed.
        /// </summary>
        public event EventHandler<ViewerPropertyChangedEventArgs<bool>> IsPlayingChanged;

        private void InvokeIsPlayingChanged()
        {
            var isPlayingChanged = IsPlayingChanged;
            if (isPlayingChanged != null)
                isPlayingChanged(this, new ViewerPropertyChangedEventArgs<bool>(IsPlaying));
        }

        #endregion

        #region PausePositionChanged Event Support

        /// <summary>
        /// Indicates that IContinuousViewer.PausePosition was changed.
        /// </summary>
        public event EventHandler<ViewerPropertyChangedEventArgs<DateTime>> PausePositionChanged;

        private void InvokePausePositionChanged()
        {
            var pausePositionChanged = PausePositionChanged;
            if (pausePositionChanged != null)
                pausePositionChanged(this, new ViewerPropertyChangedEventArgs<DateTime>(PausePosition));
        }

        #endregion

        #region ViewportChanged Event Support

        /// <summary>
        /// Indicates that IContinuousViewer.ViewportStartPosition OR IContinuousViewer.ViewportWidth was changed.
        /// </summary>
        public event EventHandler ViewportChanged;

        private void InvokeViewportChanged()
        {
            var viewportChanged = ViewportChanged;
            if (viewportChanged != null)
                viewportChanged(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Verifies if viewer is connected to this proxy.
        /// </summary>
        public bool IsViewerSet { get { return _viewer != null; } }

        /// <summary>
        /// Gets and sets grid mode for viewer.
        /// </summary>
        public int GridCount { get { return _gridCount.Value; } set { _gridCount.Value = value; } }
        
        /// <summary>
        /// Gets and sets visibility of CPR events for viewer.
        /// </summary>
        public bool AreCPREventsShown { get { return _areCPREventsShown.Value; } set { _areCPREventsShown.Value = value; } }

        /// <summary>
        /// Verifies if <see cref="RegionId"/> channel is available in recording.
        /// </summary>
        public bool IsChannelAvailable(RegionId channel)
        {
            return _isChannelAvailable[channel];
        }

        /// <summary>
        /// Verifies if <see cref="RegionId"/> channel is shown on viewer.
        /// </summary>
        public bool IsChannelShown(RegionId channel)
        {
            return _isChannelShown[channel];
        }

        /// <summary>
        /// Sets visibility of <see cref="RegionId"/> channel for viewer.
        /// </summary>
        public void SetIsChannelShown(RegionId channel, bool value)
        {
            _isChannelShown[channel] = value;
        }

        /// <summary>
        /// Gets and sets impedance view mode for viewer.
        /// If the provided mode is not supported by the viewer, a fallback mode is set instead.
        /// </summary>
        public ImpedanceView ImpedanceViewMode { get { return _impedanceViewMode.Value; } set { _impedanceViewMode.Value = value; } }

        /// <summary>
        /// Gets and sets sweep speed mode for viewer.
        /// </summary>
        public SweepSpeed SweepSpeed { get { return _sweepSpeed.Value; } set { _sweepSpeed.Value = value; } }

        /// <summary>
        /// Verifies if <see cref="ScalableSignalType"/> scale type is available in recording.
        /// </summary>
        public bool IsScalableSignalAvailable(ScalableSignalType signalType)
        {
            return _isSignalAvailable[signalType];
        }

        /// <summary>
        /// Gets <see cref="IScaleInfo"/> for provided <see cref="ScalableSignalType"/> scale type.
        /// </summary>
        public IScaleInfo GetScale(ScalableSignalType signalType)
        {
            return _selectedScales[signalType];
        }

        /// <summary>
        /// Sets provided scale (<see cref="IScaleInfo"/>) for provided <see cref="ScalableSignalType"/> scale type.
        /// </summary>
        public void SetScale(ScalableSignalType signalType, IScaleInfo scaleInfo)
        {
            _selectedScales[signalType] = scaleInfo;
        }

        /// <summary>
        /// Gets and sets view mode for viewer.
        /// </summary>
        public ViewMode ViewMode { get { return _viewMode.Value; } set { _viewMode.Value = value; } }

        /// <summary>
        /// If viewer is currently playing waveform, gets <see langword="true"/>, otherwise <see langword="false"/>.
        /// </summary>
        public bool IsPlaying { get { return _isPlaying.Value; } }

        /// <summary>
        /// Gets position to continue waveform playing on viewer.
        /// </summary>
        public DateTime PausePosition { get { return _pausePosition.Value; } }

        /// <summary>
        /// Gets viewport start position for viewer.
        /// </summary>
        public DateTime ViewportStartPosition { get { return _viewportStartPosition.Value; } }

        /// <summary>
        /// Gets viewport width for viewer.
        /// </summary>
        public TimeSpan ViewportWidth { get { return _viewportWidth.Value; } }

        /// <summary>
        /// Gets if it is allowed to play the waveform on viewer.
        /// </summary>
        public bool CanPlayWaveform { get { return _canPlayWaveform.Value; } }

        /// <summary>
        /// Gets and sets current waveform position on viewer.
        /// </summary>
        public DateTime CurrentWaveformPosition { get { return _currentWaveformPosition.Value; } set { _currentWaveformPosition.Value = value; } }

        /// <summary>
        /// Gets start of the available recording.
        /// </summary>
        public DateTime WaveformStart { get { return _waveformStart.Value; } }

        /// <summary>
        /// Gets end of the available recording.
        /// </summary>
        public DateTime WaveformEnd { get { return _waveformEnd.Value; } }

        /// <summary>
        /// Gets and sets volume for ECG audio in percents.
        /// </summary>
        public int AudioVolumePercents { get { return _audioVolumePercents.Value; } set { _audioVolumePercents.Value = value; } }

        /// <summary>
        /// Gets <see langword="true"/>, if audio is allowed, otherwise - <see langword="false"/>.
        /// </summary>
        public bool HasAudio { get { return _hasAudio.Value; } }

        /// <summary>
        /// Gets signal range for provided <see cref="Lead_Type"/> lead.
        /// </summary>
        public void GetSignalRange(Lead_Type lead, out double minValue, out double maxValue)
        {
            // _viewer is copied once so a concurrent SetViewer cannot null it between the check
            // and the call. The other viewer calls below do the same.
            var viewer = _viewer;
            if (viewer != null)
            {
                viewer.GetSignalRange(lead, out minValue, out maxValue);
            }
            else
            {
                // With no viewer the range is reported as 0 to 0.
                minValue = 0;
                maxValue = 0;
            }
        }

        /// <summary>
        /// Executes scrolling for viewer.
        /// </summary>
        public void ScrollWaveform(ScrollCommand command)
        {
            var viewer = _viewer;
            if (viewer != null)
                viewer.ScrollWaveform(command);
        }

        /// <summary>
        /// Plays waveform on viewer.
        /// </summary>
        public void PlayWaveform()
        {
            // An explicit play clears the resume flag, so a later EndWaitingForUserAction does not
            // start playback a second time.
            _playWhenUserActionWillBeCompleted = false;
            
            var viewer = _viewer;
            if (viewer != null)
                viewer.PlayWaveform();
        }

        /// <summary>
        /// Pauses playing on viewer.
        /// </summary>
        public void PausePlaying()
        {
            // An explicit pause clears the resume flag, so EndWaitingForUserAction does not
            // override the user's pause.
            _playWhenUserActionWillBeCompleted = false;

            var viewer = _viewer;
            if (viewer != null)
                viewer.PausePlaying();
        }

        /// <summary>
        /// Should be called when user action requiring to decrease CPU load is started.
        /// If the viewer is playing, it will be paused until <see cref="EndWaitingForUserAction"/> is called.
        /// Otherwise, nothing will happen.
        /// </summary>
        public void StartWaitingForUserAction()
        {
            var viewer = _viewer;
            // Reads IsPlaying from the viewer itself rather than from the holder.
            if (viewer != null && viewer.IsPlaying)
            {
                _playWhenUserActionWillBeCompleted = true;
                                
                viewer.PausePlaying();
            }
            else
            {
                // Calls are not counted. A second Start while the viewer no longer reports playing
                // clears the flag, so the matching End will not resume.
                _playWhenUserActionWillBeCompleted = false;
            }
        }

        /// <summary>
        /// Should be called when user action requiring to decrease CPU load is completed.
        /// If the viewer was paused by <see cref="StartWaitingForUserAction"/>, it will start playing now.
        /// </summary>
        public void EndWaitingForUserAction()
        {
            // Does nothing unless the matching Start paused playback. If the viewer was detached
            // in between, the flag is still cleared and PlayWaveform does nothing.
            if (_playWhenUserActionWillBeCompleted)
            {
                _playWhenUserActionWillBeCompleted = false;

                PlayWaveform();
            }
        }

        /// <summary>
        /// Resets pause position.
        /// </summary>
        public void ResetPausePosition()
        {
            var viewer = _viewer;
            if (viewer != null)
                viewer.ResetPausePosition();
        }
    }
}
