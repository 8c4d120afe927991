/*
 * Tracks one marker from a timeline provider and exposes its type and its relative position within
 * the viewport for binding. The constructor subscribes to the provider's marker and viewport
 * events, and both events recompute the marker through RefreshMarker. Dispose removes those
 * subscriptions. RefreshMarker writes the position before the type, and it resets the type to None
 * when the marker cannot or should not be drawn.
 */
using System;
using ObroRo.Common.Presentation.Timeline;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.UI.Controls.CaseView.NavigationTimeline
{
    public class TimelineMarkerViewModel : ViewModelBase
    {
        private readonly ITimelineProvider _timelineProvider;

        private TimelineMarkerType _markerType;
        private double _relativePosition;

        public TimelineMarkerViewModel(ITimelineProvider timelineProvider)
        {
            DebugHelper.TrackInstanceCreated(this);

            // If anything fails after the instance is tracked, the catch runs Dispose through
            // LogExceptions to undo any event subscription already made, then rethrows the
            // original exception.
            try
            {
                if (timelineProvider == null)
                {
                    throw new ArgumentNullException("timelineProvider");
                }

                _timelineProvider = timelineProvider;
                _timelineProvider.MarkerChanged += TimelineProviderMarkerChanged;
                _timelineProvider.ViewportBoundsChanged += TimelineProviderViewportBoundsChanged;
            }
            catch
            {
                DebugHelper.LogExceptions(Dispose);
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            try
            {
                if (disposing)
                {
                    // Guarded because Dispose also runs from the constructor's catch, where a null
                    // provider leaves this field unset.
                    if (_timelineProvider != null)
                    {
                        _timelineProvider.MarkerChanged -= TimelineProviderMarkerChanged;
                        _timelineProvider.ViewportBoundsChanged -= TimelineProviderViewportBoundsChanged;
                    }

                    DebugHelper.TrackInstanceDisposed(this);
                }
            }
            finally
            {
                // In finally so the base disposal still happens if unsubscribing throws.
                base.Dispose(disposing);
            }
        }

        private void TimelineProviderMarkerChanged(object sender, EventArgs e)
        {
            RefreshMarker();
        }

        private void TimelineProviderViewportBoundsChanged(object sender, EventArgs e)
        {
            RefreshMarker();
        }

        private void RefreshMarker()
        {
            TimelineMarkerType markerType = _timelineProvider.MarkerType;
            DateTime markerDate = _timelineProvider.MarkerPosition;

            switch (markerType)
            {
                case TimelineMarkerType.PausePosition:
                case TimelineMarkerType.PlaybackPosition:
                    double? positionRatio = _timelineProvider.TimeToRelativePosition(markerDate);
                    // True when the marker lies more than 100 ms from the viewport start in either
                    // direction, because Duration gives the absolute span; e.g. a playback marker
                    // 50 ms after the start gives false, and 200 ms after gives true.
                    bool isMarkerCloseToStartPoint = (markerDate - _timelineProvider.ViewportBounds.StartTime).Duration() > TimeSpan.FromMilliseconds(100);

                    // A pause marker is shown whenever the provider maps it to a ratio; a playback
                    // marker also needs the 100 ms distance above. Otherwise the marker is hidden
                    // as None at position 0.
                    if (positionRatio.HasValue && (markerType == TimelineMarkerType.PausePosition || isMarkerCloseToStartPoint))
                    {
                        RelativePosition = positionRatio.Value;
                    }
                    else
                    {
                        markerType = TimelineMarkerType.None;
                        RelativePosition = 0;
                    }
                    break;
                default:
                    // Other marker types keep their type but are placed at 0.
                    RelativePosition = 0;
                    break;
            }

            // Set last so that anything reacting to MarkerType or IsSet already sees the new
            // RelativePosition.
            MarkerType = markerType;
        }

        #region ViewModel Properties

        public TimelineMarkerType MarkerType
        {
            get
            {
                return _markerType;
            }
            private set
            {
                ChangeValueProperty("MarkerType", ref _markerType, value);
            }
        }

        /// <summary>
        /// False only for None; tied to MarkerType through the DependsOnProperty attribute.
        /// </summary>
        [DependsOnProperty("MarkerType")]
        public bool IsSet
        {
            get
            {
                return MarkerType != TimelineMarkerType.None;
            }
        }

        public double RelativePosition
        {
            get
            {
                return _relativePosition;
            }
            private set
            {
                ChangeValueProperty("RelativePosition", ref _relativePosition, value);
            }
        }
        #endregion ViewModel Properties
    }
}
