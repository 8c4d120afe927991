/*
 * Tracks where the visible viewport sits within the whole timeline, as a relative start and a
 * relative width that a view can bind to. Both values are recomputed whenever the timeline
 * provider reports that either the timeline bounds or the viewport bounds changed. The constructor
 * does not compute them, so they stay zero until the first such event arrives. The provider's
 * events are subscribed in the constructor and unsubscribed in Dispose, so the view model must be
 * disposed to release that link. Contains tests a relative point against the stored range.
 */
using System;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.Timeline;
using ObroRo.CSS.ToolBox.DebugUtils;

namespace ObroRo.CodeStat.UI.Controls.CaseView.NavigationTimeline
{
    public class TimelineViewportViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Source of both bound-change events and of the time-to-relative-position conversion; it
        /// is required, and the constructor rejects null.
        /// </summary>
        private readonly ITimelineProvider _timelineProvider;
        private double _relativePosition;
        private double _relativeWidth;

        #endregion Fields

        #region Constructors

        public TimelineViewportViewModel(ITimelineProvider timelineProvider)
        {
            // If any later step throws, Dispose is passed to DebugHelper.LogExceptions and the
            // original exception is rethrown, so subscriptions made so far can be undone.
            DebugHelper.TrackInstanceCreated(this);
            try
            {
                if (timelineProvider == null) throw new ArgumentNullException("timelineProvider");

                _timelineProvider = timelineProvider;

                _timelineProvider.TimelineBoundsChanged += TimelineProviderTimelineBoundsChanged;
                _timelineProvider.ViewportBoundsChanged += TimelineProviderViewportBoundsChanged;
            }
            catch
            {
                DebugHelper.LogExceptions(Dispose);
                throw;
            }
        }

        #endregion Constructors

        #region Core methods

        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
                return;

            try
            {
                if (disposing)
                {
                    // The null check matters because Dispose can run from the constructor's catch
                    // block before the provider was assigned.
                    if (_timelineProvider != null)
                    {
                        _timelineProvider.TimelineBoundsChanged -= TimelineProviderTimelineBoundsChanged;
                        _timelineProvider.ViewportBoundsChanged -= TimelineProviderViewportBoundsChanged;
                    }

                    DebugHelper.TrackInstanceDisposed(this);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion Core methods

        #region EventHandlers

        private void TimelineProviderViewportBoundsChanged(object sender, EventArgs e)
        {
            RefreshWidthAndPosition();
        }

        private void TimelineProviderTimelineBoundsChanged(object sender, EventArgs e)
        {
            RefreshWidthAndPosition();
        }

        #endregion EventHandlers

        #region Helper methods

        /// <summary>
        /// Both viewport edges are mapped through the same conversion, so position and width share
        /// one scale. For example, a start mapping to 0.25 and an end mapping to 0.75 give a
        /// position of 0.25 and a width of 0.5.
        /// </summary>
        private void RefreshWidthAndPosition()
        {
            var viewportBounds = _timelineProvider.ViewportBounds;
            var relativeStart = _timelineProvider.TimeToRelativePositionWithoutCheck(viewportBounds.StartTime);
            var relativeEnd = _timelineProvider.TimeToRelativePositionWithoutCheck(viewportBounds.EndTime);

            RelativePosition = relativeStart;
            RelativeWidth = relativeEnd - relativeStart;
        }

        /// <summary>
        /// Both ends are inclusive: with a position of 0.25 and a width of 0.5, the points 0.25 and
        /// 0.75 both return true.
        /// </summary>
        public bool Contains(double pointRelativePosition)
        {
            return RelativePosition <= pointRelativePosition &&
                   RelativePosition + RelativeWidth >= pointRelativePosition;
        }

        #endregion Helper methods
        
        #region Public properties

        public double RelativePosition
        {
            get { return _relativePosition; }
            // Setting goes through ChangeValueProperty with the property name, so bindings on
            // RelativePosition are notified.
            set { ChangeValueProperty("RelativePosition", ref _relativePosition, value); }
        }

        public double RelativeWidth
        {
            get { return _relativeWidth; }
            set { ChangeValueProperty("RelativeWidth", ref _relativeWidth, value); }
        }

        #endregion Public properties
    }
}
