/*
 * Builds the lazy list of merge actions for the device patient records (DPRs) of two cases and
 * their reports. ProcessDevicePatientRecords first rejects cases with duplicate DPRId or RecordId
 * values, then pairs DPRs across the cases. Paired DPRs are handed to per-pair processing, and
 * each unpaired DPR becomes an action that copies it, with its events, into the target case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStat.CaseMerge.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CSS.ToolBox.Exceptions;

namespace ObroRo.CodeStat.CaseMerge
{
    public static partial class CaseMergeManager
    {
        private static IEnumerable<IMergeAction> ProcessDevicePatientRecords(
            ICaseEntity case1, ICaseEntity case2,
            bool isCase1OriginSysalio,
            Dictionary<ReferencingEntityId, ReferencingEntityId> entityIdMap)
        {
            // Pairing depends on ids being unique within each case, so a duplicate in either case
            // stops the merge with an exception.
            if (AreDuplicatedDpridExist(case1) || AreDuplicatedDpridExist(case2))
            {
                throw new ResuscitationSuiteException(NonLocalizableStrings.DuplicatedDPRIDError);
            }

            // Materialised so that the pairing query runs only once, even though the unpaired set
            // and the result enumerate it again.
            var pairedDprs = SelectPairedDevicePatientRecords(case1, case2).ToArray();
            var unpairedDprs = case1.DevicePatientRecords.Except(pairedDprs.Select(p => p.Item1))
                .Concat(case2.DevicePatientRecords.Except(pairedDprs.Select(p => p.Item2)));

            // The boolean passed to each InternalMergeAction is true when the DPR comes from
            // case1.
            return pairedDprs.SelectMany(p => ProcessPairedDevicePatientRecords(p.Item1, p.Item2, isCase1OriginSysalio, entityIdMap))
                .Concat(unpairedDprs.Select(dpr => new InternalMergeAction(c => AddDevicePatientRecord(c, dpr), object.ReferenceEquals(dpr.ParentCase, case1))));
        }

        private static IEnumerable<Tuple<IDevicePatientRecordEntity, IDevicePatientRecordEntity>>
            SelectPairedDevicePatientRecords(
                ICaseEntity case1, ICaseEntity case2)
        {
            // For each case1 DPR, keeps at most one case2 partner that matches by RecordId or by
            // DPRId. A match on both ranks first, then a RecordId-only match, then a DPRId-only
            // match. For example, if one case2 DPR matches only by DPRId and another only by
            // RecordId, the RecordId match is chosen. Case1 DPRs with no match are dropped here.
            return case1.DevicePatientRecords.Select(dpr1 => new
            {
                dpr1,
                pair = case2.DevicePatientRecords.Select(dpr2 => new
                {
                    dpr2,
                    recordIdMatch = dpr2.RecordId.Equals(dpr1.RecordId)
                }).Select(a => new
                {
                    a.dpr2,
                    a.recordIdMatch,
                    dprIdMatch = a.dpr2.DPRId == dpr1.DPRId
                })
                .Where(a => a.recordIdMatch || a.dprIdMatch)
                .OrderByDescending(a => a.recordIdMatch)
                .ThenByDescending(a => a.dprIdMatch)
                .Select(a => a.dpr2).FirstOrDefault()
            }).Where(a => a.pair != null)
            .Select(a => new Tuple<IDevicePatientRecordEntity, IDevicePatientRecordEntity>(a.dpr1, a.pair));
        }

        /// <summary>
        /// An empty DPR collection yields false, since both counts are zero.
        /// </summary>
        private static bool AreDuplicatedDpridExist(ICaseEntity caseEntity)
        {
            var dprIdList = caseEntity.DevicePatientRecords.Select(dpr => dpr.DPRId).ToArray();
            var recordIdList = caseEntity.DevicePatientRecords.Select(dpr => dpr.RecordId).ToArray();

            return dprIdList.Distinct().Count() != dprIdList.Length
                || recordIdList.Distinct().Count() != recordIdList.Length;
        }

        private static void AddDevicePatientRecord(
            ICaseEntity targetCase, IDevicePatientRecordEntity dpr)
        {
            // If the DPR already belongs to the target case, nothing is copied, so the case keeps
            // its own record and events.
            if (object.ReferenceEquals(targetCase, dpr.ParentCase))
            {
                return;
            }

            // Firstly, add DPR
            targetCase.DevicePatientRecords.AddCopy(dpr);

            // Secondly, Add report-linked events.
            var eventsToAdd = from e in dpr.ParentCase.Events.SelectByDprId(dpr.Id)
                              select e;
            // Copies every event that SelectByDprId returns for this DPR's Id, with no filter on
            // event type.
            foreach (var e in eventsToAdd)
            {
                targetCase.Events.AddCopy(e);
            }
        }

        private static TimeSpan? GetMergeableTimeAdjustmentFromDays(double days)
        {
            // Returns null when the magnitude of days is at or below the threshold, so a zero
            // adjustment gives no TimeSpan.
            return Math.Abs(days) > 4.94e-322 ? TimeSpan.FromDays(days) : (TimeSpan?)null;
        }

        private static IEnumerable<ICaseEventEntity> SelectMergeableDprEvents(IDevicePatientRecordEntity dpr)
        {
            // Leaves out eIEARpt events that are bound to exactly one report. eIEARpt events with
            // any other number of bindings are kept.
            return from e in dpr.ParentCase.Events.SelectByDprId(dpr.Id)
                   where !(e.Type == ObroRo.Interop.LifenetInterfaceDefs.EventType.eIEARpt && e.ReportBindings.Count == 1)
                   select e;
        }

        /// <summary>
        /// targetDprGetter resolves the destination DPR from whichever case the action is applied
        /// to.
        /// </summary>
        private static IEnumerable<IMergeAction> ProcessReports(Func<ICaseEntity, IDevicePatientRecordEntity> targetDprGetter,
            IDevicePatientRecordEntity dpr1, IDevicePatientRecordEntity dpr2,
            IEnumerable<Tuple<IReportEntity, IReportEntity>> pairedReports,
            Dictionary<ReferencingEntityId, ReferencingEntityId> entityIdMap)
        {
            // Reports in neither pair, from both DPRs, are copied whole. The flag marks whether a
            // report comes from dpr1.
            var sourceReports = dpr1.Reports.Except(pairedReports.Select(p => p.Item1))
                .Concat(dpr2.Reports.Except(pairedReports.Select(p => p.Item2)));
            var mergeActionsOfUnpairedReports =
                from report in sourceReports
                select new InternalMergeAction(c => AddReport(targetDprGetter(c), report),
                    object.ReferenceEquals(report.ParentDevicePatientRecord, dpr1));
            // Paired reports are merged field by field through ProcessEveryCprField. Their actions
            // follow the unpaired-report actions in the result.
            var mergeActionsOfPairedReports =
                from p in pairedReports
                from a in ProcessEveryCprField(targetDprGetter, p.Item1, p.Item2, pairedReports, entityIdMap)
                select a;

            return mergeActionsOfUnpairedReports.Concat(mergeActionsOfPairedReports);
        }
    }
}
