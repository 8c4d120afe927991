/*
 * Wraps an ActiveX continuous waveform viewer control behind the IContinuousViewer interface.
 * Control events are forwarded as this adapter's own events, each raised under a lock and only
 * while the control reference is still held. Every member reaches the control through
 * GetViewerNotNull, so after Dispose clears the reference, calls throw ObjectDisposedException and
 * incoming control events are dropped. Times crossing the boundary are converted between the
 * control's adjusted time and device local time. The conversion uses the date adjustment that the
 * control holds for the primary DPR id given at construction.
 */
using System;
using System.Linq;
using AxObroRo.Interop.LifeNetContViewCtrl;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CSS.ToolBox;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Interop.LifeNetViewerConfig;
using AnimationState = ObroRo.Interop.LifeNetContViewCtrl.AnimationState;
using PDOStatus = ObroRo.Interop.LifeNetContViewCtrl.PDOStatus;
using ScrollCommand = ObroRo.Interop.LifeNetContViewCtrl.ScrollCommand;
using ViewMode = ObroRo.Interop.LifeNetContViewCtrl.ViewMode;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView
{
    internal sealed class ContinuousViewerAdapter : IContinuousViewer
    {
        /// <summary>
        /// Volatile because Dispose clears it under _syncRoot while GetViewerNotNull reads it
        /// without the lock.
        /// </summary>
        private volatile AxContViewerCtrl _viewer;
        /// <summary>
        /// Serializes event forwarding with Dispose, so no handler starts after the reference has
        /// been cleared.
        /// </summary>
        private readonly object _syncRoot;
        /// <summary>
        /// Its Runtime value keys both the date adjustment lookups and the episode attachment in
        /// the control.
        /// </summary>
        private readonly ReferencingEntityId _primaryDprId;

        public ContinuousViewerAdapter(AxContViewerCtrl viewer, ReferencingEntityId primaryDprId)
        {
            if (viewer == null)
            {
                throw new ArgumentNullException("viewer");
            }

            _syncRoot = new object();
            _viewer = viewer;
            _primaryDprId = primaryDprId;

            // Each control event is wrapped via AsWeakHandler(this) and then routed through
            // InvokeHandler to the matching public event.
            _viewer.AnimationStateChanged += new EventHandler(ViewerAnimationStateChanged).AsWeakHandler(this);
            // NewPosition is adapted through a lambda that passes EventArgs.Empty in place of the
            // control's own arguments, so the forwarding method keeps the plain EventHandler
            // signature.
            _viewer.NewPosition += (sender, args) => new EventHandler(ViewerNewPosition).AsWeakHandler(this).Invoke(sender, EventArgs.Empty);
            _viewer.PausePositionChanged += new EventHandler(ViewerPausePositionChanged).AsWeakHandler(this);
            _viewer.ViewportChanged += new EventHandler(ViewerViewportChanged).AsWeakHandler(this);
        }

        private void ViewerAnimationStateChanged(object sender, EventArgs e)
        {
            InvokeHandler(InvokeIsPlayingChanged);
        }

        private void ViewerNewPosition(object sender, EventArgs e)
        {
            InvokeHandler(InvokeCurrentWaveformPositionChanged);
        }

        private void ViewerViewportChanged(object sender, EventArgs e)
        {
            InvokeHandler(InvokeViewportChanged);
        }

        private void ViewerPausePositionChanged(object sender, EventArgs e)
        {
            InvokeHandler(InvokePausePositionChanged);
        }

        /// <summary>
        /// Runs the handler while holding _syncRoot and skips it once Dispose has cleared _viewer;
        /// Dispose in turn waits for a running handler to finish.
        /// </summary>
        private void InvokeHandler(Action handler)
        {
            lock (_syncRoot)
            {
                if (_viewer != null)
                {
                    handler();
                }
            }
        }

        /// <summary>
        /// Reads the field into a local; once the adapter has been disposed, it throws
        /// ObjectDisposedException named with this type's full name.
        /// </summary>
        private AxContViewerCtrl GetViewerNotNull()
        {
            var result = _viewer;

            if (_viewer == null)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            return result;
        }

        #region IWaveformPlayer

        public event EventHandler<ViewerPropertyChangedEventArgs<DateTime>> CurrentWaveformPositionChanged;

        private void InvokeCurrentWaveformPositionChanged()
        {
            // Copied to a local so that a subscriber removed between the null check and the call
            // cannot cause a null invocation; the other invokers follow the same pattern. The
            // argument carries the current position, read back from the control in device local
            // time.
            EventHandler<ViewerPropertyChangedEventArgs<DateTime>> handler = CurrentWaveformPositionChanged;

            if (handler != null)
            {
                handler(this, new ViewerPropertyChangedEventArgs<DateTime>(CurrentWaveformPosition));
            }
        }

        public event EventHandler<ViewerPropertyChangedEventArgs<bool>> IsPlayingChanged;

        private void InvokeIsPlayingChanged()
        {
            EventHandler<ViewerPropertyChangedEventArgs<bool>> handler = IsPlayingChanged;

            if (handler != null)
            {
                handler(this, new ViewerPropertyChangedEventArgs<bool>(IsPlaying));
            }
        }

        public event EventHandler ViewportChanged;

        private void InvokeViewportChanged()
        {
            EventHandler handler = ViewportChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public event EventHandler<ViewerPropertyChangedEventArgs<DateTime>> PausePositionChanged;

        private void InvokePausePositionChanged()
        {
            EventHandler<ViewerPropertyChangedEventArgs<DateTime>> handler = PausePositionChanged;

            if (handler != null)
            {
                handler(this, new ViewerPropertyChangedEventArgs<DateTime>(PausePosition));
            }
        }

        public int GridCount
        {
            get
            {
                return GetViewerNotNull().NumberOfGrids;
            }
            set
            {
                // The control stores the count as a short, so the int is narrowed, and values
                // beyond the short range do not fit.
                GetViewerNotNull().NumberOfGrids = (short)value;
            }
        }

        public bool IsImpedanceViewModeSupported(ImpedanceView viewMode)
        {
            return GetViewerNotNull().IsImpedanceViewSupported(viewMode);
        }

        /// <summary>
        /// If other graphic elements are shown. For WAV - this is about cpr events.
        /// </summary>
        public bool AreCPREventsShown
        {
            get { return GetViewerNotNull().ShowCPR; }
            set { GetViewerNotNull().ShowCPR = value; }
        }

        public bool IsChannelAvailable(RegionId channel)
        {
            // Availability comes from the loaded waveform's region info, whereas IsChannelShown
            // asks the control's visibility state.
            return GetViewerNotNull().GetWaveformInfo().IsRegionPresent(channel);
        }

        public bool IsChannelShown(RegionId channel)
        {
            return GetViewerNotNull().IsChannelVisible(channel);
        }

        public void SetIsChannelShown(RegionId channel, bool value)
        {
            GetViewerNotNull().ShowChannel(channel, value);
        }

        public void AttachDeviceEpisode(IDeviceEpisode episode, string filterId)
        {
            // Attaches the episode as the primary PDO under the primary DPR id, with the given
            // filter id.
            GetViewerNotNull().AttachPDO(episode, _primaryDprId.Runtime, PDOStatus.PDOStatus_Primary, filterId);
        }

        public ImpedanceView ImpedanceViewMode
        {
            get { return GetViewerNotNull().ImpedanceView; }
            set { GetViewerNotNull().ImpedanceView = value; }
        }

        public SweepSpeed SweepSpeed
        {
            get { return GetViewerNotNull().SweepSpeed; }
            set { GetViewerNotNull().SweepSpeed = value; }
        }

        public bool IsLeadPresent(Func<Lead_Type, bool> predicate)
        {
            var waveformInfo = GetViewerNotNull().GetWaveformInfo();

            // Enumerates every Lead_Type value, keeps those the predicate accepts and returns true
            // if any of them is present in the waveform; a predicate that accepts nothing yields
            // false.
            return EnumExtensions.GetValues<Lead_Type>().Where(predicate).Any(waveformInfo.IsLeadPresent);
        }

        public void SetScale(IScaleInfo scale)
        {
            // A null scale is ignored instead of being passed to the control.
            if (scale != null)
            {
                GetViewerNotNull().SetLeadTypeScale(scale);
            }
        }

        public ViewMode ViewMode
        {
            get { return GetViewerNotNull().ViewMode; }
            set { GetViewerNotNull().ViewMode = value; }
        }

        public bool IsPlaying
        {
            // Only the Animating state counts as playing; any other animation state reads as not
            // playing.
            get { return GetViewerNotNull().AnimationState == AnimationState.AnimationState_Animating; }
        }

        private DateTime ConvertWaveformDateToDeviceLocalTime(DateTime waveformDate)
        {
            var viewerControl = GetViewerNotNull();
            // It's needed, because waveform positions should be viewed in device local time (e.g. in viewer)
            var dateAdjustment = viewerControl.GetDateTimeAdjustment(_primaryDprId.Runtime);
            // All position getters here go through this conversion; the CurrentWaveformPosition
            // setter and AddEvent apply the opposite conversion, DeviceToAdjusted, with the same
            // kind of adjustment.
            return TimeHelper.AdjustedToDevice(waveformDate, dateAdjustment);
        }

        public DateTime PausePosition
        {
            get { return ConvertWaveformDateToDeviceLocalTime(GetViewerNotNull().PausePosition); }
        }

        public DateTime ViewportStartPosition
        {
            get { return ConvertWaveformDateToDeviceLocalTime(GetViewerNotNull().ViewportStartPosition); }
        }

        public TimeSpan ViewportWidth
        {
            // The control reports width as fractional days, e.g. 0.25 becomes a six-hour TimeSpan.
            get { return TimeSpan.FromDays(GetViewerNotNull().ViewportWidthInDays); }
        }

        public bool CanPlayWaveform()
        {
            return GetViewerNotNull().CanPlay;
        }

        public DateTime CurrentWaveformPosition
        {
            get { return ConvertWaveformDateToDeviceLocalTime(GetViewerNotNull().Position); }

            set
            {
                var viewerControl = GetViewerNotNull();
                // Fetched on each set rather than cached, like the adjustment in the other
                // conversions here.
                var dateAdjustment = viewerControl.GetDateTimeAdjustment(_primaryDprId.Runtime);

                // we get local time (with no timezone specified), but need to convert it to UTC
                // time to request waveform of a device by the time
                viewerControl.MoveToDate(TimeHelper.DeviceToAdjusted(value, dateAdjustment));
            }
        }

        public DateTime GetWaveformStart()
        {
            return ConvertWaveformDateToDeviceLocalTime(GetViewerNotNull().StartDate);
        }

        public DateTime GetWaveformEnd()
        {
            return ConvertWaveformDateToDeviceLocalTime(GetViewerNotNull().EndDate);
        }

        /// <summary>
        /// Sets the audio volume percents.
        /// </summary>
        public void SetAudioVolumePercents(int volumeInPercents)
        {
            if (HasAudio())
            {
                // Maps 0–100 percent linearly onto 0–65535: 100 gives 65535, and 50 gives 32767.5,
                // which the cast truncates to 32767. Nothing is written when the control reports
                // no audio.
                GetViewerNotNull().Volume = (int)(655.35 * volumeInPercents);
            }
        }

        /// <summary>
        /// Determines whether this instance has audio.
        /// </summary>
        public bool HasAudio()
        {
            // The control signals missing audio with a volume of -1; any other value, including 0,
            // counts as having audio.
            return GetViewerNotNull().Volume != -1;
        }

        public void GetSignalRange(Lead_Type lead, out double minValue, out double maxValue)
        {
            // Both bounds are read from one GetWaveformInfo result.
            var info = GetViewerNotNull().GetWaveformInfo();
            minValue = info.GetLeadValueMin(lead);
            maxValue = info.GetLeadValueMax(lead);
        }

        public void ScrollWaveform(ScrollCommand command)
        {
            GetViewerNotNull().DisplayScroll(command);
        }

        public void PlayWaveform()
        {
            GetViewerNotNull().Play();
        }

        public void PausePlaying()
        {
            GetViewerNotNull().Pause = true;
        }

        public void ResetPausePosition()
        {
            GetViewerNotNull().ResetPausePosition();
        }

        public void SetDeviceEventEdit(int deviceEventId, int eventId)
        {
            GetViewerNotNull().SetDeviceEventEdit(deviceEventId, eventId);
        }

        public void SetDeviceEventDisabled(int deviceEventId, bool disabled)
        {
            GetViewerNotNull().SetDeviceEventDisabled(deviceEventId, disabled);
        }

        public void SetEventActivityFlag(int eventId, bool active)
        {
            GetViewerNotNull().SetEventActivityFlag(eventId, active);
        }

        /// <summary>
        /// Adds the event.
        /// </summary>
        /// <param name="eventId">The event id.</param>
        /// <param name="label">The label.</param>
        /// <param name="eventDeviceTime">The device time in recorder timezone.</param>
        /// <param name="includesWaveform">if set to <c>true</c> [includes waveform].</param>
        /// <param name="eventType">Type of the event.</param>
        public void AddEvent(int eventId, string label, DateTime eventDeviceTime, bool includesWaveform, EventType eventType)
        {
            var viewerControl = GetViewerNotNull();
            var dateAdjustment = viewerControl.GetDateTimeAdjustment(_primaryDprId.Runtime);
            // The caller passes device local time, so it is converted to the control's adjusted
            // time before the annotation is added.
            var adjustedEventDeviceTime = TimeHelper.DeviceToAdjusted(eventDeviceTime, dateAdjustment);

            // The three CPR event types go to AddAnnotation2, which also receives the event type
            // as an int; all other types use AddAnnotation without a type.
            switch (eventType)
            {
                case EventType.CPREvent:
                case EventType.CPRRateChange:
                case EventType.CPRDepthChange:
                    viewerControl.AddAnnotation2(eventId, label, adjustedEventDeviceTime, includesWaveform, (int) eventType);

                    break;
                default:
                    viewerControl.AddAnnotation(eventId, label, adjustedEventDeviceTime, includesWaveform);

                    break;
            }
        }

        public void RemoveAnnotation(int eventId)
        {
            GetViewerNotNull().DeleteAnnotation(eventId);
        }

        public void SetDateTimeAdjustment(ReferencingEntityId dprKey, double days)
        {
            // Only the Runtime part of the key is passed to the control.
            GetViewerNotNull().SetDateTimeAdjustment(dprKey.Runtime, days);
        }

        #endregion IWaveformPlayer

        #region IDisposable Members

        /// <summary>
        /// Only clears the reference under the lock. The control's event subscriptions remain, but
        /// their forwarding becomes a no-op, and all other members throw ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            lock (_syncRoot)
            {
                _viewer = null;
            }
        }

        #endregion
    }
}
