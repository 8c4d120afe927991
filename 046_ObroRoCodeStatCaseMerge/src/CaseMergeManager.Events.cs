/*
 * Builds the deferred merge actions used when two cases are combined, covering the events they
 * hold. A pair of case events becomes one composite action with child actions for ids, note,
 * report bindings, values and vitals. Incident events become one action per pair, one per event
 * found in only one case, or one per duplicated group. Every action holds delegates that take the
 * target case and change it only when run. These delegates add or swap entities through
 * ReplaceEntity, so parent links and owning collections are passed in by selector.
 */
namespace ObroRo.CodeStat.CaseMerge
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using ObroRo.CodeStat.CaseMerge.Actions;
    using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
    using ObroRo.CodeStat.CaseMerge.Resources;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Enumerations;
    using ObroRo.CodeStatDataModel.Entities.Structures;
    using ObroRo.CSS.ToolBox;
    using ObroRo.Interop.LifenetInterfaceDefs;

    public static partial class CaseMergeManager
    {
        /// <summary>
        /// Collects every child action for one pair of case events and wraps them in a composite
        /// labelled with both events, so the pair appears as one entry.
        /// </summary>
        private static ICaseField ProcessPairedCaseEvents(
            string category,
            ICaseEventEntity event1,
            ICaseEventEntity event2,
            IEnumerable<Tuple<IReportEntity, IReportEntity>> pairedReports,
            Dictionary<ReferencingEntityId, ReferencingEntityId> entityIdMap)
        {
            ICaseEventEntity targetEvent = null;

            // The getter caches the first event it finds, so later calls ignore the case passed
            // in. Every action built here must run against the same target case. That case must
            // hold an event with event1's Type and DeviceEventId, or First throws.
            Func<ICaseEntity, ICaseEventEntity> targetEventGetter = c => targetEvent ?? (targetEvent = GetTargetCaseEvent(c, event1));

            var fieldMergeActions = ProcessEntity(
                    category,
                    event1,
                    event2,
                    targetEventGetter,
                    false,
                    ReflectionHelper.GetProperty<ICaseEventEntity, EventType>(e => e.Type),
                    ReflectionHelper.GetProperty<ICaseEventEntity, int>(e => e.DeviceEventId),
                    ReflectionHelper.GetProperty<ICaseEventEntity, string>(e => e.Note))
                .Cast<IMergeAction>()
                .ToList();

            // This id-mapping action always gets false as its second argument, unlike the note and
            // report actions below, whose flag is computed.
            fieldMergeActions.Add(
                new InternalMergeAction(
                    c => MapPairedCaseEventIds(c, event1, event2, pairedReports, entityIdMap),
                    false));

            // The flag comes from IsFirstStringUnique over the two notes.
            fieldMergeActions.Add(
                new InternalMergeAction(
                    c => MergeNoteFromFirstCase(c, event1, event2),
                    IsFirstStringUnique(event1.Note, event2.Note)));

            // The flag is true only if some report bound to event1 has its Id equal to Item1.Id of
            // a paired report; with no bindings or no pairs it is false.
            fieldMergeActions.Add(
                new InternalMergeAction(
                    c => MergeEventReports(c, event1, event2, pairedReports, entityIdMap),
                    event1.ReportBindings.Any(
                        boundReportId => pairedReports.Any(
                            pr => pr.Item1.Id == boundReportId))));

            // One action per value type found in either event. Each side contributes only its
            // first value of that type. If both sides hold one, the result is Discrepant whether
            // or not the values are equal. If only one side holds one, the result is FirstCasePrioritized or
            // SecondCasePrioritized.
            fieldMergeActions.AddRange(
                from mev in event1.Values.Concat(event2.Values).Select(v => v.Type).Distinct().Select(
                    t => new { valueType = t, event1Value = event1.Values.FirstOrDefault(v => v.Type == t), event2Value = event2.Values.FirstOrDefault(v => v.Type == t) })
                let mergeKind = mev.valueType.ToString()
                select new FieldMergeAction(
                    category,
                    mergeKind,
                    mev.event1Value == null ? null : mev.event1Value.ToString(),
                    mev.event2Value == null ? null : mev.event2Value.ToString(),
                    mev.event1Value == null ? ComparisonResult.SecondCasePrioritized : (mev.event2Value == null ? ComparisonResult.FirstCasePrioritized : ComparisonResult.Discrepant),
                    c =>
                    {
                        // At run time the first-case action reads event1's value of this type
                        // again and copies it. If event1 has none, the value captured from event2
                        // is copied instead. For example, a type held only by event2 makes both
                        // actions copy event2's value.
                        var event1CopyValue = event1.Values.FirstOrDefault(v => v.Type == mev.valueType);
                        targetEventGetter(c).Values.AddCopy(event1CopyValue ?? mev.event2Value);                    
                    },
                    c =>
                    {
                        var event2CopyValue = event2.Values.FirstOrDefault(v => v.Type == mev.valueType);
                        targetEventGetter(c).Values.AddCopy(event2CopyValue ?? mev.event1Value);                    
                    }));

            // Vitals follow the same rules as values: one action per vital type, first match per
            // side, Discrepant only when both sides hold one.
            fieldMergeActions.AddRange(
                from mev in event1.Vitals.Concat(event2.Vitals).Select(v => v.Type).Distinct().Select(
                    t => new { vitalType = t, event1Value = event1.Vitals.FirstOrDefault(v => v.Type == t), event2Value = event2.Vitals.FirstOrDefault(v => v.Type == t) })
                let mergeKind = mev.vitalType.ToString()
                select new FieldMergeAction(
                    category,
                    mergeKind,
                    mev.event1Value == null ? null : mev.event1Value.ToString(),
                    mev.event2Value == null ? null : mev.event2Value.ToString(),
                    mev.event1Value == null ? ComparisonResult.SecondCasePrioritized : (mev.event2Value == null ? ComparisonResult.FirstCasePrioritized : ComparisonResult.Discrepant),
                    c =>
                    {
                        // If event1 has no vital of this type, event2's captured vital is copied
                        // instead.
                        var event1CopyVital = event1.Vitals.FirstOrDefault(v => v.Type == mev.vitalType);
                        targetEventGetter(c).Vitals.AddCopy(event1CopyVital ?? mev.event2Value);
                    },
                    c =>
                    {
                        // The mirror of the action above: event2's vital is preferred, with
                        // event1's as the fallback.
                        var event2CopyVital = event2.Vitals.FirstOrDefault(v => v.Type == mev.vitalType);
                        targetEventGetter(c).Vitals.AddCopy(event2CopyVital ?? mev.event1Value);
                    }));

            // Each event label is passed on as the side's display value, with the child actions
            // grouped under it.
            return new CompositeMergeAction(
                category,
                LocalizableStrings.FieldLabelEvent,
                ResolveCaseEventLabel(event1),
                ResolveCaseEventLabel(event2),
                fieldMergeActions);
        }

        /// <summary>
        /// Swaps one value of the target event for another, giving ReplaceEntity the value's parent
        /// link and the event's Values collection.
        /// </summary>
        private static void ReplaceEventValue(ICaseEventEntity targetEvent, IEventValueEntity valueToDelete, IEventValueEntity valueToAdd)
        {
            ReplaceEntity(targetEvent, valueToDelete, valueToAdd, x => x.ParentEvent, x => x.Values);
        }

        /// <summary>
        /// Same as ReplaceEventValue, but for the event's Vitals collection.
        /// </summary>
        private static void ReplaceEventVital(ICaseEventEntity targetEvent, IEventVitalEntity vitalToDelete, IEventVitalEntity vitalToAdd)
        {
            ReplaceEntity(targetEvent, vitalToDelete, vitalToAdd, x => x.ParentEvent, x => x.Vitals);
        }

        /// <summary>
        /// Builds a two-line label: the event's full single-line label, a line break, then a label
        /// resolved from its Type and DeviceEventId.
        /// </summary>
        private static string ResolveCaseEventLabel(ICaseEventEntity caseEvent)
        {
            var caseEventLabelBuilder = new StringBuilder(caseEvent.GetFullSingleLineLabel());
            caseEventLabelBuilder.AppendLine().Append(
                EntityHelper.ResolveEntityLabel(
                    caseEvent,
                    ReflectionHelper.GetProperty<ICaseEventEntity, EventType>(e => e.Type),
                    ReflectionHelper.GetProperty<ICaseEventEntity, int>(e => e.DeviceEventId)));

            return caseEventLabelBuilder.ToString();
        }

        /// <summary>
        /// Yields one action for each Responder1 incident event of one case that has no equal
        /// Responder1 event in the other case. Results are lazy, so the case collections are read
        /// only when the sequence is enumerated.
        /// </summary>
        private static IEnumerable<IMergeAction> ProcessIndependentIncidentEvents(string category, ICaseEntity case1, ICaseEntity case2)
        {
            // Equality uses EntityHelper.AreEntitiesEqual, and the hash uses only Type, so only
            // events of the same Type are compared. Except returns distinct elements, so equal
            // events within case1 yield one action.
            foreach (var incidentEvent in case1.Incident.IncidentEvents
                .Where(ie => ie.ResponderNumber == ResponderNumber.Responder1)
                .Except(case2.Incident.IncidentEvents.Where(ie => ie.ResponderNumber == ResponderNumber.Responder1),
                    new DelegateComparer<IIncidentEventEntity>(
                        EntityHelper.AreEntitiesEqual,
                        ie => ie.Type.GetHashCode())))
            {
                // The lambda captures this per-iteration local, so each action adds its own event.
                var captureIncidentEvent = incidentEvent;
                // Only the first-case action is given; the second-case delegate is null.
                yield return new FieldMergeAction(
                    category,
                    captureIncidentEvent.GetLabel(),
                    captureIncidentEvent.DateTime,
                    null,
                    ComparisonResult.FirstCasePrioritized,
                    c => AddIncidentEvent(c, captureIncidentEvent),
                    null);
            }

            // Mirror pass: Responder1 events of case2 not found in case1 become
            // SecondCasePrioritized actions, with the time shown on the second side.
            foreach (var incidentEvent in case2.Incident.IncidentEvents
                .Where(ie => ie.ResponderNumber == ResponderNumber.Responder1)
                .Except(case1.Incident.IncidentEvents.Where(ie => ie.ResponderNumber == ResponderNumber.Responder1),
                    new DelegateComparer<IIncidentEventEntity>(
                        EntityHelper.AreEntitiesEqual,
                        ie => ie.Type.GetHashCode())))
            {
                var captureIncidentEvent = incidentEvent;
                yield return new FieldMergeAction(
                    category,
                    captureIncidentEvent.GetLabel(),
                    null,
                    captureIncidentEvent.DateTime,
                    ComparisonResult.SecondCasePrioritized,
                    c => AddIncidentEvent(c, captureIncidentEvent),
                    null);
            }
        }

        /// <summary>
        /// Builds one action for a group of equal incident events. The events array must be
        /// non-empty, because events[0] is read when the target case holds none of them.
        /// </summary>
        private static IMergeAction ProcessDuplicatedIncidentEvents(ICaseEntity case1, IIncidentEventEntity[] events)
        {
            Action<ICaseEntity> mergeAction = c =>
            {
                // Selects the group members whose incident belongs to the target case, compared by
                // reference.
                var existingEvents = events
                    .Where(e => ReferenceEquals(e.ParentIncident.ParentCase, c))
                    .ToArray();
                // With no member in the target case, one copy of the first event is added.
                // Otherwise the first member found is kept and every later one is deleted, leaving
                // exactly one.
                if (existingEvents.Length == 0)
                {
                    c.Incident.IncidentEvents.AddCopy(events[0]);
                }
                else
                {
                    foreach (var duplicateEvent in existingEvents.Skip(1))
                    {
                        c.Incident.IncidentEvents.Delete(duplicateEvent);
                    }
                }
            };

            // The flag is true only if every event in the group belongs to case1.
            return new InternalMergeAction(mergeAction, events.All(e => ReferenceEquals(e.ParentIncident.ParentCase, case1)));
        }

        private static IEnumerable<IIncidentEventEntity> SelectMergeableIncidentEvents(
            IEnumerable<IIncidentEventEntity> incidentEvents)
        {
            // Keeps Responder1 events and drops equal ones, using the same comparer as
            // ProcessIndependentIncidentEvents. The result is then passed to
            // ExcludeDuplicatedSingletons keyed by Type.
            var mergeableEvents = incidentEvents.Where(e => e.ResponderNumber == ResponderNumber.Responder1).Distinct(
                new DelegateComparer<IIncidentEventEntity>(
                    EntityHelper.AreEntitiesEqual, ie => ie.Type.GetHashCode()));

            return ExcludeDuplicatedSingletons(mergeableEvents, x => x.Type);
        }

        /// <summary>
        /// Passing null as the event to delete makes the replacement an add only, and the omitted
        /// responder keeps the copied event's ResponderNumber.
        /// </summary>
        private static void AddIncidentEvent(ICaseEntity targetCase, IIncidentEventEntity incidentEvent)
        {
            ReplaceIncidentEvent(targetCase, null, incidentEvent);
        }

        /// <summary>
        /// Two paired incident events always compare as Discrepant. Each side's action removes the
        /// other event from the target case and puts its own in its place.
        /// </summary>
        private static IMergeAction ProcessPairedIncidentEvents(string category, IIncidentEventEntity event1, IIncidentEventEntity event2)
        {
            var kindName = event1.GetLabel();
            return new FieldMergeAction(
                category,
                kindName,
                event1.DateTime,
                event2.DateTime,
                ComparisonResult.Discrepant,
                c => ReplaceIncidentEvent(c, event2, event1),
                c => ReplaceIncidentEvent(c, event1, event2));
        }

        /// <summary>
        /// When a responder is given and ReplaceEntity returns a new event, that event's
        /// ResponderNumber is overwritten. Otherwise it keeps whatever ReplaceEntity produced.
        /// </summary>
        private static void ReplaceIncidentEvent(
            ICaseEntity targetCase,
            IIncidentEventEntity eventToDelete,
            IIncidentEventEntity eventToAdd,
            ResponderNumber? responder = null)
        {
            var newEvent = ReplaceEntity(targetCase.Incident, eventToDelete, eventToAdd, x => x.ParentIncident, x => x.IncidentEvents);
            if (newEvent != null && responder.HasValue)
            {
                newEvent.ResponderNumber = responder.Value;
            }
        }
    }
}
