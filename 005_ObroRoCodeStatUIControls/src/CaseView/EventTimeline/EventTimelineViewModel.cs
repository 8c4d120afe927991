/*
 * Keeps two observable collections in step with a case's event set for a timeline view: one marker
 * per event of a recognised type or CPR meaning, and one span per pair of matching start and stop
 * CPR-meaning events. The constructor subscribes to the timeline provider, the event set and the
 * patient record, then builds markers from the existing events and rebuilds every span type. Each
 * handler either adds, removes or updates a single marker, or rebuilds all spans of one type
 * through RefreshPeriods. Positions are the provider's relative positions, clamped to 0..1 for
 * spans, while labels use adjusted times. InputEvent turns requested-action tags into selection
 * changes or TimelineNavigation events, and Dispose removes every subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline.Elements;
using ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline.Periods;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.Common.Presentation.Converters;
using ObroRo.Common.Presentation.InputEvents;
using ObroRo.Common.Presentation.InputEvents.Abstract;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.Timeline;
using ObroRo.CSS.ToolBox.DebugUtils;
using LifenetInterfaceDefs = ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline
{
    #region EventTimelineViewModel

    /// <summary>
    /// View model implementation for <see cref="EventTimelineView"/>.
    /// </summary>
    public class EventTimelineViewModel : ViewModelBase, IInputEventsHandler
    {
        #region Fields

        #region Static Fields 

        /// <summary>
        /// Maps each CPR meaning that opens a span to the span's view-model type; the
        /// excluded-from-report span opens at CPRPeriodStop. RefreshPeriods uses ContainsKey on
        /// this map to decide whether a boundary meaning is the opening or the closing side.
        /// </summary>
        private static readonly Dictionary<EventCPRMeaning, Type> StartEventTypeToPeriodTypeMap = new()
        {
            { EventCPRMeaning.ROSC, typeof(ROSCPeriodViewModel) },
            { EventCPRMeaning.Start, typeof(CPRPeriodViewModel) },
            { EventCPRMeaning.CPRPeriodStop, typeof(ExcludedFromCPRReportPeriodViewModel) },
        };

        /// <summary>
        /// Builds a span of a given type from its start and stop events. CreatePeriod indexes this
        /// dictionary without a check, so every type used as a value in the two meaning maps needs
        /// an entry here.
        /// </summary>
        private static readonly Dictionary<Type, Func<ICaseEventEntity, ICaseEventEntity, TimelinePeriodViewModel>> PeriodFactories = new()
        {
            { typeof(ROSCPeriodViewModel), (e1, e2) => new ROSCPeriodViewModel(e1, e2) },
            { typeof(CPRPeriodViewModel), (e1, e2) => new CPRPeriodViewModel(e1, e2) },
            { typeof(ExcludedFromCPRReportPeriodViewModel), (e1, e2) => new ExcludedFromCPRReportPeriodViewModel(e1, e2) },
        };

        /// <summary>
        /// Mirrors the start map, keyed by each start meaning's complementary meaning, so a closing
        /// event finds the same span type. Static initializers run in textual order, so this must
        /// stay below StartEventTypeToPeriodTypeMap. ToDictionary throws if two complements
        /// coincide.
        /// </summary>
        private static readonly Dictionary<EventCPRMeaning, Type> StopEventTypeToPeriodTypeMap = StartEventTypeToPeriodTypeMap
            .Select(p => new KeyValuePair<EventCPRMeaning, Type>(p.Key.GetComplementaryMeaning(), p.Value))
            .ToDictionary(p => p.Key, p => p.Value);

        #endregion

        private readonly ITimelineProvider _timelineProvider;
        private readonly IReportEventSetEx _events;
        /// <summary>
        /// Each element here has EventEntityChanged attached to its event; AddElement,
        /// DeleteElement and Dispose keep that pairing.
        /// </summary>
        private readonly ObservableCollection<TimelineElementViewModel> _elements;
        /// <summary>
        /// Wrapper exposed through Elements, so views see collection changes but cannot add or
        /// remove items.
        /// </summary>
        private readonly ReadOnlyObservableCollection<TimelineElementViewModel> _elementsReadOnly;

        private readonly ObservableCollection<TimelinePeriodViewModel> _periods;
        private readonly ReadOnlyObservableCollection<TimelinePeriodViewModel> _periodsReadOnly;

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Throws ArgumentNullException for either argument. Subscriptions are made first, then
        /// markers are built from the current events, then spans.
        /// </summary>
        public EventTimelineViewModel(ITimelineProvider timelineProvider, IReportEventSetEx events)
        {
            DebugHelper.TrackInstanceCreated(this);

            try
            {
                if (timelineProvider == null)
                {
                    throw new ArgumentNullException(nameof(timelineProvider));
                }
                if (events == null)
                {
                    throw new ArgumentNullException(nameof(events));
                }

                _timelineProvider = timelineProvider;
                _timelineProvider.TimelineBoundsChanged += TimelineProviderTimelineBoundsChanged;

                _events = events;
                _events.ItemAdded += EventsItemAdded;
                _events.ItemDeleted += EventsItemDeleted;
                _events.EventActivityChanged += EventsEventActivityChanged;
                _events.EventCPRMeaningChanged += EventsEventCPRMeaningChanged;
                
                // Period labels fall back on this record's ActualTimeAdjustmentInDays, so a change
                // to the record triggers relabelling.
                _events.ReportEntity.ParentDevicePatientRecord.Changed += DevicePatientRecordChanged;

                _elements = new ObservableCollection<TimelineElementViewModel>();
                _elementsReadOnly = new ReadOnlyObservableCollection<TimelineElementViewModel>(_elements);

                _periods = new ObservableCollection<TimelinePeriodViewModel>();
                _periodsReadOnly = new ReadOnlyObservableCollection<TimelinePeriodViewModel>(_periods);

                // AddElement skips events with no matching marker type, so Elements can hold fewer
                // items than the event set.
                foreach (ICaseEventEntity eventEntity in _events)
                {
                    AddElement(eventEntity);
                }

                // RefreshPeriods rebuilds every span of one type from both boundary meanings, so
                // one call per start meaning builds each span type exactly once.
                foreach(var kvp in StartEventTypeToPeriodTypeMap)
                {
                    RefreshPeriods(kvp.Key);
                }
            }
            catch
            {
                // Disposing before rethrowing removes any subscriptions made before the failure;
                // Dispose checks its fields for null because construction may have stopped
                // partway.
                DebugHelper.LogExceptions(Dispose);

                throw;
            }
        }

        /// <summary>
        /// Runs only once because of IsDisposed. Detaches every handler the constructor and
        /// AddElement attached; the base call runs even if detaching throws.
        /// </summary>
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
                    
                    if (_timelineProvider != null)
                    {
                        _timelineProvider.TimelineBoundsChanged -= TimelineProviderTimelineBoundsChanged;
                    }
                   
                    if (_events != null)
                    {
                        _events.ItemAdded -= EventsItemAdded;
                        _events.ItemDeleted -= EventsItemDeleted;
                        _events.EventActivityChanged -= EventsEventActivityChanged;
                        _events.EventCPRMeaningChanged -= EventsEventCPRMeaningChanged;
                        _events.ReportEntity.ParentDevicePatientRecord.Changed -= DevicePatientRecordChanged;

                        // Each marker's event carries its own Changed subscription, which must be
                        // removed one by one.
                        foreach(TimelineElementViewModel element in _elements)
                        { 
                            element.AssociatedEvent.Changed -= EventEntityChanged;
                        }
                    }
                    DebugHelper.TrackInstanceDisposed(this);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// RefreshPeriods returns at once for meanings that bound no span, so events without a
        /// span-related meaning only add a marker.
        /// </summary>
        private void EventsItemAdded(object sender, ItemAddedEventArgs<ICaseEventEntity> e)
        {
            AddElement(e.AddedItem);
            RefreshPeriods(e.AddedItem.GetCPRMeaning());
        }

        private void EventsItemDeleted(object sender, ItemDeletedEventArgs<ICaseEventEntity> e)
        {
            DeleteElement(e.DeletedItem);
            RefreshPeriods(e.DeletedItem.GetCPRMeaning());
        }

        /// <summary>
        /// The marker is recreated because its view-model class depends on the CPR meaning. At most
        /// one span type is rebuilt: the new meaning's when the old meaning has no complement;
        /// otherwise the old meaning's, unless the new meaning is exactly that complement, in which
        /// case none.
        /// </summary>
        private void EventsEventCPRMeaningChanged(object sender, EventCPRMeaningChangedEventArgs e)
        {
            DeleteElement(e.EventEntity);
            AddElement(e.EventEntity);

            if (e.OldMeaning.GetComplementaryMeaning() == EventCPRMeaning.None)
            {
                RefreshPeriods(e.NewMeaning);
            }
            else if (e.OldMeaning.GetComplementaryMeaning() != e.NewMeaning)
            {
                RefreshPeriods(e.OldMeaning);
            }
        }

        /// <summary>
        /// Only events that already have a marker are handled. Repositioning hides markers whose
        /// event became inactive.
        /// </summary>
        private void EventsEventActivityChanged(object sender, EventActivityChangedEventArgs e)
        {
            TimelineElementViewModel[] affectedElements = e.AffectedEvents.Select(TryGetElement).Where(element => element != null).ToArray();

            foreach (TimelineElementViewModel element in affectedElements)
            {
                UpdateElementPosition(element);
            }

            // Collects each meaning with its complement, removes duplicates and keeps only start
            // meanings, so each span type is rebuilt at most once per start meaning, and a
            // closing-side meaning can still reach its start key through its complement.
            IEnumerable<EventCPRMeaning> affectedMeanings = affectedElements
                .Select(x => x.AssociatedEvent.GetCPRMeaning())
                .SelectMany(m => new[] { m, m.GetComplementaryMeaning() })
                .Distinct()
                .Where(m => StartEventTypeToPeriodTypeMap.ContainsKey(m));

            foreach (EventCPRMeaning meaning in affectedMeanings)
            {
                RefreshPeriods(meaning);
            }
        }

        /// <summary>
        /// The record change affects labels only, so positions are left as they are.
        /// </summary>
        private void DevicePatientRecordChanged(object sender, ChangedEventArgs e)
        {
            foreach (TimelineElementViewModel element in _elements)
            {
                UpdateElementLabel(element);
            }

            foreach (TimelinePeriodViewModel period in _periods)
            {
                UpdatePeriodLabel(period);
            }
        }

        /// <summary>
        /// The sender is the event entity, because this handler is only attached to events in
        /// AddElement. A changed event can move its marker and any span it bounds, so both are
        /// refreshed.
        /// </summary>
        private void EventEntityChanged(object sender, ChangedEventArgs e)
        {
            var eventEntity = (ICaseEventEntity)sender;

            TimelineElementViewModel element = TryGetElement(eventEntity);
            if (element != null)
            {
                UpdateElement(element);
                RefreshPeriods(eventEntity.GetCPRMeaning());
            }
        }

        /// <summary>
        /// New bounds change every relative position, so all markers and spans are repositioned and
        /// relabelled.
        /// </summary>
        private void TimelineProviderTimelineBoundsChanged(object sender, EventArgs e)
        {
            foreach (TimelineElementViewModel element in _elements)
            {
                UpdateElement(element);
            }

            foreach (TimelinePeriodViewModel period in _periods)
            {
                UpdatePeriod(period);
            }
        }

        #endregion

        #region Add/Delete/Update Event Element

        /// <summary>
        /// The Changed subscription is made only when a marker is created, matching the unsubscribe
        /// in DeleteElement.
        /// </summary>
        private void AddElement(ICaseEventEntity eventEntity)
        {
            TimelineElementViewModel element = TryCreateElement(eventEntity);
            if (element != null)
            {
                _elements.Add(element);
                eventEntity.Changed += EventEntityChanged;
            }
        }

        /// <summary>
        /// Does nothing if the event has no marker, which also keeps it from detaching a handler
        /// that was never attached.
        /// </summary>
        private void DeleteElement(ICaseEventEntity eventEntity)
        {
            TimelineElementViewModel element = TryGetElement(eventEntity);

            if (element != null)
            {
                eventEntity.Changed -= EventEntityChanged;
                _elements.Remove(element);
            }
        }

        private void UpdateElement(TimelineElementViewModel element)
        {
            UpdateElementPosition(element);
            UpdateElementLabel(element);
        }

        /// <summary>
        /// Inactive events are hidden without recomputing their position. A null result from
        /// TimeToRelativePosition, meaning the time is not placeable on the timeline, also hides
        /// the marker and keeps its last position.
        /// </summary>
        private void UpdateElementPosition(TimelineElementViewModel element)
        {
            if (!_events.IsActive(element.AssociatedEvent))
            {
                // The event is not used for reports

                element.IsVisible = false;

                return;
            }

            double? relativePosition = _timelineProvider.TimeToRelativePosition(element.AssociatedEvent.DeviceTime);

            if (relativePosition != null)
            {
                element.RelativePosition = relativePosition.Value;
            }

            element.IsVisible = (relativePosition != null);
        }

        /// <summary>
        /// Static because the label needs only the event itself; combines the event's single-line
        /// label with its formatted adjusted time.
        /// </summary>
        private static void UpdateElementLabel(TimelineElementViewModel element)
        {
            // Use adjusted time instead device time since the SYSALIO device is not realtime, so the times are actually far off the actual time
            string adjustedTimeString = DateTimeToStringConverter.Convert(element.AssociatedEvent.AdjustedTime);

            element.Label = string.Format(LocalizableCaseViewStrings.EventTimelineViewElementLabelFormatString, element.AssociatedEvent.GetFullSingleLineLabel(), adjustedTimeString);
        }

        /// <summary>
        /// Linear search by reference identity, not equality; returns null when the event has no
        /// marker.
        /// </summary>
        private TimelineElementViewModel TryGetElement(ICaseEventEntity eventEntity)
        {
            return _elements.FirstOrDefault(e => ReferenceEquals(e.AssociatedEvent, eventEntity));
        }

        #endregion

        #region Add/Delete/Update Event Period

        private void UpdatePeriod(TimelinePeriodViewModel period)
        {
            UpdatePeriodPosition(period);
            UpdatePeriodLabel(period);
        }

        /// <summary>
        /// The unchecked conversion can return values outside 0..1, which lets partly visible spans
        /// be clipped instead of dropped. Example: start -0.2 and stop 0.3 give position 0.0 and
        /// width 0.3; a stop below 0 or a start above 1 hides the span.
        /// </summary>
        private void UpdatePeriodPosition(TimelinePeriodViewModel period)
        {
            double relativeStartPosition = _timelineProvider.TimeToRelativePositionWithoutCheck(GetPeriodStartDeviceTime(period));
            double relativeStopPosition = _timelineProvider.TimeToRelativePositionWithoutCheck(GetPeriodStopDeviceTime(period));
            if (relativeStopPosition < 0.0 || relativeStartPosition > 1.0)
            {
                // The period is not visible

                period.IsVisible = false;

                return;
            }

            relativeStartPosition = Math.Max(relativeStartPosition, 0.0);
            relativeStopPosition = Math.Min(relativeStopPosition, 1.0);

            period.RelativePosition = relativeStartPosition;
            period.RelativeWidth = relativeStopPosition - relativeStartPosition;
            period.IsVisible = true;
        }

        private void UpdatePeriodLabel(TimelinePeriodViewModel period)
        {
            // Use adjusted time instead device time since the SYSALIO device is not realtime, so the times are actually far off the actual time
            string startLabel = DateTimeToStringConverter.Convert(GetPeriodStartAdjustedTime(period));
            string stopLabel = DateTimeToStringConverter.Convert(GetPeriodStopAdjustedTime(period));

            period.Label = string.Format(LocalizableCaseViewStrings.EventTimelineViewPeriodLabelFormatString, period.PeriodType, startLabel, stopLabel);
        }

        /// <summary>
        /// An open-start span, or one whose start event has no adjusted time, is labelled from the
        /// timeline's start bound converted to adjusted time.
        /// </summary>
        private DateTime GetPeriodStartAdjustedTime(TimelinePeriodViewModel period)
        {
            var startEvent = period.StartEvent;
            if (startEvent != null && startEvent.AdjustedTime.HasValue)
                return startEvent.AdjustedTime.Value;

            // Bounds are in device time, so they are shifted by the record's day adjustment to
            // match the adjusted times used for event labels.
            return TimeHelper.DeviceToAdjusted(_timelineProvider.TimelineBounds.StartTime, _events.ReportEntity.ParentDevicePatientRecord.ActualTimeAdjustmentInDays);
        }

        /// <summary>
        /// Counterpart for the stop side, falling back to the timeline's end bound.
        /// </summary>
        private DateTime GetPeriodStopAdjustedTime(TimelinePeriodViewModel period)
        {
            var stopEvent = period.StopEvent;
            if (stopEvent != null && stopEvent.AdjustedTime.HasValue)
                return stopEvent.AdjustedTime.Value;

            return TimeHelper.DeviceToAdjusted(_timelineProvider.TimelineBounds.EndTime, _events.ReportEntity.ParentDevicePatientRecord.ActualTimeAdjustmentInDays);
        }

        /// <summary>
        /// Device-time counterparts used for positioning; the same condition chooses between the
        /// event's device time and the timeline's start bound.
        /// </summary>
        private DateTime GetPeriodStartDeviceTime(TimelinePeriodViewModel period)
        {
            var startEvent = period.StartEvent;
            if (startEvent != null && startEvent.AdjustedTime.HasValue)
                return startEvent.DeviceTime.Value;

            return _timelineProvider.TimelineBounds.StartTime;
        }

        /// <summary>
        /// Stop-side device time, falling back to the timeline's end bound, so an unclosed span
        /// reaches the right edge.
        /// </summary>
        private DateTime GetPeriodStopDeviceTime(TimelinePeriodViewModel period)
        {
            var stopEvent = period.StopEvent;
            if (stopEvent != null && stopEvent.AdjustedTime.HasValue)
                return stopEvent.DeviceTime.Value;

            return _timelineProvider.TimelineBounds.EndTime;
        }

        #endregion

        #region Helper

        /// <summary>
        /// The span type comes from the start event's meaning when there is one, otherwise from the
        /// stop event's meaning through the mirrored map. Passing two nulls throws
        /// ArgumentException. Returns null when the meaning is in neither map; otherwise the span
        /// is positioned and labelled before it is returned.
        /// </summary>
        private TimelinePeriodViewModel CreatePeriod(ICaseEventEntity startEvent, ICaseEventEntity stopEvent)
        {
            Type periodType;

            if (startEvent != null)
            {
                StartEventTypeToPeriodTypeMap.TryGetValue(startEvent.GetCPRMeaning(), out periodType);
            }
            else if (stopEvent != null)
            {
                StopEventTypeToPeriodTypeMap.TryGetValue(stopEvent.GetCPRMeaning(), out periodType);
            }
            else
            {
                throw new ArgumentException();
            }

            if (periodType != null)
            {
                TimelinePeriodViewModel period = PeriodFactories[periodType](startEvent, stopEvent);
                UpdatePeriod(period);
                return period;
            }

            return null;
        }

        /// <summary>
        /// Tries the start map before the stop map and returns null for meanings that bound no
        /// span.
        /// </summary>
        private static Type TryGetPeriodTypeByCPRMeaning(EventCPRMeaning cprMeaning)
        {
            Type periodType;

            if (StartEventTypeToPeriodTypeMap.TryGetValue(cprMeaning, out periodType))
            {
                return periodType;
            }

            if (StopEventTypeToPeriodTypeMap.TryGetValue(cprMeaning, out periodType))
            {
                return periodType;
            }

            return null;
        }

        /// <summary>
        /// The new marker is positioned and labelled before it reaches the collection.
        /// </summary>
        private TimelineElementViewModel TryCreateElement(ICaseEventEntity eventEntity)
        {
            TimelineElementViewModel element = TryCreateElementUninitialized(eventEntity);

            if (element != null)
            {
                UpdateElement(element);
            }

            return element;
        }

        /// <summary>
        /// The event type is checked first, so a shock, analysis, twelve-lead or annotation event
        /// gets that marker whatever its CPR meaning. Otherwise the CPR meaning decides, and null
        /// means the event gets no marker.
        /// </summary>
        private static TimelineElementViewModel TryCreateElementUninitialized(ICaseEventEntity eventEntity)
        {
            switch (eventEntity.Type)
            {
                case LifenetInterfaceDefs.EventType.ecgDefShock:
                case LifenetInterfaceDefs.EventType.ecgBipShock:
                    return new ShockViewModel(eventEntity);

                case LifenetInterfaceDefs.EventType.rhythmAnalysiscpr:
                case LifenetInterfaceDefs.EventType.rhythmAnalysis:
                    return new AnalysisViewModel(eventEntity);

                case LifenetInterfaceDefs.EventType.TwelveLeadPrimary:
                    return new TwelveLeadViewModel(eventEntity);

                case LifenetInterfaceDefs.EventType.annotation:
                case LifenetInterfaceDefs.EventType.eventAnnotation:
                    return new AnnotationViewModel(eventEntity);
            }

            switch (eventEntity.GetCPRMeaning())
            {
                case EventCPRMeaning.ROSC:
                    return new ROSCViewModel(eventEntity);

                case EventCPRMeaning.EndROSC:
                    return new EndROSCViewModel(eventEntity);

                case EventCPRMeaning.Start:
                    return new StartCPRViewModel(eventEntity);

                case EventCPRMeaning.Stop:
                    return new StopCPRViewModel(eventEntity);

                case EventCPRMeaning.CPRPeriodStart:
                    return new StartCPRReportViewModel(eventEntity);

                case EventCPRMeaning.CPRPeriodStop:
                    return new StopCPRReportViewModel(eventEntity);
            }

            return null;
        }

        /// <summary>
        /// Rebuilds all spans of the boundary's type from scratch instead of patching one span.
        /// Example: a ROSC boundary is a start key, so the pairing runs from ROSC to its
        /// complementary meaning.
        /// </summary>
        private void RefreshPeriods(EventCPRMeaning boundaryEventCPRMeaning)
        {
            Type periodType = TryGetPeriodTypeByCPRMeaning(boundaryEventCPRMeaning);
            if (periodType == null)
            {
                return;
            }

            RemovePeriods(periodType);

            EventCPRMeaning periodStart;
            EventCPRMeaning periodStop;

            if (StartEventTypeToPeriodTypeMap.ContainsKey(boundaryEventCPRMeaning))
            {
                periodStart = boundaryEventCPRMeaning;
                periodStop = boundaryEventCPRMeaning.GetComplementaryMeaning();
            }
            else
            {
                periodStart = boundaryEventCPRMeaning.GetComplementaryMeaning();
                periodStop = boundaryEventCPRMeaning;
            }

            CreatePeriods(periodStart, periodStop);
        }

        /// <summary>
        /// Copies the matches to an array first, because removing items while enumerating the
        /// observable collection would throw. Matching uses the exact runtime type.
        /// </summary>
        private void RemovePeriods(Type periodType)
        {
            TimelinePeriodViewModel[] oldPeriods = _periods.Where(p => p.GetType() == periodType).ToArray();
            foreach (TimelinePeriodViewModel oldPeriod in oldPeriods)
            {
                _periods.Remove(oldPeriod);
            }
        }

        /// <summary>
        /// Pairs events in the order SelectActiveEventsWithCPRMeaning yields them: each stop event
        /// closes a span that starts at the candidate before it. Example: stop, start, stop, start
        /// gives an open-start span ending at the first stop, a span from the second event to the
        /// third, and, after the loop, an open-end span from the last start.
        /// </summary>
        private void CreatePeriods(EventCPRMeaning periodStart, EventCPRMeaning periodStop)
        {
            ICaseEventEntity prevEvent = null;

            var eventCandidates = _events.SelectActiveEventsWithCPRMeaning()
                .Select(e => new { e, cprMeaning = e.GetCPRMeaning() })
                .Where(x => x.cprMeaning == periodStart || x.cprMeaning == periodStop)
                .Select(x => new { Event = x.e, CPRMeaning = x.cprMeaning })
                .ToArray();

            foreach (var candidate in eventCandidates)
            {
                if (candidate.CPRMeaning == periodStop)
                {
                    _periods.Add(CreatePeriod(prevEvent, candidate.Event));
                }

                prevEvent = candidate.Event;
            }

            // If the last period is not closed, create a period with the stop event null
            if (prevEvent != null && prevEvent.GetCPRMeaning() == periodStart)
            {
                _periods.Add(CreatePeriod(prevEvent, null));
            }
        }
        
        #endregion
        #region Properties

        /// <summary>
        /// Live, read-only view of the markers; items change only through this class's handlers.
        /// </summary>
        public ReadOnlyObservableCollection<TimelineElementViewModel> Elements => _elementsReadOnly;

        /// <summary>
        /// Live, read-only view of the spans; each span type is replaced in full whenever
        /// RefreshPeriods runs.
        /// </summary>
        public ReadOnlyObservableCollection<TimelinePeriodViewModel> Periods => _periodsReadOnly;

        #endregion

        #region InputEvents

        /// <summary>
        /// Requested action:
        /// Reset the current selection.</summary>
        public static readonly RequestedActionTag ResetSelectionAction = new();

        /// <summary>
        /// Requested action:
        /// Select the event element nearest to the specified x-coordinate.</summary>
        public static readonly RequestedActionTag SelectNearestElementAction = new();

        /// <summary>
        /// Requested action:
        /// Navigate to the nearest event element to the specified x-coordinate.</summary>
        public static readonly RequestedActionTag NavigateToNearestElementAction = new();

        /// <summary>
        /// Requested action:
        /// Navigate to the timeline position for the specified x-coordinate.</summary>
        public static readonly RequestedActionTag NavigateToTimelinePositionAction = new();

        /// <summary>
        /// Dispatches on the descriptor's requested-action tag; any tag other than the four
        /// declared above throws ArgumentOutOfRangeException.
        /// </summary>
        public void InputEvent(InputEventDescriptor eventDescriptor)
        {
            if (eventDescriptor.RequestedActionTag == ResetSelectionAction)
            {
                SelectElement(null);
            }
            else if (eventDescriptor.RequestedActionTag == SelectNearestElementAction)
            {
                // Without coordinates the element is null, so SelectElement clears the whole
                // selection.
                TimelineElementViewModel element = eventDescriptor.HasCoordinates ? GetNearestVisibleElement(eventDescriptor.X) : null;

                SelectElement(element);
            }
            else if (eventDescriptor.RequestedActionTag == NavigateToNearestElementAction)
            {
                // Navigation to a marker passes true for the offset flag; navigation to a raw
                // position below passes false.
                TimelineElementViewModel element = eventDescriptor.HasCoordinates ? GetNearestVisibleElement(eventDescriptor.X) : null;

                // We cannot use Adjusted Time here, since navigation does not happen using adjusted time
                if (element != null && element.AssociatedEvent.DeviceTime.HasValue)
                {
                    InvokeTimelineNavigation(element.AssociatedEvent.DeviceTime.Value, true);
                }
            }
            else if (eventDescriptor.RequestedActionTag == NavigateToTimelinePositionAction)
            {
                if (eventDescriptor.HasCoordinates)
                {
                    // A null time, meaning the position does not map onto the timeline, causes no
                    // navigation.
                    DateTime? timelinePosition = _timelineProvider.RelativePositionToTime(eventDescriptor.X);

                    if (timelinePosition != null)
                    {
                        InvokeTimelineNavigation(timelinePosition.Value, false);
                    }
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(eventDescriptor));
            }
        }

        /// <summary>
        /// Keeps at most one marker selected; null deselects all of them.
        /// </summary>
        private void SelectElement(TimelineElementViewModel elementToSelect)
        {
            foreach (TimelineElementViewModel element in Elements)
            {
                element.IsSelected = ReferenceEquals(element, elementToSelect);
            }
        }

        /// <summary>
        /// Picks the visible marker with the smallest absolute distance; OrderBy is stable, so ties
        /// go to the earlier marker. Example: markers at 0.2 and 0.5 with x 0.4 give distances 0.2
        /// and 0.1, so 0.5 wins; with no visible markers the result is null.
        /// </summary>
        private TimelineElementViewModel GetNearestVisibleElement(double relativeXPosition)
        {
            return Elements.Where(e => e.IsVisible).Select(e => new { Element = e, Distance = Math.Abs(e.RelativePosition - relativeXPosition) })
                .OrderBy(pair => pair.Distance).Select(pair => pair.Element).FirstOrDefault();
        }

        #endregion

        #region TimelineNavigation

        /// <summary>
        /// Raised for marker and position navigation requests from InputEvent.
        /// </summary>
        public event EventHandler<TimelineNavigationEventArgs> TimelineNavigation;

        private void InvokeTimelineNavigation(DateTime navigationPosition, bool navigateWithOffset)
        {
            // Reading the delegate into a local first means a handler removed after the null check
            // cannot cause a null call.
            EventHandler<TimelineNavigationEventArgs> handlerCopy = TimelineNavigation;
            if (handlerCopy != null)
            {
                handlerCopy(this, new TimelineNavigationEventArgs(navigationPosition, navigateWithOffset));
            }
        }

        #endregion
    }

    #endregion
}
