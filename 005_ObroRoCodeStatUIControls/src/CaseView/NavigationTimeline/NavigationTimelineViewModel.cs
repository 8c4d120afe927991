/*
 * View model for a navigation timeline strip that turns viewport drags into navigation requests.
 * It builds and owns waveform, viewport and marker child view models over one shared timeline
 * provider. Input arrives through InputEvent as tagged descriptors: a start tag turns on drag mode
 * and fixes a grab offset, drag tags move the viewport, and a stop tag ends the mode. Each move is
 * clamped to the 0 to 1 relative range, converted to a time and raised through TimelineNavigation.
 */
using System;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.Shared.ViewModels;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Common.Presentation.InputEvents;
using ObroRo.Common.Presentation.InputEvents.Abstract;
using ObroRo.Common.Presentation.Timeline;
using System.Diagnostics.CodeAnalysis;
using ObroRo.CSS.ToolBox.DebugUtils;

namespace ObroRo.CodeStat.UI.Controls.CaseView.NavigationTimeline
{
    public class NavigationTimelineViewModel : ChildAsyncViewModel, IInputEventsHandler
    {
        private readonly ITimelineProvider _timelineProvider;
        private readonly TimelineWaveformViewModel _waveformViewModel;
        private readonly TimelineViewportViewModel _viewportViewModel;
        private readonly TimelineMarkerViewModel _timelineMarkerViewModel;

        /// <summary>
        /// Callers put these tags on an InputEventDescriptor to choose a branch in InputEvent; they
        /// are compared by reference, so only these exact instances are recognized.
        /// </summary>
        public static readonly RequestedActionTag StartDragViewportAction = new RequestedActionTag();
        public static readonly RequestedActionTag StopDragViewportAction = new RequestedActionTag();
        public static readonly RequestedActionTag DragViewportAction = new RequestedActionTag();

        /// <summary>
        /// True between a start-drag and a stop-drag input; drag inputs outside that window are
        /// ignored.
        /// </summary>
        private bool _isInViewportDragMode;
        /// <summary>
        /// Distance between the pointer's relative X and the viewport's RelativePosition at drag
        /// start; it is subtracted from each later pointer position so the grab point stays under
        /// the pointer.
        /// </summary>
        private double _viewportDragOffset;

        public NavigationTimelineViewModel(IRootContext rootContext, ITimelineProvider timelineProvider, IReportEntity reportEntity)
            : base(rootContext)
        {
            DebugHelper.TrackInstanceCreated(this);

            try
            {
                if (timelineProvider == null)
                {
                    throw new ArgumentNullException("timelineProvider");
                }

                _timelineProvider = timelineProvider;

                _waveformViewModel = new TimelineWaveformViewModel(rootContext, _timelineProvider, reportEntity);
                _viewportViewModel = new TimelineViewportViewModel(_timelineProvider);
                _timelineMarkerViewModel = new TimelineMarkerViewModel(_timelineProvider);
            }
            catch
            {
                // Clean up fully-initialized objects in the case of exception.
                DebugHelper.LogExceptions(Dispose);

                // Rethrow the exception provided at construction.
                // This will stop the construction of the object itself.
                throw;
            }
        }

        /// <summary>
        /// Event triggered when a request is made from this object to navigate to a new time location.
        /// </summary>
        /// <remarks>The navigate-to value is expressed on the device time scale.</remarks>
        public event EventHandler<TimelineNavigationEventArgs> TimelineNavigation;

        private void InvokeTimelineNavigation(DateTime navigationPosition)
        {
            // Copying the delegate to a local keeps a handler that is removed on another thread,
            // between the null check and the call, from causing a NullReferenceException.
            var ev = TimelineNavigation;
            if (ev != null)
            {
                ev(this, new TimelineNavigationEventArgs(navigationPosition, false));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls a no-op.
            if (IsDisposed)
            {
                return;
            }

            try
            {
                if (disposing)
                {
                    // Fields can be null here when the constructor failed partway and called
                    // Dispose before every child view model was assigned.
                    if (_waveformViewModel != null)
                    {
                        _waveformViewModel.Dispose();
                    }

                    if (_viewportViewModel != null)
                    {
                        _viewportViewModel.Dispose();
                    }

                    if (_timelineMarkerViewModel != null)
                    {
                        _timelineMarkerViewModel.Dispose();
                    }

                    DebugHelper.TrackInstanceDisposed(this);
                }
            }
            finally
            {
                // Runs in finally so base cleanup happens even if a child view model's Dispose
                // throws.
                base.Dispose(disposing);
            }
        }

        public TimelineWaveformViewModel WaveformViewModel
        {
            get { return _waveformViewModel; }
        }

        public TimelineViewportViewModel ViewportViewModel
        {
            get { return _viewportViewModel; }
        }

        public TimelineMarkerViewModel TimelineMarkerViewModel
        {
            get { return _timelineMarkerViewModel; }
        }

        /// <summary>
        /// Only the waveform view model takes part in color scheme refreshes.
        /// </summary>
        public void RefreshColorScheme()
        {
            _waveformViewModel.RefreshColorScheme();
        }

        public void InputEvent(InputEventDescriptor eventDescriptor)
        {
            if (eventDescriptor.RequestedActionTag == StartDragViewportAction)
            {
                _isInViewportDragMode = true;
                // Example: with the viewport at 0.4, a press at 0.5 inside it gives an offset of
                // 0.1. A press outside the viewport, or one without coordinates, gives 0, so the
                // viewport jumps to the pointer.
                _viewportDragOffset = eventDescriptor.HasCoordinates &&
                                      ViewportViewModel.Contains(eventDescriptor.X)
                    ? eventDescriptor.X - ViewportViewModel.RelativePosition
                    : 0;

                // When a position is known, the press itself already moves the viewport.
                if (eventDescriptor.HasCoordinates)
                {
                    DragViewport(eventDescriptor.X);
                }
            }
            else if (eventDescriptor.RequestedActionTag == StopDragViewportAction)
            {
                _isInViewportDragMode = false;
                _viewportDragOffset = 0;
            }
            else if (eventDescriptor.RequestedActionTag == DragViewportAction)
            {
                if (_isInViewportDragMode &&
                    eventDescriptor.HasCoordinates)
                {
                    DragViewport(eventDescriptor.X);
                }
            }
            else
            {
                // Any tag other than the three drag tags is rejected.
                throw new ArgumentOutOfRangeException("eventDescriptor");
            }
        }

        /// <summary>
        /// Continuing the example, a pointer at 0.7 gives 0.6. The value is clamped to 0..1 before
        /// TimelineHelper maps it to a time, and no event is raised when that mapping yields no
        /// value.
        /// </summary>
        private void DragViewport(double relativePosition)
        {
            relativePosition -= _viewportDragOffset;

            // limit relativePosition to a relevant range
            if (relativePosition < 0)
            {
                relativePosition = 0;
            }
            if (relativePosition > 1)
            {
                relativePosition = 1;
            }

            var navigationPosition = TimelineHelper.RelativePositionToTime(_timelineProvider, relativePosition);
            if (navigationPosition.HasValue)
            {
                InvokeTimelineNavigation(navigationPosition.Value);
            }
        }
    }
}
