/*
 * Tests the case merge flow. CaseMergeManager.MergeCases compares two in-memory cases and returns
 * a context whose fields each carry a Resolution. The test sets the fields still unresolved,
 * checks CanMerge, and then calls Merge, which writes the chosen values into a target case. Cases
 * come from NewCase on a TestData session, and tests that merge two cases build both in one
 * session. The tests also cover joined notes, a device-held patient ID, responders paired by
 * vehicle, refused or repeated merges, and cases MergeCases will not accept.
 */
using System;
using System.Linq;
using ObroRo.CodeStat.CaseMerge;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// Merging two cases (046): CaseMergeManager.MergeCases lists the fields, CaseMergeContext.Merge applies them.
    /// The cases are 021 entities in memory, held by a repository session of TestData.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class CaseMergeTests
    {
        [Fact]
        public void MergeCases_ListsDiscrepantFields_AndAppliesTheChosenResolutions()
        {
            var session = TestData.NewSession(CaseStorageType.CaseStorageFile);
            var case1 = NewCase(session, "Anna", "Berg", "Notes of the first case");
            var case2 = NewCase(session, "Hanna", "Berg", "Notes of the second case");
            case1.Incident.IncidentLocationName = "Main street";
            case2.Incident.IncidentLocationName = "Harbour";
            // Only case2 has a middle name, so that field has a value on one side only and is
            // expected to resolve to the second case without a choice.
            case2.Patient.Name.MiddleName = "Maria";

            var context = CaseMergeManager.MergeCases(case1, case2);

            // Only the two fields whose values differ wait for a choice.
            var discrepant = context.GetFields().Where(f => !f.IsResolved).ToArray();
            // The values are sorted before comparing, so the order of GetFields does not matter;
            // the equal last name "Berg" is not among them.
            Assert.Equal(new[] { "Anna/Hanna", "Main street/Harbour" },
                         discrepant.Select(f => f.FirstValueString + "/" + f.SecondValueString).OrderBy(v => v));
            // A value only the second case holds is taken without asking.
            Assert.Equal(Resolution.TakeFromSecondCase, context.GetFields().Single(f => f.SecondValueString == "Maria").Resolution);
            // CanMerge stays false while either discrepant field lacks a resolution.
            Assert.False(context.CanMerge());

            discrepant.Single(f => f.FirstValueString == "Anna").Resolution = Resolution.TakeFromSecondCase;
            discrepant.Single(f => f.FirstValueString == "Main street").Resolution = Resolution.TakeFromFirstCase;
            Assert.True(context.CanMerge());
            // Merging into case1 makes the first case the target, so its values change only where
            // a field resolves to the second case.
            context.Merge(case1);

            Assert.True(context.HaveCasesBeenMerged);
            Assert.Equal("Hanna", case1.Patient.Name.FirstName);
            Assert.Equal("Maria", case1.Patient.Name.MiddleName);
            Assert.Equal("Main street", case1.Incident.IncidentLocationName);
            // Notes are never offered as a field: both are joined with a newline, first case
            // first, and StartsWith allows further text after them.
            Assert.StartsWith("Notes of the first case" + Environment.NewLine + "Notes of the second case", case1.Notes);
        }

        [Fact]
        public void MergeCases_OfACaseFromADevice_FillsANewTargetCase()
        {
            var session = TestData.NewSession(CaseStorageType.CaseStorageFile);
            var deviceCase = NewCase(session, "Anna", "Berg", "Imported");
            var enteredCase = NewCase(session, "Hanna", "Berg", "Entered");
            enteredCase.Incident.IncidentLocationName = "Harbour";

            var context = CaseMergeManager.MergeCases(deviceCase, enteredCase, false);
            // The single unresolved field is the first name (Anna/Hanna); the location, set only
            // in the entered case, resolves to the second case on its own, as the assertions below
            // check.
            context.GetFields().Single(f => !f.IsResolved).Resolution = Resolution.TakeFromFirstCase;
            // A fresh case from the same session is the target, so both sources are only read.
            var target = TestData.NewCase(session);
            context.Merge(target);

            Assert.Equal("Anna", target.Patient.Name.FirstName);
            Assert.Equal("Berg", target.Patient.Name.LastName);
            Assert.Equal("Harbour", target.Incident.IncidentLocationName);
            Assert.StartsWith("Imported" + Environment.NewLine + "Entered", target.Notes);
            // Unchanged sources.
            Assert.Equal("Hanna", enteredCase.Patient.Name.FirstName);
        }

        [Fact]
        public void MergeCases_TakesThePatientIdItsDeviceRecordHoldsOverATypedOne()
        {
            var session = TestData.NewSession(CaseStorageType.CaseStorageFile);
            var deviceCase = NewCase(session, "Anna", "Berg", null);
            var episode = new DeviceEpisodeClass();
            episode.Patient().PatientID = "P-1";
            // The first case gets a report whose device episode carries patient ID P-1, the same
            // ID typed for that case.
            deviceCase.DevicePatientRecords.CreateNew().Reports.CreateNew(ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY).SetDeviceEpisode(episode, true);
            deviceCase.Patient.UserEnteredPatientId = "P-1";
            var enteredCase = NewCase(session, "Anna", "Berg", null);
            enteredCase.Patient.UserEnteredPatientId = "P-2";

            var context = CaseMergeManager.MergeCases(deviceCase, enteredCase, false);

            // P-1 and P-2 differ, yet the field comes out resolved to the first case rather than
            // waiting for a choice.
            Assert.Equal(Resolution.TakeFromFirstCase, context.GetFields().Single(f => f.FirstValueString == "P-1").Resolution);
        }

        [Fact]
        public void MergeCases_PairsTheRespondersOfOneVehicle_AndMergesThemIntoOne()
        {
            var session = TestData.NewSession(CaseStorageType.CaseStorageFile);
            var case1 = NewCase(session, "Anna", "Berg", null);
            var case2 = NewCase(session, "Anna", "Berg", null);
            // Both cases have Responder1 on vehicle "Medic 7"; Single below fails unless the merge
            // combined them into one responder.
            case1.Incident.Responders.CreateNew(ResponderNumber.Responder1).Vehicle = "Medic 7";
            case2.Incident.Responders.CreateNew(ResponderNumber.Responder1).Vehicle = "Medic 7";

            var context = CaseMergeManager.MergeCases(case1, case2);
            // With equal names and matching responders, no field waits for a choice.
            Assert.True(context.CanMerge());
            context.Merge(case1);

            Assert.Equal("Medic 7", case1.Incident.Responders.Single().Vehicle);
        }

        [Fact]
        public void Merge_IsRefusedWhileAFieldIsUnresolved_AndRunsOnlyOnce()
        {
            var session = TestData.NewSession(CaseStorageType.CaseStorageFile);
            var context = CaseMergeManager.MergeCases(NewCase(session, "Anna", "Berg", null), NewCase(session, "Hanna", "Berg", null));
            // The first case is its own target, so the test can check that a refused merge left
            // its name unchanged.
            var target = context.FirstCase;

            // The first-name field is still unresolved here.
            Assert.Throws<InvalidOperationException>(() => context.Merge(target));
            Assert.Equal("Anna", target.Patient.Name.FirstName);

            context.GetFields().Single(f => !f.IsResolved).Resolution = Resolution.TakeFromFirstCase;
            context.Merge(target);
            // A second Merge on the same context throws even though every field is resolved.
            Assert.Throws<InvalidOperationException>(() => context.Merge(target));
        }

        [Fact]
        public void MergeCases_RefusesCasesTheCodeCannotMerge()
        {
            // Cases of two storage types.
            var fileCase = NewCase(TestData.NewSession(CaseStorageType.CaseStorageFile), "Anna", "Berg", null);
            // Each case gets its own session, one file-based and one SQL Server.
            var databaseCase = NewCase(TestData.NewSession(CaseStorageType.SqlServer), "Anna", "Berg", null);
            Assert.Throws<NotSupportedException>(() => CaseMergeManager.MergeCases(fileCase, databaseCase));

            // A case whose two responders share a vehicle.
            var session = TestData.NewSession(CaseStorageType.CaseStorageFile);
            var case1 = NewCase(session, "Anna", "Berg", null);
            case1.Incident.Responders.CreateNew(ResponderNumber.Responder1).Vehicle = "Medic 7";
            case1.Incident.Responders.CreateNew(ResponderNumber.Responder2).Vehicle = "Medic 7";
            // The shared vehicle inside case1 alone makes MergeCases throw; the other case has no
            // responders.
            Assert.Throws<ResuscitationSuiteException>(() => CaseMergeManager.MergeCases(case1, NewCase(session, "Anna", "Berg", null)));
        }

        /// <summary>
        /// Builds a case in the given session with status New, the given names and the given notes.
        /// </summary>
        private static ICaseEntity NewCase(IRepositorySession session, string firstName, string lastName, string notes)
        {
            var caseEntity = TestData.NewCase(session);
            caseEntity.Status = CaseStatus.New;
            caseEntity.Patient.Name.FirstName = firstName;
            caseEntity.Patient.Name.LastName = lastName;
            caseEntity.Notes = notes;
            return caseEntity;
        }
    }
}
