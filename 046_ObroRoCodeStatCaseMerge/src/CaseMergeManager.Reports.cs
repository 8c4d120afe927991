/*
 * Pairs the reports of two device patient records and merges each pair into a target report during
 * a case merge. SelectPairedReports matches each report of the first record with the first
 * same-type report of the second that AreReportsMergeable accepts. A match needs equal type,
 * combined flag, start device time and primary event id, and for combined reports, matching
 * secondary reports checked recursively. MergeReports maps both source ids to the target in the
 * shared entityIdMap, then copies data from the prioritized side through CopyReportData.
 * ProcessCpr builds a hidden composite action for CPR annotations and data and picks its
 * resolution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStat.CaseMerge.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.CSS.ToolBox.Collections;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.CaseMerge
{
    public static partial class CaseMergeManager
    {
        private static IEnumerable<Tuple<IReportEntity, IReportEntity>> SelectPairedReports(
            IDevicePatientRecordEntity dpr1, IDevicePatientRecordEntity dpr2)
        {
            // Grouping the second record's reports by type lets each first-record report scan only
            // same-type candidates; a type missing from the second record yields null and is
            // dropped below.
            var reportsByType2 = dpr2.Reports.GroupBy(r => r.Type).ToDictionary(g => g.Key, g => g);
            // The query is lazy and runs again on every enumeration. Each first-record report gets
            // at most one partner, and chosen candidates are not removed, so one second-record
            // report can match several first-record reports.
            return dpr1.Reports
                .Select(r1 => new { r1, reportsOfTheType2 = reportsByType2.TryGetValueOrDefault(r1.Type) })
                .Where(a => a.reportsOfTheType2 != null)
                .Select(a => new { a.r1, r2 = a.reportsOfTheType2.FirstOrDefault(r2 => AreReportsMergeable(a.r1, r2)) })
                .Where(a => a.r2 != null)
                .Select(a => new Tuple<IReportEntity, IReportEntity>(a.r1, a.r2));
        }

        private static bool AreReportsMergeable(IReportEntity report1, IReportEntity report2)
        {
            // Start device times must compare as Common; any prioritized or other result rejects
            // the pair.
            if (report1.Type != report2.Type ||
                report1.IsCombinedReport != report2.IsCombinedReport ||
                GenericFieldComparer.CompareFields(report1.GetReportStartDeviceTime(), report2.GetReportStartDeviceTime()) != ComparisonResult.Common)
            {
                return false;
            }

            var primaryEvent1 = report1.GetPrimaryEvent();
            // A report without a primary event uses Constants.EmptyPersistentEntityId, so two
            // reports that both lack one pass the id check below.
            int primaryEventId1 = primaryEvent1 != null ? primaryEvent1.DeviceEventId : Constants.EmptyPersistentEntityId;
            var primaryEvent2 = report2.GetPrimaryEvent();
            int primaryEventId2 = primaryEvent2 != null ? primaryEvent2.DeviceEventId : Constants.EmptyPersistentEntityId;

            if (primaryEventId1 != primaryEventId2)
            {
                return false;
            }

            if (report1.IsCombinedReport)
            {
                var secondaryReports1 = report1.SelectSecondaryReports();
                var secondaryReports2 = report2.SelectSecondaryReports();

                // Counts must be equal, and every secondary report of the first needs some
                // mergeable report in the second. The check runs one way only: [A, A] against [A,
                // B] passes when only the A reports are mergeable.
                if (secondaryReports1.Length != secondaryReports2.Length ||
                    secondaryReports1.Any(r1 => !secondaryReports2.Any(r2 => AreReportsMergeable(r1, r2))))
                {
                    return false;
                }
            }

            return true;
        }

        private static void AddReport(IDevicePatientRecordEntity targetDpr, IReportEntity reportToAdd)
        {
            // A report already owned by the target record needs no copy and no event copies.
            if (ReferenceEquals(targetDpr, reportToAdd.ParentDevicePatientRecord))
            {
                return;
            }

            targetDpr.Reports.AddCopy(reportToAdd);

            // Copy also all CPR events linked to this report
            foreach (var cprEvent in SelectReportCprEvents(reportToAdd).ToArray())
            {
                var newCprEvent = targetDpr.ParentCase.Events.AddCopy(cprEvent);
                // The copied events still carry the source record's id until it is replaced with
                // the target record's id here.
                newCprEvent.DevicePatientRecordId = targetDpr.Id;
            }
        }

        private static void MergeReports(IReportEntity targetReport, IReportEntity report1, IReportEntity report2,
            ComparisonResult comparisonResult,
            Dictionary<ReferencingEntityId, ReferencingEntityId> entityIdMap)
        {
            // Both source ids are mapped before the switch, so references are redirected even when
            // no data is copied.
            entityIdMap[report1.Id] = targetReport.Id;
            entityIdMap[report2.Id] = targetReport.Id;

            switch (comparisonResult)
            {
                case ComparisonResult.Common:
                    // On Common, data is copied from report1 only when the target is a third
                    // report, since the source data is the same on both sides.
                    if (!ReferenceEquals(targetReport, report1) && !ReferenceEquals(targetReport, report2))
                    {
                        CopyReportData(targetReport, report1);
                    }
                    break;

                case ComparisonResult.FirstCasePrioritized:
                    CopyReportData(targetReport, report1);
                    break;

                case ComparisonResult.SecondCasePrioritized:
                    CopyReportData(targetReport, report2);
                    break;

                default:
                    // Any other ComparisonResult value is rejected.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static void CopyReportData(IReportEntity target, IReportEntity source)
        {
            if (ReferenceEquals(target, source))
            {
                return;
            }

            // The episode reference is disposed once its value has been handed to the target.
            using (var pdoReference = source.CreateDeviceEpisodeReference())
            {
                target.SetDeviceEpisode(pdoReference.Value, false);
            }

            target.HasAudio = source.HasAudio;
            target.Status = source.Status;

            target.PrimaryEventId = source.PrimaryEventId;
            target.OriginReportId = source.OriginReportId;
            target.SecondaryReportBindings = source.SecondaryReportBindings;
        }

        private static ComparisonResult CompareDeviceEpisodes(IDeviceEpisode pdo1, IDeviceEpisode pdo2)
        {
            int compareResult;
            // The episode comparison comes back through the out parameter. A negative value
            // favours the second episode and a positive value the first.
            pdo1.Compare(pdo2, out compareResult);

            if (compareResult < 0)
            {
                return ComparisonResult.SecondCasePrioritized;
            }

            if (compareResult > 0)
            {
                return ComparisonResult.FirstCasePrioritized;
            }

            return ComparisonResult.Common;
        }

        private static IMergeAction ProcessCpr(string category, Func<ICaseEntity, IReportEntity> targetReportGetter,
            IReportEntity report1, IReportEntity report2,
            IEnumerable<Tuple<IReportEntity, IReportEntity>> pairedReports,
            Dictionary<ReferencingEntityId, ReferencingEntityId> entityIdMap)
        {
            bool case1CprEventsRemoved, case2CprEventsRemoved;
            // The out flags record whether CPR events were removed from each case, and they drive
            // the resolution below.
            var cprEventsField = ProcessCaseEventsAsSingleBatch(category, "[CPRAnnotations]",
                SelectReportCprEvents(report1), SelectReportCprEvents(report2), pairedReports, entityIdMap,
                out case1CprEventsRemoved, out case2CprEventsRemoved);

            bool case1CprDataRemoved, case2CprDataRemoved;
            var cprDataField = ProcessCPRData(category, "[CPRData]", targetReportGetter, report1, report2,
                out case1CprDataRemoved, out case2CprDataRemoved);

            var compositeAction = new CompositeMergeAction(category, LocalizableStrings.FieldLabelCPRAnnotations,
                LocalizableStrings.NonDisplayableValue, LocalizableStrings.NonDisplayableValue,
                new[] { cprEventsField, cprDataField })
            {
                // The composite carries only non-displayable values, so it stays out of comparison
                // views.
                IsHiddenFromComparisonViews = true
            };

            // A removal on one side only makes that side win, for example events removed from case
            // 1 only giving TakeFromFirstCase. With removals on both sides, no branch matches and
            // Resolution is not set here.
            if ((case1CprEventsRemoved || case1CprDataRemoved) && !case2CprEventsRemoved && !case2CprDataRemoved)
            {
                compositeAction.Resolution = Resolution.TakeFromFirstCase;
            }
            else if ((case2CprEventsRemoved || case2CprDataRemoved) && !case1CprEventsRemoved && !case1CprDataRemoved)
            {
                compositeAction.Resolution = Resolution.TakeFromSecondCase;
            }
            else if (case1CprEventsRemoved == false && case2CprEventsRemoved == false && case1CprDataRemoved == false)
            {
                using (var pdoReference1 = report1.CreateDeviceEpisodeReference())
                using (var pdoReference2 = report2.CreateDeviceEpisodeReference())
                {
                    switch (CompareDeviceEpisodes(pdoReference1.Value, pdoReference2.Value))
                    {
                        case ComparisonResult.FirstCasePrioritized:
                            compositeAction.Resolution = Resolution.TakeFromFirstCase;
                            break;

                        case ComparisonResult.SecondCasePrioritized:
                            compositeAction.Resolution = Resolution.TakeFromSecondCase;
                            break;

                        case ComparisonResult.Common:
                            // When the episodes tie, the report with the higher CDAC algorithm
                            // version wins, so version 3 against 2 gives TakeFromFirstCase. Equal
                            // versions, or CPR data missing on either side, give Indifferent.
                            if (report1.HasCPRData && report2.HasCPRData)
                            {
                                var version1 = report1.CPRData.CVDACResult.CDACAlgorithmVersion;
                                var version2 = report2.CPRData.CVDACResult.CDACAlgorithmVersion;

                                compositeAction.Resolution = version1 > version2 ? Resolution.TakeFromFirstCase :
                                    version1 < version2 ? Resolution.TakeFromSecondCase : Resolution.Indifferent;
                            }
                            else
                            {
                                compositeAction.Resolution = Resolution.Indifferent;
                            }
                            break;
                    }
                }
            }

            return compositeAction;
        }
    }
}
