using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.CaseMerge.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors;
using ObroRo.Interop.CprAnalysis;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;

namespace ObroRo.CodeStat.CaseMerge
{
    /// <summary>
    /// Exposes methods for case merge business logic services
    /// </summary>
    public static partial class CaseMergeManager
    {
        #region Event sets comparison division algorithms

        /// <summary>
        /// Builds one hidden composite action for two event sets. It holds a merge action per
        /// paired event, plus a single choice over the unpaired events when either side has any.
        /// Events on neither list are left untouched.
        /// </summary>
        private static ICaseField ProcessCaseEventsAsSingleBatch(
            string category,
            string fieldLabel,
            IEnumerable<ICaseEventEntity> events1,
            IEnumerable<ICaseEventEntity> events2,
            IEnumerable<Tuple<IReportEntity, IReportEntity>> pairedReports,
            Dictionary<ReferencingEntityId, ReferencingEntityId> entityIdMap,
            out bool userEventsFound1,
            out bool userEventsFound2)
        {
            // Select paired events
            var pairedEvents = SelectPairedEvents(events1, events2).ToArray();

            // Merge paired events: Report-level comparison
            var allCaseEventsMergeActions =
                pairedEvents
                    .Select(p => new {p.Item1, p.Item2, Action = ProcessPairedCaseEvents(category, p.Item1, p.Item2, pairedReports, entityIdMap)})
                    .Select(a => new {a.Item1, a.Item2, a.Action, isAutoCreatedEvent1 = IsAutomaticallyCreated(a.Item1), isAutoCreatedEvent2 = IsAutomaticallyCreated(a.Item2)})
                    .ToArray();
            // A paired event left unresolved can't be pinned to one side, so both flags get the
            // same value. The unique-event checks below can only raise them further.
            userEventsFound1 = userEventsFound2 = allCaseEventsMergeActions.Any(a => !a.Action.IsResolved);

            var fieldMergeActions =
                allCaseEventsMergeActions
                    .Select(a => a.Action)
                    .ToList();

            // Find event source cases with unique events
            var uniqueEvents1 = events1
                .Except(pairedEvents.Select(p => p.Item1))
                .ToArray();
            var uniqueEvents2 = events2
                .Except(pairedEvents.Select(p => p.Item2))
                .ToArray();
            // The unique-events choice is offered only when at least one side has an unpaired
            // event. With none, the composite holds the paired actions alone.
            if (uniqueEvents1.Length + uniqueEvents2.Length > 0)
            {
                // Events flagged as automatically created don't count as user events. A side whose
                // unpaired events are all automatic keeps the flag it got from the paired events.
                userEventsFound1 |= uniqueEvents1.Any(e => !IsAutomaticallyCreated(e));
                userEventsFound2 |= uniqueEvents2.Any(e => !IsAutomaticallyCreated(e));
                Action<ICaseEntity, IEnumerable<ICaseEventEntity>, IEnumerable<ICaseEventEntity>>
                    replaceEvents = (c, eventsToDelete, eventsToAdd) =>
                                              {
                                                  // Deletion runs before addition, as the comment
                                                  // inside explains. Swapping the two loops would let
                                                  // AddCaseEvent skip events it finds already present.
                                                  foreach (var caseEvent in eventsToDelete)
                                                  {
                                                      // AddCaseEvent(...) method checks if event with target device event id is already 
                                                      // added and we should delete unique events from the target case to avoid the check
                                                      DeleteCaseEvent(c, caseEvent);
                                                  }
                                                  foreach (var caseEvent in eventsToAdd)
                                                  {
                                                      // No need for explicit event id check, it is done in AddCaseEvent(..) method internally
                                                      AddCaseEvent(c, caseEvent);
                                                  }
                                              };
                fieldMergeActions.Add(
                    new FieldMergeAction(
                        category,
                        "[UniqueEvents]",
                        uniqueEvents1,
                        uniqueEvents2,
                        ComparisonResult.Discrepant,
                        c =>
                        {
                            // Choosing case 1 removes case 2's unique events from the target and
                            // adds case 1's in their place.
                            replaceEvents(c, uniqueEvents2, uniqueEvents1);
                        },
                        c =>
                        {
                            // Choosing case 2 is the mirror image: case 1's unique events are
                            // removed and case 2's are added.
                            replaceEvents(c, uniqueEvents1, uniqueEvents2);
                        }
                        ));
            }

            // Return composite merge action
            return new CompositeMergeAction(
                category,
                fieldLabel,
                LocalizableStrings.NonDisplayableValue,
                LocalizableStrings.NonDisplayableValue,
                fieldMergeActions)
                {IsHiddenFromComparisonViews = true};
        }

