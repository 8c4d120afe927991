/*
 * Keeps a continuous waveform viewer's annotations in step with a report's case events and with
 * its CPR compression (C) and sample-point (V) events. The constructor copies existing events into
 * the viewer and subscribes to change notifications, and Dispose unsubscribes and removes the
 * annotations. Each synchronized item gets a generated viewer ID held in one of three two-way
 * maps, so a clicked viewer ID can be turned back into a case event, a device time or a sample
 * number. Case event IDs start at 2, C event IDs at 0x10000001 and V event IDs at 0x20000001,
 * which keeps the three kinds apart while each range stays below the next. C and V events are only
 * handled when the report has CPR data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CSS.ToolBox.Collections;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView
{
    /// <summary>
    /// This class synchronizes events added and removed from a report data entity with a continuous viewer.
    /// Synchronization means that the continuous viewer will always show events from the report data entity.
    /// </summary>
    internal class ContinuousViewerCaseDataSynchronizer : IDisposable
    {
        /// <summary>
        /// These are separate base values for the three ID ranges. C and V IDs start one above
        /// their base because the next ID is the largest existing one, or the base when the map is
        /// empty, plus one.
        /// </summary>
        private const Int32 MinGeneratedCaseEventId = 2;
        private const Int32 MinGeneratedCEventId = 0x10000000;
        private const Int32 MinGeneratedVEventId = 0x20000000;

        private readonly IContinuousViewer _viewer;
        private readonly IReportEntity _reportEntity;
        private readonly IReportEventSetEx _reportEventSet;
        private bool _isDisposed;

        /// <summary>
        /// This is a two-way map from each synchronized case event to its viewer ID. Being in this
        /// map is what IsEventSynchronized counts as synchronized, even when the viewer shows
        /// nothing for the event.
        /// </summary>
        private readonly BiDictionary<ICaseEventEntity, Int32> _synchronizedCaseEventToEventIdMap =
            new BiDictionary<ICaseEventEntity, Int32>();

        /// <summary>
        /// C events are keyed by compression device time, so a refresh can diff them against the
        /// current compression list.
        /// </summary>
        private readonly BiDictionary<DateTime, Int32> _synchronizedCEventSampleNumberToEventIdMap =
            new BiDictionary<DateTime, Int32>();

        /// <summary>
        /// V events are keyed by integer sample number, and the viewer receives the device time
        /// converted from that sample.
        /// </summary>
        private readonly BiDictionary<Int32, Int32> _synchronizedVEventSampleNumberToEventIdMap =
            new BiDictionary<Int32, Int32>();

        /// <param name="viewer">continuous viewer to synchronize with a report data entity</param>
        /// <param name="reportEntity">report data entity to synchronize a continuous viewer with</param>
        /// <param name="reportEventSet">report event set with which events are synchronized</param>
        /// <exception cref="ArgumentNullException">
        /// Exception is thrown when viewer, reportEntity, or reportEventSet is null
        /// </exception>
        public ContinuousViewerCaseDataSynchronizer(
            IContinuousViewer viewer, IReportEntity reportEntity, IReportEventSetEx reportEventSet)
        {
            if (viewer == null)
                throw new ArgumentNullException("viewer");
            if (reportEntity == null)
                throw new ArgumentNullException("reportEntity");
            if (reportEventSet == null)
                throw new ArgumentNullException("reportEventSet");

            _viewer = viewer;
            _reportEntity = reportEntity;
            _reportEventSet = reportEventSet;

            // Synchronization begins at once, so the viewer holds the report's events as soon as
            // the constructor returns.
            StartSynchronization();
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // This flag stops a second Dispose call from unsubscribing and removing annotations
            // again.
            if (!_isDisposed)
            {
                // Handlers are only detached on an explicit Dispose, not when this is called with
                // disposing set to false.
                if (disposing)
                    StopSynchronization();

                _isDisposed = true;
            }
        }

        #endregion

        #region Synchronization

        private void StartSynchronization()
        {
            // The filter is lazy and is enumerated once by the loop below, which numbers the
            // matching events 2, 3, 4 and so on in set order.
            IEnumerable<ICaseEventEntity> caseEventsToSynchronize = _reportEventSet.Where(IsEventSynchronizationRequired);

            int eventId = MinGeneratedCaseEventId;
            foreach (ICaseEventEntity caseEvent in caseEventsToSynchronize)
                StartEventSynchronization(caseEvent, eventId++);

            // Handlers are attached after the initial pass, so events already in the set are not
            // added twice.
            _reportEventSet.ItemAdded += ReportEventSetItemAdded;
            _reportEventSet.ItemDeleted += ReportEventSetItemDeleted;
            _reportEventSet.EventActivityChanged += ReportEventSetEventActivityChanged;

            // Without CPR data, neither the CPR handlers nor the C and V refreshes run, and the C
            // and V maps stay empty.
            if (_reportEntity.HasCPRData)
            {
                _reportEntity.CPRData.CVDACResult.CPRSamplePoints.Changed += CPRSamplePointsChanged;
                _reportEntity.CPRData.CompressionsChanged += CompressionsChanged;
                RefreshCEvents();
                RefreshVEvents();
            }
        }

        private void StopSynchronization()
        {
            // A copy of all currently synchronized events is required because StopEventSynchronization 
            //  changes _synchronizedCaseEventToEventIdMap
            ICaseEventEntity[] allSynchronizedCaseEvents = _synchronizedCaseEventToEventIdMap.FirstCollection.ToArray();
            foreach (ICaseEventEntity caseEvent in allSynchronizedCaseEvents)
                StopEventSynchronization(caseEvent);

            _reportEventSet.ItemAdded -= ReportEventSetItemAdded;
            _reportEventSet.ItemDeleted -= ReportEventSetItemDeleted;
            _reportEventSet.EventActivityChanged -= ReportEventSetEventActivityChanged;

            // After every tracked event has been stopped the map must be empty, and any leftover
            // entry raises ResuscitationSuiteException.
            if (_synchronizedCaseEventToEventIdMap.Count != 0)
                throw new ResuscitationSuiteException(NonLocalizableCaseViewStrings.SynchronizedCaseEventToEventIdMapIsNotEmpty);

            // This mirrors the conditional subscription in StartSynchronization.
            if (_reportEntity.HasCPRData)
            {
                _reportEntity.CPRData.CVDACResult.CPRSamplePoints.Changed -= CPRSamplePointsChanged;
                _reportEntity.CPRData.CompressionsChanged -= CompressionsChanged;
            }

            // This removes the C and V annotations from the viewer; the C and V maps themselves
            // are left as they are.
            RemoveAllCAndV();
        }

        private void ReportEventSetItemAdded(object sender, ItemAddedEventArgs<ICaseEventEntity> e)
        {
            if (IsEventSynchronizationRequired(e.AddedItem))
            {
                // The new ID is one above the current largest, so IDs {2, 3, 5} give 6. IDs freed
                // below the maximum are not reused, and an empty map restarts at 2.
                int eventId = (_synchronizedCaseEventToEventIdMap.Count == 0) ? MinGeneratedCaseEventId :
                    (_synchronizedCaseEventToEventIdMap.SecondCollection.Max() + 1);
                StartEventSynchronization(e.AddedItem, eventId);
            }
        }

        private void ReportEventSetItemDeleted(object sender, ItemDeletedEventArgs<ICaseEventEntity> e)
        {
            // Device events that cannot disable the CPR meaning were never added, so deletions are
            // filtered by map membership.
            if (IsEventSynchronized(e.DeletedItem))
                StopEventSynchronization(e.DeletedItem);
        }

        private void ReportEventSetEventActivityChanged(object sender, EventActivityChangedEventArgs e)
        {
            Int32 eventId;
            // Only events in the map have a viewer ID to flag; all others are skipped.
            foreach (ICaseEventEntity caseEvent in e.AffectedEvents)
            {
                if (_synchronizedCaseEventToEventIdMap.TryGetSecondByFirst(caseEvent, out eventId))
                {
                    bool isActive = _reportEventSet.IsActive(caseEvent);
                    _viewer.SetEventActivityFlag(eventId, isActive);
                }
            }
        }

        private void StartEventSynchronization(ICaseEventEntity caseEvent, Int32 id)
        {
            // The map entry must exist before AddCaseEventToViewer runs, because that method reads
            // the event's ID from the map.
            caseEvent.Changed += CaseEventChanged;
            _synchronizedCaseEventToEventIdMap.Add(caseEvent, id);
            AddCaseEventToViewer(caseEvent);
        }

        private void StopEventSynchronization(ICaseEventEntity caseEvent)
        {
            // The annotation is removed before the map entry, because RemoveCaseEventFromViewer
            // looks the ID up in the map.
            caseEvent.Changed -= CaseEventChanged;
            RemoveCaseEventFromViewer(caseEvent);
            _synchronizedCaseEventToEventIdMap.RemoveByFirst(caseEvent);
        }

        private void CaseEventChanged(object sender, ChangedEventArgs e)
        {
            var caseEvent = (ICaseEventEntity)sender;
            // A change is applied by removing and re-adding the annotation under the same ID, so
            // the label, time and disabled state are all refreshed.
            if (IsEventSynchronized(caseEvent))
            {
                RemoveCaseEventFromViewer(caseEvent);
                AddCaseEventToViewer(caseEvent);
            }
        }

        /// <summary>
        /// Determines whether an event requires synchronization with the viewer
        /// </summary>
        /// <param name="eventEntity">the entity to be checked</param>
        /// <returns>true if an entity is manually added or is a device event which can disable the CPR meaning</returns>
        private static bool IsEventSynchronizationRequired(ICaseEventEntity eventEntity)
        {
            return (!eventEntity.Template.IsDeviceEvent) || eventEntity.CanDisableCPRMeaning();
        }

        private bool IsEventSynchronized(ICaseEventEntity eventEntity)
        {
            return _synchronizedCaseEventToEventIdMap.ContainsFirst(eventEntity);
        }

        private void AddCaseEventToViewer(ICaseEventEntity caseEvent)
        {
            Int32 eventId = _synchronizedCaseEventToEventIdMap.GetSecondByFirst(caseEvent);
            // Device events are not added with AddEvent. Instead, the generated ID is linked to
            // the device event's own ID, and its disabled state is set from whether its CPR
            // meaning is Disabled.
            if (caseEvent.Template.IsDeviceEvent)
            {
                _viewer.SetDeviceEventEdit(caseEvent.DeviceEventId, eventId);
                bool isDisabled = (caseEvent.GetCPRMeaning() == EventCPRMeaning.Disabled);
                _viewer.SetDeviceEventDisabled(caseEvent.DeviceEventId, isDisabled);
            }
            else
            {
                ComNullableDateTime deviceTime = caseEvent.DeviceTime;
                // A manual event without a device time is not placed on the viewer, but it stays
                // in the map and keeps its ID.
                if (deviceTime.HasValue)
                    _viewer.AddEvent(eventId, caseEvent.GetFullSingleLineLabel(), caseEvent.DeviceTime.Value,
                        caseEvent.IncludeWaveform, caseEvent.Type);
            }

            // Only inactive events get an explicit activity flag here; later activity changes
            // arrive through ReportEventSetEventActivityChanged.
            if (!_reportEventSet.IsActive(caseEvent))
                _viewer.SetEventActivityFlag(eventId, false);
        }

        private void RemoveCaseEventFromViewer(ICaseEventEntity caseEvent)
        {
            // Device and manual events alike are removed through RemoveAnnotation by their
            // generated ID from the map.
            _viewer.RemoveAnnotation(_synchronizedCaseEventToEventIdMap.GetSecondByFirst(caseEvent));
        }

        /// <summary>
        /// Returns an Event entity by the generated ID.
        /// </summary>
        /// <param name="generatedId">Id of an event</param>
        public ICaseEventEntity GetEventByGeneratedId(int generatedId)
        {
            // This reverse lookup turns a viewer ID back into its case event.
            return _synchronizedCaseEventToEventIdMap.GetFirstBySecond(generatedId);
        }

        /// <summary>
        /// Returns <b>true</b> if this ID is the ID of a synchronized case event.
        /// </summary>
        /// <param name="generatedId">Id of an event</param>
        public bool IsCaseEvent(int generatedId)
        {
            return _synchronizedCaseEventToEventIdMap.ContainsSecond(generatedId);
        }

        /// <summary>
        /// Returns <b>true</b> if this ID is the ID of a synchronized C event.
        /// </summary>
        /// <param name="generatedId">Id of an event</param>
        public bool IsCEvent(int generatedId)
        {
            return _synchronizedCEventSampleNumberToEventIdMap.ContainsSecond(generatedId);
        }

        /// <summary>
        /// Returns <b>true</b> if this ID is the ID of a synchronized V event.
        /// </summary>
        /// <param name="generatedId">Id of an event</param>
        public bool IsVEvent(int generatedId)
        {
            return _synchronizedVEventSampleNumberToEventIdMap.ContainsSecond(generatedId);
        }

        #endregion

        #region C and V events

        private void CompressionsChanged(object sender, ChangedEventArgs e)
        {
            RefreshCEvents();
        }

        private void CPRSamplePointsChanged(object sender, ChangedEventArgs e)
        {
            RefreshVEvents();
        }

        /// <summary>
        /// This diffs the current compression device times against the map: times no longer present
        /// lose their annotation, and new times get one. Except returns distinct values, so two
        /// compressions with the same device time yield a single C event.
        /// </summary>
        private void RefreshCEvents()
        {
            // Remove useless events
            IEnumerable<DateTime> goodCSampleNumbers = _reportEntity.CPRData.Compressions.Select(c => c.DeviceTime);
            var cSampleNumberEventsToAdd = goodCSampleNumbers.Except(_synchronizedCEventSampleNumberToEventIdMap.FirstCollection).ToArray();
            var cSampleNumberEventsToRemove = _synchronizedCEventSampleNumberToEventIdMap.FirstCollection.Except(goodCSampleNumbers).ToArray();

            // Removals happen before the next ID is chosen, so that ID reflects only the remaining
            // entries.
            foreach (var sampleNumber in cSampleNumberEventsToRemove)
            {
                _viewer.RemoveAnnotation(_synchronizedCEventSampleNumberToEventIdMap.GetSecondByFirst(sampleNumber));
                _synchronizedCEventSampleNumberToEventIdMap.RemoveByFirst(sampleNumber);
            }

            // With an empty map, DefaultIfEmpty yields the base, so the first ID is 0x10000001. If
            // IDs up to 0x10000003 remain, new ones start at 0x10000004.
            int nextGeneratedEventId = _synchronizedCEventSampleNumberToEventIdMap.SecondCollection.DefaultIfEmpty(MinGeneratedCEventId).Max() + 1;
            foreach (var sampleNumber in cSampleNumberEventsToAdd)
            {
                var generatedEventId = nextGeneratedEventId++;
                _synchronizedCEventSampleNumberToEventIdMap.Add(sampleNumber, generatedEventId);
                _viewer.AddEvent(generatedEventId, LocalizableCaseViewStrings.ContinuousContainerEventLabelC, sampleNumber,
                    false, EventType.CEvent);
            }
        }

        /// <summary>
        /// This is the same diff as RefreshCEvents, but over the sample numbers that carry V events
        /// in the CPR sample points.
        /// </summary>
        private void RefreshVEvents()
        {
            ICVDACResultEntity cvdacResult = _reportEntity.CPRData.CVDACResult;

            ISampleNumberList goodVSamples = cvdacResult.CPRSamplePoints.SelectSamplesWithEvents(CPREventFilter.EventsV);
            var vSampleNumberEventsToAdd = goodVSamples.Except(_synchronizedVEventSampleNumberToEventIdMap.FirstCollection).ToArray();
            var vSampleNumberEventsToRemove = _synchronizedVEventSampleNumberToEventIdMap.FirstCollection.Except(goodVSamples).ToArray();

            foreach (var sample in vSampleNumberEventsToRemove)
            {
                _viewer.RemoveAnnotation(_synchronizedVEventSampleNumberToEventIdMap.GetSecondByFirst(sample));
                _synchronizedVEventSampleNumberToEventIdMap.RemoveByFirst(sample);
            }

            int nextGeneratedEventId =
                _synchronizedVEventSampleNumberToEventIdMap.SecondCollection.DefaultIfEmpty(MinGeneratedVEventId).Max() + 1;
            foreach (var sample in vSampleNumberEventsToAdd)
            {
                var generatedEventId = nextGeneratedEventId++;
                _synchronizedVEventSampleNumberToEventIdMap.Add(sample, generatedEventId);
                // The sample number is turned into a device time only for display. The map keeps
                // the sample itself so TryGetSampleNumberByVEventId can return it.
                _viewer.AddEvent(generatedEventId, LocalizableCaseViewStrings.ContinuousContainerEventLabelV,
                    cvdacResult.SampleNumberToDeviceTime(sample, true), false, EventType.VEvent);
            }
        }

        private void RemoveAllCAndV()
        {
            var allEvents = _synchronizedCEventSampleNumberToEventIdMap.SecondCollection.Concat(
                _synchronizedVEventSampleNumberToEventIdMap.SecondCollection);

            foreach (var id in allEvents)
            {
                _viewer.RemoveAnnotation(id);
            }
        }

        #endregion

        #region Revert methods for event clicks

        /// <summary>
        /// This maps a clicked viewer ID back to its compression device time and returns false when
        /// the ID is not a current C event.
        /// </summary>
        public bool TryGetDeviceTimeByCEventId(int eventGeneratedId, out DateTime deviceTime)
        {
            return _synchronizedCEventSampleNumberToEventIdMap.TryGetFirstBySecond(eventGeneratedId, out deviceTime);
        }

        public bool TryGetSampleNumberByVEventId(int eventGeneratedId, out int sample)
        {
            return _synchronizedVEventSampleNumberToEventIdMap.TryGetFirstBySecond(eventGeneratedId, out sample);
        }

        #endregion
    }
}
