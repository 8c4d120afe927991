/*
 * Builds lazy sequences of merge actions that combine two cases, covering incident events,
 * singleton-type events and device patient records. The methods returning IEnumerable are
 * iterators, so grouping, rule matching, snapshot writing, reflective field copying and record
 * creation happen only as the caller enumerates. Each yielded action is a closure that runs later
 * against a target case. Incident events are grouped by entity equality and sent to plain copies,
 * rule-based pair resolution or duplicate handling. Device patient records are split into shared,
 * case-only and paired sets, and each pair yields a fixed sequence of assignments on one lazily
 * chosen target record while the shared entityIdMap collects id remappings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStat.CaseMerge.Rules;
using ObroRo.CodeStat.CaseMerge.Rules.Abstract;
using ObroRo.CodeStatCommon.Constants;
using ObroRo.CSS.ToolBox;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.Interop.CaseAndDeviceFileLib;
using ObroRo.Interop.LifenetInterfaceDefs;
using EventType = ObroRo.Interop.LifenetInterfaceDefs.EventType;

namespace ObroRo.CodeStat.CaseMerge
{
    public static partial class CaseMergeManager
    {
        /// <summary>
        /// Nothing runs until this is enumerated. It yields, in order, copies of unmatched
        /// non-singleton events, one action per unmatched singleton type (either a copy or a
        /// rule-resolved pair), and one action per group of equal events.
        /// </summary>
        public static IEnumerable<IMergeAction> GenerateMergeActionQueue(ICaseEntity case1, ICaseEntity case2, ICategory category)
        {
            var case1Events = SelectMergeableIncidentEvents(case1.Incident.IncidentEvents);
            var case2Events = SelectMergeableIncidentEvents(case2.Incident.IncidentEvents);

            // Resolve conflicts of IncidentEvent using rules
            {
                // Events of both cases are grouped by EntityHelper.AreEntitiesEqual. The hash uses
                // only Type, so events of different Type never share a group. A group of two or
                // more holds events the helper judged equal.
                var groupedIncidentEvents =
                    case1Events.Concat(case2Events)
                    .GroupBy(ie => ie,
                             new DelegateComparer<IIncidentEventEntity>((ie1, ie2) =>
                                                                        EntityHelper.AreEntitiesEqual(ie1, ie2),
                                                                        ie => ie.Type.GetHashCode()));

                // Materialised once, so the later queries over groupedItems reuse these arrays
                // instead of regrouping the events.
                var groupedItems =
                    groupedIncidentEvents.Select(g => new { Events = g.ToArray(), IsSingleton = SingletonEventTypes.Contains(g.Key.Type) }).ToArray();

                // Only events with no equal counterpart take the copy or pair paths. Groups with
                // an equal partner are left for the duplicate pass at the end.
                var singleEvents = groupedItems.Where(g => g.Events.Length == 1).Select(g => new { Event = g.Events[0], g.IsSingleton })
                                               .ToArray();

                // Unmatched singleton-type events are regrouped by Type alone. Two differing
                // events of one singleton type therefore land in one group of length 2 and go to
                // rule-based resolution.
                var singletonGroups = singleEvents.Where(e => e.IsSingleton)
                                                  .GroupBy(e => e.Event.Type, e => e.Event)
                                                  .Select(g => g.ToArray());

                var nonSingletons = singleEvents.Where(e => !e.IsSingleton).Select(e => e.Event);

                foreach (var nonSingletonEvent in nonSingletons)
                {
                    // The action's lambda captures this local. The second argument is computed
                    // immediately and is true when the event came from case1.
                    var eRefCopy = nonSingletonEvent;

                    yield return new InternalMergeAction(targetCase => targetCase.Incident.CopyIncidentEvent(eRefCopy),
                                                         ReferenceEquals(nonSingletonEvent.ParentIncident.ParentCase, case1));
                }

                foreach (var singletonGroup in singletonGroups)
                {
                    switch (singletonGroup.Length)
                    {
                        // Only one unmatched event of this singleton type exists, so it is copied
                        // unchanged.
                        case 1:
                            var group1 = singletonGroup;
                            yield return new InternalMergeAction(targetCase => targetCase.Incident.CopyIncidentEvent(group1[0]),
                                                                 ReferenceEquals(group1[0].ParentIncident.ParentCase, case1));
                            break;

                        // Two differing events of this type compete. The merge rules choose
                        // between them, and this call may write a snapshot file during
                        // enumeration.
                        case 2:
                            yield return ProcessPairedIncidentEvents(category, singletonGroup[0], singletonGroup[1]);
                            break;

                        // Three or more unmatched events of one singleton type stop the
                        // enumeration with an exception.
                        default:
                            throw new InvalidOperationException();
                    }
                }

                // Each group of equal events yields one action. case1 is passed as the target, so
                // its own member of the group makes the action a no-op.
                foreach (var duplicatedIncidentEvents in groupedItems.Where(g => g.Events.Length > 1))
                {
                    yield return ProcessDuplicatedIncidentEvents(case1, duplicatedIncidentEvents.Events);
                }
            }
        }

        /// <summary>
        /// Rules are tried in order. First throws InvalidOperationException when neither
        /// StartTimeEndTimeMergeRule nor OverlappingMergeRule matches the pair. The case returned
        /// by the matching rule and the other event's case are handed to MakeSnapshotIfNecessary
        /// before the action is built.
        /// </summary>
        static IMergeAction ProcessPairedIncidentEvents(ICategory category, IIncidentEventEntity event1, IIncidentEventEntity event2)
        {
            IMergeRule[] rules = { new StartTimeEndTimeMergeRule(), new OverlappingMergeRule() };
            IMergeRule matchingRule = rules.First(r => r.IsMatched(event1, event2));

            var caseInDoubt = matchingRule.ResolveConflict(event1, event2);
            // Picks the case of whichever event does not belong to caseInDoubt.
            var caseInQuestion = GetTheOtherCase(caseInDoubt, event1, event2);
            MakeSnapshotIfNecessary(category, caseInDoubt, caseInQuestion);
            // event1 is the copied event in every outcome. The resolved case sets only the second
            // argument, which is true when caseInDoubt is event1's own case.
            return new InternalMergeAction(targetCase => targetCase.Incident.CopyIncidentEvent(event1), caseInDoubt == event1.ParentIncident.ParentCase);
        }

        /// <summary>
        /// Writes a backup snapshot of caseEntity's case file, but only for Export or Transmission
        /// cases whose non-singleton events disagree on start or end time. posibleCaseEntity only
        /// adds its events to that comparison; its own file is not snapshotted. caseEntity must be
        /// a CaseEntity, or the cast throws InvalidCastException.
        /// </summary>
        internal static void MakeSnapshotIfNecessary(ICategory category, ICaseEntity caseEntity, ICaseEntity posibleCaseEntity = null)
        {
            LifeNetCaseFile lifeNetCaseFile = ((CaseEntity)caseEntity).LifeNetCaseFile;
            CaseType caseType = lifeNetCaseFile.CaseType;
            // Any other case type returns without a snapshot.
            if ((caseType != CaseType.Export) && (caseType != CaseType.Transmission))
                return;

            // Events of both cases are pooled, so a disagreement between the two cases, not only
            // within one, triggers the backup.
            IEventEntity[] events = caseEntity.Incident.IncidentEvents.Select(ie => ie.Event)
                                              .Concat(posibleCaseEntity != null
                                                          ? posibleCaseEntity.Incident.IncidentEvents.Select(ie => ie.Event)
                                                          : new IEventEntity[0])
                                              .Where(e => !SingletonEventTypes.Contains(e.Type))
                                              .ToArray();

            EventStartTimeComparer startTimeComparer = new EventStartTimeComparer();
            EventEndTimeComparer endTimeComparer = new EventEndTimeComparer();

            // Every event is compared with the first. With no non-singleton events, All returns
            // true for both checks, events[0] is never read, and no snapshot is made.
            bool startTimeEquals = events.All(e => startTimeComparer.Equals(events[0], e));
            bool endTimeEquals = events.All(e => endTimeComparer.Equals(events[0], e));

            // Example: three events share a start time but one ends later. endTimeEquals is then
            // false, so the snapshot is written.
            if (startTimeEquals && endTimeEquals)
                return;

            // The snapshot path is derived from the case file's path using the
            // BackupOfCaseFileOnMergingCase kind, and the original file name is passed alongside
            // it.
            ComboHelper.MakeSnapshot(category,
                                     LifeNetUtil.GetModifiedPath((FilePath)((IFileEntity)lifeNetCaseFile).FilePath,
                                                                 ModifiedFileType.BackupOfCaseFileOnMergingCase),
                                     false,
                                     ((FilePath)((IFileEntity)lifeNetCaseFile).FilePath).FileName);
        }

        /// <summary>
        /// Returns ie2's case when ie1's case is target. Otherwise, including when neither event's
        /// case matches, it returns ie1's case.
        /// </summary>
        static ICaseEntity GetTheOtherCase(ICaseEntity target, IIncidentEventEntity ie1, IIncidentEventEntity ie2)
        {
            var theCaseOfIe1 = ie1.ParentIncident.ParentCase;
            var theCaseOfIe2 = ie2.ParentIncident.ParentCase;

            if (ReferenceEquals(theCaseOfIe1, target))
                return theCaseOfIe2;

            return theCaseOfIe1;
        }

        /// <summary>
        /// Transmission events are handled first. If neither case has one, nothing is yielded, not
        /// even other singleton events. If only one case has one, it is copied and the transmission
        /// type is filtered out of the remaining singleton processing, so it is not copied a second
        /// time. If both have one, every singleton type, transmission included, goes through
        /// pairing.
        /// </summary>
        public static IEnumerable<IMergeAction> ProcessSingletonEvents(ICaseEntity case1, ICaseEntity case2, ICategory category)
        {
            ITransmissionEventEntity transmissionEvent1 = case1.Incident.GetEvent<ITransmissionEventEntity>();
            ITransmissionEventEntity transmissionEvent2 = case2.Incident.GetEvent<ITransmissionEventEntity>();
            if (transmissionEvent1 == null)
            {
                if (transmissionEvent2 == null)
                    yield break;

                // This copy action is built without the case flag used by the pairing paths.
                yield return
                    new InternalMergeAction(targetCase => targetCase.Incident.CopyIncidentEvent(transmissionEvent2));

                foreach (var mergeAction in InternalProcessSingletonEvents(case1, case2, category, e => e.Type != EventType.TransmissionEvent))
                {
                    yield return mergeAction;
                }
            }
            else if (transmissionEvent2 == null)
            {
                yield return new InternalMergeAction(targetCase => targetCase.Incident.CopyIncidentEvent(transmissionEvent1));

                foreach (var mergeAction in InternalProcessSingletonEvents(case1, case2, category, e => e.Type != EventType.TransmissionEvent))
                {
                    yield return mergeAction;
                }
            }
            else
            {
                foreach (var mergeAction in InternalProcessSingletonEvents(case1, case2, category))
                {
                    yield return mergeAction;
                }
            }
        }

        /// <summary>
        /// Collects the singleton-type events of both cases that pass predicate (null passes all)
        /// and groups them by Type. A type present in only one case is copied; a type present in
        /// both is resolved by the rules. Unlike GenerateMergeActionQueue, there is no equality
        /// check, so two identical events of one type still go through the rules.
        /// </summary>
        private static IEnumerable<IMergeAction> InternalProcessSingletonEvents(ICaseEntity case1, ICaseEntity case2, ICategory category, Func<IIncidentEventEntity, bool> predicate = null)
        {
            var singletonEvents1 = case1.Incident.IncidentEvents.Where(ie => predicate == null || predicate(ie))
                                             .Select(ie => ie.Event)
                                             .Where(e => SingletonEventTypes.Contains(e.Type))
                                             .ToArray();
            var singletonEvents2 = case2.Incident.IncidentEvents.Where(ie => predicate == null || predicate(ie))
                                             .Select(ie => ie.Event)
                                             .Where(e => SingletonEventTypes.Contains(e.Type))
                                             .ToArray();

            // Resolve conflicts of IncidentEvent using rules
            var groupedIncidentEvents =
                singletonEvents1.Concat(singletonEvents2)
                .GroupBy(ie => ie.Type, ie => ie);
            var groupedItems = groupedIncidentEvents.Select(g => g.ToArray()).ToArray();

            foreach (var eventGroup in groupedItems)
            {
                switch (eventGroup.Length)
                {
                    case 1:
                        yield return new InternalMergeAction(targetCase => targetCase.Incident.CopyIncidentEvent(eventGroup[0]),
                                                             ReferenceEquals(eventGroup[0].ParentIncident.ParentCase, case1));
                        break;

                    case 2:
                        yield return ProcessPairedIncidentEvents(category, eventGroup[0], eventGroup[1]);
                        break;

                    // Three or more events of one type throw InvalidOperationException, which
                    // surfaces while enumerating.
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Handles a group of equal events. If exactly one member belongs to targetCase, the event
        /// is already there and the action does nothing. Otherwise it copies the first member whose
        /// parent case is set, and First throws if none is.
        /// </summary>
        private static IMergeAction ProcessDuplicatedIncidentEvents(ICaseEntity targetCase, IIncidentEventEntity[] events)
        {
            var events1 = events.Where(e => ReferenceEquals(e.ParentIncident.ParentCase, targetCase))
                                .ToArray();
            // At most one equal event is expected per case. The assertion runs only in debug
            // builds.
            Debug.Assert(events1.ToArray().Length < 2);

            if (events1.Length == 1)
            {
                return new InternalMergeAction(targetCaseEntity => { });
            }

            var parentEvents = events.Select(e => e.ParentIncident.ParentCase).ToArray();
            if (Debugger.IsAttached)
            {
                Debug.Assert(parentEvents.ToArray().Length >= parentEvents.Distinct().ToArray().Length);
            }
            var event1 = events.First(e => e.ParentIncident.ParentCase != null);
            return new InternalMergeAction(targetCaseEntity =>
                                           targetCaseEntity.Incident.CopyIncidentEvent(event1));
        }

        /// <summary>
        /// Yields the general record-pairing actions first. It then looks for records whose
        /// RecordId is IdAll at the same index in both cases. That scan runs only when both
        /// collections have equal counts; otherwise no pairs are found and the UI-event comparison
        /// decides.
        /// </summary>
        internal static IEnumerable<IMergeAction> ProcessDevicePatientRecords(ICaseEntity case1, ICaseEntity case2, ICategory category, Dictionary<ReferencingEntityId, ReferencingEntityId> entityIdMap)
        {
            foreach (var mergeAction in ProcessDevicePatientRecordsInternal(case1.DevicePatientRecords, case2.DevicePatientRecords, category, entityIdMap))
            {
                yield return mergeAction;
            }

            var complementedDc1 = new List<IDevicePatientRecordEntity>();
            var complementedDc2 = new List<IDevicePatientRecordEntity>();
            if (case1.DevicePatientRecords.Count == case2.DevicePatientRecords.Count)
            {
                for (int i = 0; i < case1.DevicePatientRecords.Count; i++)
                {
                    var dpr1 = case1.DevicePatientRecords[i];
                    var dpr2 = case2.DevicePatientRecords[i];

                    if (dpr1.RecordId != DevicePatientRecordConstants.IdAll || dpr2.RecordId != DevicePatientRecordConstants.IdAll)
                        continue;

                    complementedDc1.Add(dpr1);
                    complementedDc2.Add(dpr2);
                }
            }

            // With zero IdAll pairs, or more than two, the SYSALIO-origin path is skipped.
            if (complementedDc1.Count != 1 && complementedDc1.Count != 2)
            {
                if (complementedDc2.Count == 1)
                {
                    yield return new InternalMergeAction(targetCase => targetCase.Incident.CopyIncidentEvent(case1.Incident.GetEvent<ISystemTimeEventEntity>()));
                }
                else
                {
                    // Both UI events must exist. When exactly one of them reports pacing-only mode
                    // set for the entire review, that UI event is copied. When both or neither do,
                    // nothing more is yielded.
                    UIEventEntity uie1 = case1.Incident.GetEvent<UIEventEntity>();
                    UIEventEntity uie2 = case2.Incident.GetEvent<UIEventEntity>();
                    if (uie1 == null || uie2 == null)
                        yield break;

                    bool processAsSysalio1 = uie1.SupplementalUIEventDetail.ContainsPacingOnlyModeWasSetForEntireReview;
                    bool processAsSysalio2 = uie2.SupplementalUIEventDetail.ContainsPacingOnlyModeWasSetForEntireReview ;

                    if (processAsSysalio1 != processAsSysalio2)
                    {
                        if (processAsSysalio1)
                        {
                            yield return new InternalMergeAction(targetCase => targetCase.Incident.CopyIncidentEvent(uie1));
                        }
                        else
                        {
                            yield return new InternalMergeAction(targetCase => targetCase.Incident.CopyIncidentEvent(uie2));
                        }
                    }
                }

                yield break;
            }

            // The first case1 record is always used. From case2, the single record is used, or
            // with two pairs the record of the second pair. Example: pairs (a0,b0) and (a1,b1)
            // compare a0 with b1.
            var dpr1ForSysalio = complementedDc1[0];
            var dpr2ForSysalio = complementedDc2.Count == 1 ? complementedDc2[0] : complementedDc2[1];

            bool isDpr1OriginSysalio = GetOriginOfSysalio(dpr1ForSysalio);
            bool isDpr2OriginSysalio = GetOriginOfSysalio(dpr2ForSysalio);

            // Continues only when exactly one of the two records counts as SYSALIO origin.
            if (isDpr1OriginSysalio == isDpr2OriginSysalio)
                yield break;

            foreach (var mergeAction in ProcessDevicePatientRecordRecordIdAllInternal(dpr1ForSysalio, dpr2ForSysalio, isDpr1OriginSysalio, entityIdMap))
            {
                yield return mergeAction;
            }
        }

        /// <summary>
        /// True only when PowerOnDeviceTime is exactly midnight on 1 January 2000 and DPRId is 1 if
        /// the record's case has exactly one incident event, or 2 otherwise. Example: a case with
        /// three incident events needs DPRId 2.
        /// </summary>
        static bool GetOriginOfSysalio(IDevicePatientRecordEntity dpr)
        {
            return dpr.PowerOnDeviceTime == new DateTime(2000, 1, 1) &&
                   (dpr.DPRId == ((dpr.ParentCase.Incident.IncidentEvents.Count() == 1) ? 1 : 2));
        }

        /// <summary>
        /// Splits the two record collections into shared, case-only and paired records and yields
        /// actions for each pair. Enumerating has side effects: shared records get field values
        /// written by reflection, and new records are created in dprs1 before the matching actions
        /// are yielded.
        /// </summary>
        static IEnumerable<IMergeAction> ProcessDevicePatientRecordsInternal(IDevicePatientRecordCollection dprs1, IDevicePatientRecordCollection dprs2, ICategory category,
                                                          Dictionary<ReferencingEntityId, ReferencingEntityId> entityIdMap)
        {
            var complementedDc2 = new List<IDevicePatientRecordEntity>();

            // Keeps the records of dprs1 that have no reference-identical record in dprs2.
            var complementedDc1 = (from dpr in dprs1
                                   let idDup = dprs2.Where(d => object.ReferenceEquals(d, dpr))
                                   where idDup.Count() == 0
                                   select dpr).ToList();

            // Exactly one such record short-circuits everything: it is copied, and no pairing or
            // field reconciliation happens.
            if (complementedDc1.Count == 1)
            {
                yield return new InternalMergeAction(targetCase => targetCase.DevicePatientRecords.CopyDevicePatientRecord(complementedDc1[0]));
                yield break;
            }

            // Both are deferred queries, re-evaluated on every use below, including inside the
            // Contains checks that build rest1 and rest2.
            var noConflictedDc1 = from dc in dprs1 where dprs2.Contains(dc) select dc;
            var noConflictedDc2 = from dc in dprs2 where dprs1.Contains(dc) select dc;

            foreach (var dpr1 in noConflictedDc1)
            {
                // Each shared record is matched with every shared record of the other collection
                // that EntityHelper.AreEntitiesEqual accepts. The matches are collected for
                // pairing with rest1 below.
                var matchingDprs = from dpr in noConflictedDc2 where EntityHelper.AreEntitiesEqual(dpr1, dpr) select dpr;
                foreach (var dpr2 in matchingDprs)
                {
                    complementedDc2.Add(dpr2);

                    // Reconciles each public field of DevicePatientRecordEntity between the two
                    // matched records. A field on dpr1 is overwritten only when the values differ,
                    // the case type allows it and dpr2 was powered on earlier.
                    for (int i = 0; i < typeof(DevicePatientRecordEntity).GetFields().Length; i++)
                    {
                        var field = typeof(DevicePatientRecordEntity).GetFields()[i];
                        var value1 = field.GetValue(dpr1);
                        var value2 = field.GetValue(dpr2);
                        // Fields that hold another record are never copied.
                        if (value1 is DevicePatientRecordEntity)
                            continue;

                        if (ReferenceEquals(value1, value2))
                            continue;

                        if (object.Equals(value1, value2))
                            continue;

                        // Fields are reconciled only for Export, Transmission and DebugTest cases,
                        // judged by dprs1's case.
                        if (dprs1.ParentCase.LifeNetCaseFile.CaseType != CaseType.Export &&
                            dprs1.ParentCase.LifeNetCaseFile.CaseType != CaseType.Transmission &&
                            dprs1.ParentCase.LifeNetCaseFile.CaseType != CaseType.DebugTest)
                        {
                            continue;
                        }

                        // A missing associated device on either side is left as it is rather than
                        // copied over.
                        if (field.Name == "associatedDevice" && (value1 == null || value2 == null))
                            continue;

                        // Example: dpr2 powered on at 08:00 and dpr1 at 09:00, so dpr2's value
                        // overwrites dpr1's. With equal times, dpr1 keeps its value.
                        if (dpr2.PowerOnDeviceTime < dpr1.PowerOnDeviceTime)
                        {
                            field.SetValue(dpr1, field.GetValue(dpr2));
                        }
                    }
                }
            }

            // rest1 is materialised once. rest2 stays deferred and is re-evaluated on each pass
            // that reads it.
            IEnumerable<IDevicePatientRecordEntity> rest1 = (from dpr in dprs1 where !noConflictedDc1.Contains(dpr) select dpr).ToList();
            IEnumerable<IDevicePatientRecordEntity> rest2 = from dpr in dprs2 where !noConflictedDc2.Contains(dpr) select dpr;

            var complementedDc = new List<Tuple<IDevicePatientRecordEntity, IDevicePatientRecordEntity>>();
            var complementedDc12 = new List<Tuple<IDevicePatientRecordEntity, IDevicePatientRecordEntity>>();

            // Each case1-only record is paired with every unshared case2 record, and each matched
            // shared case2 record with every unshared case1 record. Tuples are always ordered as
            // (case1 side, case2 side).
            foreach (var dpr1 in complementedDc1)
                foreach (var dpr2 in rest2)
                    complementedDc.Add(new Tuple<IDevicePatientRecordEntity, IDevicePatientRecordEntity>(dpr1, dpr2));

            foreach (var dpr2 in complementedDc2)
                foreach (var dpr1 in rest1)
                    complementedDc.Add(new Tuple<IDevicePatientRecordEntity, IDevicePatientRecordEntity>(dpr1, dpr2));

            // Every unshared pair creates a new record in dprs1, filled across the two data stores
            // from the record with the earlier PowerOnDeviceTime (dpr2 on a tie). A copy action
            // for that record is yielded, and the pair is queued for field merging.
            foreach (var dpr1 in rest1)
            {
                foreach (var dpr2 in rest2)
                {
                    var newest = dpr1.PowerOnDeviceTime < dpr2.PowerOnDeviceTime ? dpr1 : dpr2;
                    var newInstance = dprs1.CreateNew();
                    EntityHelper.CopyEntity(dprs1.ParentCase.DataStore, dprs2.ParentCase.DataStore, newest, newInstance);
                    complementedDc12.Add(new Tuple<IDevicePatientRecordEntity, IDevicePatientRecordEntity>(dpr1, dpr2));
                    yield return new InternalMergeAction(targetCase => targetCase.DevicePatientRecords.CopyDevicePatientRecord(newest));
                }
            }

            // Unshared pairs are processed before pairs built from case-only or matched records.
            // dpr1 and dpr2 are loop-body locals, so each pair's closures keep their own records.
            foreach (var pairDpr12 in complementedDc12.Concat(complementedDc))
            {
                var dpr1 = pairDpr12.Item1;
                var dpr2 = pairDpr12.Item2;

                // Chooses the record that supplies DPRId and the report source. A record whose
                // RecordId is not IdAll wins, checking dpr1 first. If both are IdAll, a record
                // changed since loading wins, dpr1 first. Otherwise dpr1 is used. Example: dpr1 is
                // IdAll and dpr2 is not, so dpr2 is used.
                bool useDpr1 = dpr1.RecordId != DevicePatientRecordConstants.IdAll ? true
                                                        : dpr2.RecordId != DevicePatientRecordConstants.IdAll ? false
                                                                       : dpr1.HasChangedSinceLoaded ? true
                                                                                                : dpr2.HasChangedSinceLoaded ? false
                                                                                                                 : true;

                // The later power-on time wins, with dpr2 on equal times. This record supplies the
                // system time adjustment, location and associated device.
                var newerDpr = dpr1.PowerOnDeviceTime > dpr2.PowerOnDeviceTime ? dpr1 : dpr2;
                bool isGroundTest = EntityHelper.AreEntitiesEqual(dpr1, dpr2);

                // The target record is resolved on the first call and cached in targetDpr, so
                // every action of this pair writes to the same record. The first case passed
                // decides: dpr1 or dpr2 itself if it belongs to that case, otherwise a new record
                // created in that case. Later calls ignore their case argument.
                IDevicePatientRecordEntity targetDpr = null;
                Func<ICaseEntity, IDevicePatientRecordEntity> targetDprGetter =
                    c =>
                        {
                            if (targetDpr == null)
                            {
                                if (ReferenceEquals(c, dpr1.ParentCase))
                                {
                                    targetDpr = dpr1;
                                }
                                else if (ReferenceEquals(c, dpr2.ParentCase))
                                {
                                    targetDpr = dpr2;
                                }
                                else
                                {
                                    targetDpr = c.DevicePatientRecords.CreateNew();
                                }
                            }
                            return targetDpr;
                        };

                // Maps both source ids onto the target's id in the shared entityIdMap. A later
                // pair containing the same record overwrites that entry.
                yield return new InternalMergeAction(c =>
                    {
                        IDevicePatientRecordEntity a = targetDprGetter(c);
                        entityIdMap[dpr1.Id] = a.Id;
                        entityIdMap[dpr2.Id] = a.Id;
                    });

                yield return new FieldMergeAction("recordId", (c, v) => targetDprGetter(c).RecordId = (IPermanentId)v);
                // Follows the generic recordId field action with a direct assignment of dpr2's
                // RecordId to the same property.
                yield return new InternalMergeAction(c => targetDprGetter(c).RecordId = dpr2.RecordId);
                yield return new FieldMergeAction("deviceSerialNumber", (c, v) => targetDprGetter(c).DeviceSerialNumber = (string)v);
                yield return new FieldMergeAction("deviceId", (c, v) => targetDprGetter(c).DeviceId = (string)v);
                yield return new InternalMergeAction(c => targetDprGetter(c).DPRId = useDpr1 ? dpr1.DPRId : dpr2.DPRId);
                // Keeps the earliest power-on time and the longest durations; for example, 3 and 5
                // days give 5.
                yield return new InternalMergeAction(c => targetDprGetter(c).PowerOnDeviceTime = dpr1.PowerOnDeviceTime < dpr2.PowerOnDeviceTime ? dpr1.PowerOnDeviceTime : dpr2.PowerOnDeviceTime);
                yield return new InternalMergeAction(c => targetDprGetter(c).DurationInDays = Math.Max(dpr1.DurationInDays, dpr2.DurationInDays));
                yield return new InternalMergeAction(c => targetDprGetter(c).PacingDurationInDays = Math.Max(dpr1.PacingDurationInDays, dpr2.PacingDurationInDays));
                // A null TimeSpan from the field action becomes zero days.
                yield return new FieldMergeAction("userTimeAdjustmentInDays", (c, v) => targetDprGetter(c).UserTimeAdjustmentInDays = ((TimeSpan?)v).GetValueOrDefault(TimeSpan.Zero).TotalDays);
                // SystemTimeAdjustmentInDays is assigned from newerDpr here, and assigned again by
                // the systemTimeAdjustmentInDays field action further down.
                yield return new InternalMergeAction(c => targetDprGetter(c).SystemTimeAdjustmentInDays = newerDpr.SystemTimeAdjustmentInDays);
                yield return new InternalMergeAction(c => targetDprGetter(c).LocationInfo = newerDpr.LocationInfo);
                yield return new InternalMergeAction(c => targetDprGetter(c).AssociatedDevice = newerDpr.AssociatedDevice);
                yield return new FieldMergeAction("systemTimeAdjustmentInDays", (c, v) => targetDprGetter(c).SystemTimeAdjustmentInDays = ((TimeSpan?)v).GetValueOrDefault(TimeSpan.Zero).TotalDays);

                // These getters let the final field actions reach the target's location and
                // associated device through the same cached target.
                Func<ICaseEntity, ILocationInfoEntity> handleLocationInfo = c => targetDprGetter(c).LocationInfo;
                
                Func<ICaseEntity, IAssociatedDeviceEntity> handleAssociatedDevice = c => targetDprGetter(c).AssociatedDevice;

                bool reportsIsChanged = false;

                // Reports are handled with all four record groups, the shared target getter, the
                // record chosen by useDpr1 as the source, and isGroundTest.
                foreach (var action in CaseMergeRecordHandler.HandleMergingRecordForReports(new[] {rest1, rest2, complementedDc1, complementedDc2},
                                                                      targetDprGetter,
                                                                      () => useDpr1 ? dpr1 : dpr2, isGroundTest,
                                                                      () => reportsIsChanged = true))
                {
                    yield return action;
                }

                yield return new FieldMergeAction("locationInfo", handleLocationInfo);
                yield return new FieldMergeAction("associatedDevice", handleAssociatedDevice);
            }
        }

        /// <summary>
        /// Same action sequence as the general pairing, with two differences. The SYSALIO-origin flag
        /// picks the source record, and reports are handled with no pairs and isGroundTest set to
        /// true.
        /// </summary>
        static IEnumerable<IMergeAction> ProcessDevicePatientRecordRecordIdAllInternal(
            IDevicePatientRecordEntity dpr1, IDevicePatientRecordEntity dpr2,
            bool isDpr1OriginSysalio, Dictionary<ReferencingEntityId, ReferencingEntityId> entityIdMap)
        {
            // The caller guarantees the two origin flags differ, so the SYSALIO-origin record always
            // supplies DPRId.
            bool useDpr1 = isDpr1OriginSysalio;
            // The later power-on time wins, with dpr2 on a tie. This record supplies the system
            // time adjustment, location and associated device.
            var newerDpr = dpr1.PowerOnDeviceTime > dpr2.PowerOnDeviceTime ? dpr1 : dpr2;


            // Same lazily cached target as in the general pairing: the first case an action passes
            // fixes the record that all later actions write to.
            IDevicePatientRecordEntity targetDpr = null;
            Func<ICaseEntity, IDevicePatientRecordEntity> targetDprGetter =
                c =>
                {
                    if (targetDpr == null)
                    {
                        if (ReferenceEquals(c, dpr1.ParentCase))
                        {
                            targetDpr = dpr1;
                        }
                        else if (ReferenceEquals(c, dpr2.ParentCase))
                        {
                            targetDpr = dpr2;
                        }
                        else
                        {
                            targetDpr = c.DevicePatientRecords.CreateNew();
                        }
                    }
                    return targetDpr;
                };

            // Both source ids are mapped to the target's id in entityIdMap.
            yield return new InternalMergeAction(c =>
            {
                IDevicePatientRecordEntity a = targetDprGetter(c);
                entityIdMap[dpr1.Id] = a.Id;
                entityIdMap[dpr2.Id] = a.Id;
            });

            yield return new FieldMergeAction("recordId", (c, v) => targetDprGetter(c).RecordId = (IPermanentId)v);
            // Follows the generic recordId field action with a direct assignment of dpr2's
            // RecordId.
            yield return new InternalMergeAction(c => targetDprGetter(c).RecordId = dpr2.RecordId);
            yield return new FieldMergeAction("deviceSerialNumber", (c, v) => targetDprGetter(c).DeviceSerialNumber = (string)v);
            yield return new FieldMergeAction("deviceId", (c, v) => targetDprGetter(c).DeviceId = (string)v);
            yield return new InternalMergeAction(c => targetDprGetter(c).DPRId = useDpr1 ? dpr1.DPRId : dpr2.DPRId);
            // The earliest power-on time and the longest day counts of the two records are kept.
            yield return new InternalMergeAction(c => targetDprGetter(c).PowerOnDeviceTime = dpr1.PowerOnDeviceTime < dpr2.PowerOnDeviceTime ? dpr1.PowerOnDeviceTime : dpr2.PowerOnDeviceTime);
            yield return new InternalMergeAction(c => targetDprGetter(c).DurationInDays = Math.Max(dpr1.DurationInDays, dpr2.DurationInDays));
            yield return new InternalMergeAction(c => targetDprGetter(c).PacingDurationInDays = Math.Max(dpr1.PacingDurationInDays, dpr2.PacingDurationInDays));
            yield return new FieldMergeAction("userTimeAdjustmentInDays", (c, v) => targetDprGetter(c).UserTimeAdjustmentInDays = ((TimeSpan?)v).GetValueOrDefault(TimeSpan.Zero).TotalDays);
            yield return new InternalMergeAction(c => targetDprGetter(c).SystemTimeAdjustmentInDays = newerDpr.SystemTimeAdjustmentInDays);
            yield return new InternalMergeAction(c => targetDprGetter(c).LocationInfo = newerDpr.LocationInfo);
            yield return new InternalMergeAction(c => targetDprGetter(c).AssociatedDevice = newerDpr.AssociatedDevice);
            yield return new FieldMergeAction("systemTimeAdjustmentInDays", (c, v) => targetDprGetter(c).SystemTimeAdjustmentInDays = ((TimeSpan?)v).GetValueOrDefault(TimeSpan.Zero).TotalDays);

            Func<ICaseEntity, ILocationInfoEntity> handleLocationInfo = c => targetDprGetter(c).LocationInfo;

            Func<ICaseEntity, IAssociatedDeviceEntity> handleAssociatedDevice = c => targetDprGetter(c).AssociatedDevice;

            bool reportsIsChanged = false;

            // The source record handed to report handling is the SYSALIO-origin one chosen above.
            foreach (var action in CaseMergeRecordHandler.HandleMergingRecordForReports(new Tuple<IReportEntity, IReportEntity>[] { },
                                                                  targetDprGetter,
                                                                  () => useDpr1 ? dpr1 : dpr2, true,
                                                                  () => reportsIsChanged = true))
            {
                yield return action;
            }

            yield return new FieldMergeAction("locationInfo", handleLocationInfo);
            yield return new FieldMergeAction("associatedDevice", handleAssociatedDevice);
        }
    }
}