        /// <summary>
        /// Determines event division between files for case merge resolution
        /// </summary>
        /// <param name="caseEvent">Event to compare</param>
        /// <returns>Whether the event was created by automatic analysis process</returns>
        private static bool IsAutomaticallyCreated(ICaseEventEntity caseEvent)
        {
            // An event with no such value is treated as user-created.
            return caseEvent.GetBooleanEventValueOrDefault(EventValue.EvBApertusEvent, false);
        }

        private static IEnumerable<ICaseEventEntity> SelectReportCprEvents(IReportEntity report)
        {
            // Only lead-status events bound to exactly one report are selected. Events shared with
            // another report are excluded.
            return
                report
                    .SelectBoundEvents()
                    .Where(e => e.Type == EventType.EvtLeadStatus && e.ReportBindings.Count == 1);
        }

        #endregion

        #region Data comparison algorithms

        /// <summary>
        /// Performs automatically comparison and merge for header fields containing CPR-related data
        /// </summary>
        /// <param name="category">Compared field category</param>
        /// <param name="fieldLabel">Compared field label</param>
        /// <param name="targetReportGetter">Target report getter</param>
        /// <param name="report1">Case report from case 1</param>
        /// <param name="report2">Case report from case 2</param>
        private static ICaseField ProcessCPRData(
            string category,
            string fieldLabel,
            Func<ICaseEntity, IReportEntity> targetReportGetter,
            IReportEntity report1,
            IReportEntity report2, out bool isUserEdited1,
            out bool isUserEdited2)
        {
            // Both reports must agree on having CPR data, or this throws. The comparisons below
            // rely on this and only assert the same for their sub-parts.
            if (report1.HasCPRData != report2.HasCPRData)
                throw new InvalidOperationException();
            if (!report1.HasCPRData)
            {
                isUserEdited1 = isUserEdited2 = false;
                // With no CPR data on either side, the fields are reported as common and merging
                // changes nothing. Both out flags are still assigned.
                return new FieldMergeAction(category, fieldLabel, string.Empty, string.Empty, ComparisonResult.Common, c => { });
            }
            isUserEdited1 = false;
            isUserEdited2 = false;

            // The two comparisons are separate statements, so both always run and both can set the
            // user-edited flags. Folding them into one && would skip the compression check after a
            // CVDAC mismatch.
            var isCvdacSame = CompareCvdac(report1.CPRData, report2.CPRData, ref isUserEdited1, ref isUserEdited2);
            var isTrueCprSame = CompareTrueCprCompressions(report1.CPRData, report2.CPRData, ref isUserEdited1, ref isUserEdited2);
            var comparisonResult = isCvdacSame && isTrueCprSame ? ComparisonResult.Common : ComparisonResult.Discrepant;
            var compositeAction = new CompositeMergeAction(
                category,
                fieldLabel,
                LocalizableStrings.NonDisplayableValue,
                LocalizableStrings.NonDisplayableValue,
                new FieldMergeAction(
                    category,
                    fieldLabel,
                    LocalizableStrings.NonDisplayableValue,
                    LocalizableStrings.NonDisplayableValue,
                    comparisonResult,
                    delegate (ICaseEntity c)
                        {
                            // The choice assigns the chosen source report's CPRData to the target
                            // report.
                            targetReportGetter(c).CPRData = report1.CPRData;
                        },
                    delegate (ICaseEntity c)
                        {
                            targetReportGetter(c).CPRData = report2.CPRData;
                        }),
                new InternalMergeAction(
                    (ICaseEntity c) =>
                        {
                            // Whichever side was chosen, the per-period comments of both cases are
                            // merged into the target's CPRData.
                            targetReportGetter(c).CPRData.ByCPRPeriodComment = 
                                MergeStrings(report1.CPRData.ByCPRPeriodComment, report2.CPRData.ByCPRPeriodComment);
                        },
                    IsFirstStringUnique(report1.CPRData.ByCPRPeriodComment, report2.CPRData.ByCPRPeriodComment)));
            compositeAction.IsHiddenFromComparisonViews = true;
            return compositeAction;
        }

