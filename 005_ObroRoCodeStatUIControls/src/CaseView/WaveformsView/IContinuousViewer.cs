/*
 * Declares what the case view needs from the continuous waveform viewer, so callers can work
 * against it without the control itself. The members fall into groups: change events for the
 * current position, playback, viewport and pause position; display settings such as grid count,
 * CPR events, channels, impedance mode, sweep speed, scale and view mode; queries on the
 * waveform's span, audio and leads; playback and scrolling; and edits that add, flag or remove
 * events and annotations by their integer ids.
 */
using System;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Interop.LifeNetViewerConfig;
using ScrollCommand = ObroRo.Interop.LifeNetContViewCtrl.ScrollCommand;
using ViewMode = ObroRo.Interop.LifeNetContViewCtrl.ViewMode;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView
{
    /// <summary>
    /// The continuous waveform viewer as the case view drives it: ContinuousViewerAdapter wraps the
    /// ActiveX control behind it, and ContinuousViewerDelayedBoundProxy holds its settings until a
    /// viewer is attached.
    /// </summary>
    public interface IContinuousViewer : IDisposable
    {
        /// <summary>
        /// Position and state events carry their values in ViewerPropertyChangedEventArgs;
        /// ViewportChanged carries none, so listeners read ViewportStartPosition and ViewportWidth
        /// again.
        /// </summary>
        event EventHandler<ViewerPropertyChangedEventArgs<DateTime>> CurrentWaveformPositionChanged;
        event EventHandler<ViewerPropertyChangedEventArgs<bool>> IsPlayingChanged;
        event EventHandler ViewportChanged;
        event EventHandler<ViewerPropertyChangedEventArgs<DateTime>> PausePositionChanged;

        int GridCount { get; set; }
        bool IsImpedanceViewModeSupported(ImpedanceView viewMode);
        bool AreCPREventsShown { get; set; }
        /// <summary>
        /// Availability and shown state are asked per channel, and the shown state is set through
        /// SetIsChannelShown.
        /// </summary>
        bool IsChannelAvailable(RegionId channel);
        bool IsChannelShown(RegionId channel);
        void SetIsChannelShown(RegionId channel, bool value);
        void AttachDeviceEpisode(IDeviceEpisode episode, string filterId);
        ImpedanceView ImpedanceViewMode { get; set; }
        SweepSpeed SweepSpeed { get; set; }
        bool IsLeadPresent(Func<Lead_Type, bool> predicate);
        void SetScale(IScaleInfo scale);
        ViewMode ViewMode { get; set; }
        bool IsPlaying { get; }
        DateTime PausePosition { get; }
        DateTime ViewportStartPosition { get; }
        TimeSpan ViewportWidth { get; }
        bool CanPlayWaveform();
        DateTime CurrentWaveformPosition { get; set; }
        DateTime GetWaveformStart();
        DateTime GetWaveformEnd();
        void SetAudioVolumePercents(int volumeInPercents);
        bool HasAudio();
        /// <summary>
        /// The range of one lead comes back through the two out parameters.
        /// </summary>
        void GetSignalRange(Lead_Type lead, out double minValue, out double maxValue);
        void ScrollWaveform(ScrollCommand command);
        void PlayWaveform();
        void PausePlaying();
        void ResetPausePosition();
        void SetDeviceEventEdit(int deviceEventId, int eventId);
        void SetDeviceEventDisabled(int deviceEventId, bool disabled);
        void SetEventActivityFlag(int eventId, bool active);
        void AddEvent(int eventId, string label, DateTime eventDeviceTime, bool includesWaveform, EventType eventType);
        void RemoveAnnotation(int eventId);
        /// <summary>
        /// The adjustment is given in days, as a double, keyed by the referencing entity id.
        /// </summary>
        void SetDateTimeAdjustment(ReferencingEntityId dprKey, double days);
    }
}