        /// <summary>
        /// Compares CVDAC data for 2 reports
        /// </summary>
        /// <param name="cprData1">Data set 1</param>
        /// <param name="cprData2">Data set 2</param>
        /// <param name="userCVFound1">Specifies whether user-added CV has been found in data set 1 (return value)</param>
        /// <param name="userCVFound2">Specifies whether user-added CV has been found in data set 2 (return value)</param>
        /// <returns>Comparison result</returns>
        private static bool CompareCvdac(ICPRDataEntity cprData1, ICPRDataEntity cprData2, ref bool userCVFound1, ref bool userCVFound2)
        {
            // This check is active only in debug builds.
            System.Diagnostics.Debug.Assert(cprData1.HasCVDACResult == cprData2.HasCVDACResult);
            if (!cprData1.HasCVDACResult)
                return true;
            // Compare samples
            var samplePoints1 = cprData1.CVDACResult.CPRSamplePoints;
            var samplePoints2 = cprData2.CVDACResult.CPRSamplePoints;

            // Samples count difference indicates the need for sample recalculation
            samplePoints1.Trim();
            samplePoints2.Trim();
            // We need to leave sample point collections in each entity in sync because each entity binds separate copy of this data into a deviceEpisode
            bool isSame = samplePoints1.Count == samplePoints2.Count;
            // Points are compared by position and the loop stops at the first mismatch. Counts of
            // 4 and 4 with the third point different give false.
            for (int i = 0; isSame && i < samplePoints1.Count; i++)
            {
                if (samplePoints1[i] != samplePoints2[i])
                {
                    isSame = false;
                    break;
                }
            }
            // The user-edited flags are raised only when the data differs. |= keeps a true value
            // already set by an earlier comparison.
            if (!isSame)
            {
                userCVFound1 |= samplePoints1.IsEditedByUser();
                userCVFound2 |= samplePoints2.IsEditedByUser();
            }
            return isSame;
        }

        private static bool CompareTrueCprCompressions(ICPRDataEntity cprData1, ICPRDataEntity cprData2, ref bool userEditedCFound1, ref bool userEditedCFound2)
        {
            System.Diagnostics.Debug.Assert(cprData1.HasTrueCPRData == cprData2.HasTrueCPRData);
            if (!cprData1.HasTrueCPRData)
                return true;
            // Compare samples
            var compressions1 = cprData1.TrueCPRCompressions;
            var compressions2 = cprData2.TrueCPRCompressions;

            // Discrepancy in compression count indicates the need for compression recalculation
            compressions1.Sort();
            compressions2.Sort();
            // We need to leave compression collections in each entity in sync because each entity binds separate copy of this data into a deviceEpisode
            bool isSame = compressions1.Count == compressions2.Count;
            for (int i = 0; isSame && i < compressions1.Count; i++)
            {
                // Each pair is compared by entity contents, not by reference.
                if (EntityHelper.CompareEntities(compressions1[i], compressions2[i]) != ComparisonResult.Common)
                {
                    isSame = false;
                    break;
                }
            }
            if (!isSame)
            {
                userEditedCFound1 |= compressions1.IsEditedByUser();
                userEditedCFound2 |= compressions2.IsEditedByUser();
            }
            return isSame;
        }

        private static IMergeAction ProcessCaseNotes(ICaseEntity case1, ICaseEntity case2)
        {
            return new InternalMergeAction(
                    delegate(ICaseEntity c)
                        {
                            // The notes of both cases are merged first. A line with the current
                            // time and the session user's full name is then appended.
                            var notesParts = MergeStrings(case1.Notes, case2.Notes);
                            var postfix = string.Format(LocalizableStrings.CaseNotesMergeCommentFormatString,
                                DateTime.Now, case1.RepositorySession.UserFullName);
                            c.Notes = MergeStrings(notesParts, postfix);
                        },
                    IsFirstStringUnique(case1.Notes, case2.Notes));

        }

        private static IMergeAction ProcessCaseStatus(ICaseEntity case1, ICaseEntity case2)
        {
            // Equal statuses are kept. Any mismatch puts the merged case into Updated.
            return new InternalMergeAction(c => c.Status = case1.Status == case2.Status ? case1.Status : CaseStatus.Updated, false);
        }

        /// <summary>
        /// If one report is Audio and the other is Continuous and they are part of the same event,
        /// copies the Audio data into the Continuous report and deletes the Audio
        /// </summary>
        /// <param name="caseEntity"></param>
        private static void MergeContinuousWithAudio(ICaseEntity caseEntity)
        {
            // Reports from every device patient record are gathered first. The reference check
            // below spans the whole case, not just one record.
            var reports = caseEntity.DevicePatientRecords.SelectMany(dpr => dpr.Reports).ToArray();
            foreach (IDevicePatientRecordEntity dpr in caseEntity.DevicePatientRecords)
            {
                // Examine each Continuous report 
                var continuousReports = dpr.Reports.Where(r => r.Type == ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE).ToArray();
                foreach (var continuous in continuousReports)
                {
                    // If there's a corresponding Audio in the same device patient record, merge them
                    // Note that this `merging` will put the Audio data into the Continuous (out of logical consideration)
                    var audio =
                        continuous.ParentDevicePatientRecord.Reports
                            .Where(r => r.Type == ReportType.REPORT_TYPE_AUDIT)
                            .FirstOrDefault();
                    // The audio report is merged and deleted only when no report in the case has
                    // it as origin or as a secondary binding. Deleting a report that is still
                    // referenced would leave those references pointing at nothing.
                    if (audio != null &&
                        reports.All(r =>
                                    r.OriginReportId != audio.Id &&
                                    r.SecondaryReportBindings.All(b => b.ReportId != audio.Id)))
                    {
                        MergeContinuousWithAudio(continuous, audio);
                    }
                }
            }
        }

        /// <summary>
        /// Moves one audio report's stream into a continuous report and deletes the audio report
        /// with the events bound only to it. Nothing is changed when the continuous report already
        /// has audio.
        /// </summary>
        private static void MergeContinuousWithAudio(IReportEntity continuous, IReportEntity audio)
        {
            // Error prone, but we're going to unbind primary events from the Continuous report if...
            // There's an audio report and if the primary event (from the Audio) has the same partition data as a potential
            // Continuous report (does the Audio event include the entirety of the Continuous event?
            // and, if the Continuous contains the Audio event, (if neither, there's no match, at all)
            // the Audio has audio data and the Continuous doesn't
            var continuousDeviceEpisode = continuous.CreateDeviceEpisodeReference();
            // The finally disposes whichever continuous reference is current, including the one
            // reacquired after the temp copy is made.
            try
            {
                if (continuousDeviceEpisode.Value.Report().AudioStatus == AudioStatus.AudioStatus_Available)
                {
                    return;
                }

                using (var audioDeviceEpisode = audio.CreateDeviceEpisodeReference())
                {
                    var primaryEvent = audio.GetPrimaryEvent();
                    // With no primary event, or no numerical ID on it, the partition is 0 and no
                    // merge happens. Only partition 1 is merged.
                    var partition = primaryEvent != null ? primaryEvent.GetInt32EventValueOrDefault(EventValue.EvnNumericalID, 0) : 0;
                    // Always merge the Audio into the continuous (so we've kept all of the calculated data),
                    //  when strictly speaking the Continuous would be better for internal logical consistency.
                    if (partition != 1 || audioDeviceEpisode.Value.Report().AudioStatus == AudioStatus.AudioStatus_NotAvailable)
                    {
                        return;
                    }
                    // Don't edit the files that we don't control -- prepare PDO for stream writing
                    PreparePdoForStreamWriting(continuous);

                    // During case merges, the AudioStream in the Continuous deviceEpisodeAccessor is read-only. By
                    // disposing, we force the accessor to be newly acquired from the file (and read-write in this case).
                    continuousDeviceEpisode.Dispose();

                    // Create a new deviceEpisodeAccessor to force acquiring it from the file.
                    continuousDeviceEpisode = continuous.CreateDeviceEpisodeReference();
                    // Copy the Audio data into the Continuous Recording-Length updated report
                    audioDeviceEpisode.Value.Report().CopyAudioStreamTo(continuousDeviceEpisode.Value.Report().AudioStream(), - 1);
                    // The status is copied after the stream, so the continuous report is marked as
                    // having audio only once the data is in place.
                    continuousDeviceEpisode.Value.Report().AudioStatus = audioDeviceEpisode.Value.Report().AudioStatus;
                    continuousDeviceEpisode.MarkAsChanged();

                    // Update the Continuous report's HasAudio flag
                    continuous.HasAudio = true;

                    // We're deleting the Audio, so be sure to unlink it from any owned events!
                    audio.PrimaryEventId = ReferencingEntityId.Empty;

                    // Remove all events and constituent bindings that are bound to only the Audio report
                    foreach (ICaseEventEntity audioEvent in audio.SelectBoundEvents())
                    {
                        if (audioEvent.ReportBindings.Count == 1)
                        {   // Delete events that are ONLY bound to the Audio event
                            audioEvent.ParentCase.Events.Delete(audioEvent);
                        }
                        else
                        {   // Unbind events that are also bound to other reports besides the Audio
                            audioEvent.ReportBindings.Delete(audio.Id);
                        }
                    }

                    // Delete the Audio
                    audio.ParentDevicePatientRecord.Reports.Delete(audio);
                }
            }
            finally
            {
                // On an early return this disposes the first reference. After the merge it
                // disposes the reacquired one.
                continuousDeviceEpisode.Dispose();
            }
        }

        /// <summary>
        /// Copies the report's device episode to a temp file from the case data accessor and binds
        /// the report to that copy, marked as changed. Later stream writes go to the copy, not the
        /// original file.
        /// </summary>
        private static void PreparePdoForStreamWriting(IReportEntity report)
        {
            var tempPdoFileName = report.RepositorySession.CaseDataAccessor.GetDeviceEpisodeTempFileName(report);
            report.GetDeviceEpisodeAccessor().SaveCopy(tempPdoFileName);
            // This is a COM class. It is loaded from the copy just saved, so it starts with the
            // same content as the current episode.
            var tempPdo = new DeviceEpisodeClass();
            tempPdo.LoadEx(tempPdoFileName, false, false);
            report.SetDeviceEpisode(
                new DeviceEpisodeFileAccessor(tempPdoFileName, tempPdo, true),
                /*markAsChanged*/ true);
        }
        #endregion
    }
}
