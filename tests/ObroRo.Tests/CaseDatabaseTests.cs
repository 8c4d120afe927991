/*
 * Exercises whole cases in the case database through the path the program takes to reach it: a
 * repository is logged on, sessions are created on the current dispatcher, and every repository is
 * logged off in a finally block. The constructor empties the cases and addresses tables, so each
 * test starts with an empty list and can use counts and Single() on it. One test follows a case
 * from creation through listing, loading, changing and deletion. Two tests use several
 * repositories to show how locks and revisions stop one session from overwriting another's work.
 * The last test imports a generated case file repeatedly to show duplicate detection, the merge of
 * missing values, and the flagging of contradicting imports.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters;
using ObroRo.CodeStat.UI.Controls.CaseList.ViewModels;
using ObroRo.CodeStatDataAccess;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataAccess.Exceptions;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.ImportingService.Common;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ZalleNo;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// Cases in the case database (043 on the SQL Server stand-in, as the program joins it: DatabaseRepository on
    /// the master-database settings, LogOn, CreateSession): a case's life from creation to deletion, the locks and
    /// revisions that keep two sessions from overwriting each other, and the import of case files with its
    /// duplicate detection and merge.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class CaseDatabaseTests : DatabaseTests
    {
        /// <summary>
        /// This is the case's start time: ListCases reports it as AdjustedStartTime, and the
        /// device's power-on time and the drug event are set a few minutes after it.
        /// </summary>
        private static readonly DateTime CallReceived = new DateTime(2021, 3, 4, 9, 55, 0);
        /// <summary>
        /// This is used only as the type of the report-bound event and is checked as that event's
        /// type after loading.
        /// </summary>
        private const EventType Drug = (EventType)50070;

        /// <summary>
        /// The directory name ends in a new GUID, so each instance has its own folder, and Dispose
        /// removes it with its contents.
        /// </summary>
        private readonly string _directory = Path.Combine(Path.GetTempPath(), "CaseDatabaseTests-" + Guid.NewGuid().ToString("N"));

        public CaseDatabaseTests(DatabaseServer server) : base(server)
        {
            Directory.CreateDirectory(_directory);
            // The addresses are cleared too because the first test expects zero address rows once
            // its only case is deleted.
            _server.Sql(_server.CaseDatabase, "DELETE FROM dbo.cases; DELETE FROM dbo.addresses;");
        }

        public override void Dispose()
        {
            base.Dispose();
            Directory.Delete(_directory, true);
        }

        /// <summary>
        /// Each call creates and logs on a new repository. That is how one test gets several
        /// independent users or sessions, and each repository must be logged off by the caller.
        /// </summary>
        private DatabaseRepository LogOn(string userName, string password)
        {
            DatabaseRepository repository = _server.CreateRepository();
            repository.LogOn(userName, password);
            return repository;
        }

        private DatabaseRepository LogOn()
        {
            return LogOn(_server.UserName, _server.UserPassword);
        }

        /// <summary>The filter of 005's case list: all cases, looked for with the text.</summary>
        private static ICaseFilter TextFilter(string text)
        {
            // Index 0 for both filters selects all cases, as the summary says. The text search
            // ignores case, since "berg" finds the patient "Berg".
            var filters = new CaseFiltersViewModel(new PopupRootContextViewModel(), UIPropertyBag.CreateRootBag("CaseDatabaseTests"));
            filters.SelectedPrimaryFilterIndex = 0;
            filters.SelectedSecondaryFilterIndex = 0;
            filters.TextSearchCriteria = text;
            return new StaticCaseFilterAdapter(filters);
        }

        /// <summary>
        /// The persistent id is read after the save, which is when the new case gets it.
        /// </summary>
        private static int SaveNewCase(IDatabaseRepositorySession session, string lastName)
        {
            ICaseEntity created = session.CreateNewCase();
            created.Patient.Name.LastName = lastName;
            session.CaseDataAccessor.SaveCase(created, false);
            return created.Id.Persistent;
        }

        /// <summary>
        /// A case file with a device patient record and no episode: 043 caches uploaded episodes in the temporary storage
        /// of the services registered first in the process, which the services a later test class registers may remove.
        /// </summary>
        private string MakeCaseFile()
        {
            // The XML sets the device patient record id "DPR1", the incident "INC-7" and the
            // patient Ann Lee; the import test checks these values and uses the record id to find
            // cognate cases.
            var caseFile = new CaseFileClass();
            caseFile.XML.Data =
                "<LifeNetCase Reviewed=\"No\" Version=\"10.0\" Type=\"EMS\">" +
                "<Device Type=\"LP15\"><DeviceID>D1</DeviceID><DeviceSN>SN9</DeviceSN>" +
                "<DPR><DevicePatientRecordID>DPR1</DevicePatientRecordID><TimeStamp><DT>20210304 10:00:00</DT></TimeStamp></DPR></Device>" +
                "<Incident><IncidentID>INC-7</IncidentID></Incident>" +
                "<Patient><PatientID>P-1</PatientID><PersonName><First>Ann</First><Last>Lee</Last></PersonName></Patient>" +
                "</LifeNetCase>";
            // The file name is fixed, so a second call in the same test overwrites the earlier
            // file.
            string path = Path.Combine(_directory, "case.sysalio");
            caseFile.SaveAs(path, true);
            return path;
        }

        private static void SetFirstName(IDatabaseRepositorySession session, int caseId, string firstName)
        {
            // The case is loaded with a lock so that the save is accepted.
            using (ICaseEntity stored = session.CaseDataAccessor.LoadCase(caseId, EntityLoadMode.WritableWithLock))
            {
                stored.Patient.Name.FirstName = firstName;
                session.CaseDataAccessor.SaveCase(stored, false);
            }
        }

        /// <summary>Imports the case of a case file into the case database as 005's import does; false for a duplicate.</summary>
        private static bool Import(IDatabaseRepositorySession session, string caseFile)
        {
            // The file goes through ConverterSelector before it is opened as a case file. The case
            // entity from that file session is what ImportCase stores or rejects.
            using (var sysalioFile = new SYSALIOFile(ConverterSelector.Convert(new FileInfo(caseFile)), true))
            using (var fileSession = new CaseFileRepository(null).OpenCase(Dispatcher.CurrentDispatcher, sysalioFile.CaseFile, true, true, true))
            {
                return session.ImportCase(fileSession.CaseEntity);
            }
        }

        [Fact]
        public void ACaseIsSavedListedLoadedWithItsPartsChangedAndDeleted()
        {
            DatabaseRepository repository = LogOn();
            try
            {
                IDatabaseRepositorySession session = repository.CreateSession(Dispatcher.CurrentDispatcher);
                ICaseEntity created = session.CreateNewCase();
                created.Patient.Name.FirstName = "Anna";
                created.Patient.Name.LastName = "Berg";
                created.Patient.UserEnteredPatientId = "P-100";
                created.Incident.UserEnteredIncidentId = "I-100";
                created.Incident.IncidentEvents.CreateNew(EventType.CallReceived).DateTime = CallReceived;
                created.Incident.Responders.CreateNew(ResponderNumber.Responder1).Vehicle = "Medic 7";
                IDevicePatientRecordEntity record = created.DevicePatientRecords.CreateNew();
                record.DPRId = "DPR-100";
                record.DeviceModel = DeviceModel.LP15;
                record.PowerOnDeviceTime = CallReceived.AddMinutes(8);
                IReportEntity report = record.Reports.CreateNew(ReportType.REPORT_TYPE_TWELVE_LEAD);
                created.Events.CreateNewReportBound(Drug, report, CallReceived.AddMinutes(9));
                created.Comments.CreateNew().CommentText = "Reviewed at the station";
                session.CaseDataAccessor.SaveCase(created, false);
                int caseId = created.Id.Persistent;

                // A case found by the text filter has its summary fields filled from the saved
                // case without the full case being loaded.
                ICaseSummaryEntity listed = session.ListCases(TextFilter("berg")).Cast<ICaseSummaryEntity>().Single();
                Assert.Equal(caseId, listed.CasePersistentId);
                Assert.Equal("Anna", listed.PatientFirstName);
                Assert.Equal("P-100", listed.UserEnteredPatientId);
                Assert.Equal("I-100", listed.UserEnteredIncidentId);
                Assert.Equal(CallReceived, (DateTime)listed.AdjustedStartTime);
                Assert.Empty(session.ListCases(TextFilter("Lund")).Cast<ICaseSummaryEntity>());
                Assert.Equal(CaseStatus.New, session.LoadCaseSummary(caseId).Status);
                int total, newCases, needsAssistance;
                // Right after the first save the counts are one case in total, one new and none
                // needing assistance.
                session.GetCaseCountByStatus(out total, out newCases, out needsAssistance);
                Assert.Equal(new[] { 1, 1, 0 }, new[] { total, newCases, needsAssistance });

                using (ICaseEntity loaded = session.CaseDataAccessor.LoadCase(caseId, EntityLoadMode.WritableWithLock))
                {
                    Assert.Equal("Berg", loaded.Patient.Name.LastName);
                    Assert.Equal("I-100", loaded.Incident.UserEnteredIncidentId);
                    Assert.Equal("Medic 7", loaded.Incident.Responders.Cast<IResponderEntity>().Single().Vehicle);
                    IDevicePatientRecordEntity loadedRecord = loaded.DevicePatientRecords.Single();
                    Assert.Equal("DPR-100", loadedRecord.DPRId);
                    Assert.Equal(ReportType.REPORT_TYPE_TWELVE_LEAD, loadedRecord.Reports.Single().Type);
                    Assert.Equal(Drug, loaded.Events.Single().Type);
                    Assert.Equal("Reviewed at the station", loaded.Comments.Cast<ICaseCommentEntity>().Single().CommentText);

                    loaded.Patient.Name.FirstName = "Hanna";
                    loaded.Notes = "Second look";
                    // After this second save the status changes from New to Updated. Once the
                    // using block ends, the summary shows no locking user.
                    session.CaseDataAccessor.SaveCase(loaded, true);
                }

                ICaseSummaryEntity changed = session.LoadCaseSummary(caseId);
                Assert.Equal("Hanna", changed.PatientFirstName);
                Assert.Equal("Second look", changed.Notes);
                Assert.Equal(CaseStatus.Updated, changed.Status);
                Assert.False(changed.LockingUserId.HasValue);

                // After deletion, both loading the summary and deleting again throw
                // EntityDoesNotExistException, and the case's address rows are gone as well.
                session.DeleteCase(caseId);
                Assert.Throws<EntityDoesNotExistException>(() => session.LoadCaseSummary(caseId));
                Assert.Throws<EntityDoesNotExistException>(() => session.DeleteCase(caseId));
                Assert.Empty(session.ListCases().Cast<ICaseSummaryEntity>());
                Assert.Equal("0", _server.Sql(_server.CaseDatabase, "SELECT count(*) FROM dbo.addresses").Trim());
            }
            finally
            {
                repository.LogOff();
            }
        }

        [Fact]
        public void ACaseOpenForEditIsRefusedToOtherSessionsUntilItsLockIsReleased()
        {
            // A second login with read-write rights lets the test compare a foreign lock held by
            // the same user with one held by another user.
            _server.AddUser("second", "second's password", (int)DatabaseAccessLevel.ReadWrite, _server.CaseDatabase);
            DatabaseRepository editor = LogOn(), sameUser = LogOn(), otherUser = LogOn("second", "second's password");
            try
            {
                IDatabaseRepositorySession editing = editor.CreateSession(Dispatcher.CurrentDispatcher);
                IDatabaseRepositorySession sameUserSession = sameUser.CreateSession(Dispatcher.CurrentDispatcher);
                IDatabaseRepositorySession otherUserSession = otherUser.CreateSession(Dispatcher.CurrentDispatcher);
                int caseId = SaveNewCase(editing, "Berg");

                using (ICaseEntity edited = editing.CaseDataAccessor.LoadCase(caseId, EntityLoadMode.WritableWithLock))
                {
                    Assert.True(edited.EntityTreeManager.IsLockAcquired);
                    // Even the same user's second session is refused; it may view the case and release the lock.
                    Assert.Throws<EntityIsLockedException>(() => sameUserSession.CaseDataAccessor.LoadCase(caseId, EntityLoadMode.WritableWithLock));
                    // TryWritableWithLock does not throw on a locked case; it opens the case
                    // without the lock, which IsLockAcquired reports as false.
                    using (ICaseEntity viewed = otherUserSession.CaseDataAccessor.LoadCase(caseId, EntityLoadMode.TryWritableWithLock))
                    {
                        Assert.False(viewed.EntityTreeManager.IsLockAcquired);
                    }
                    Assert.Equal(editor.LoggedUser.UserId, (int)otherUserSession.LoadCaseSummary(caseId).LockingUserId);
                    IDatabaseUser lockingUser;
                    // The same user may release the lock and is told who holds it. A different
                    // user gets NoRightsToUnlock and a null user.
                    Assert.Equal(CaseLockState.CanBeUnlocked, sameUserSession.GetForeignLockInfo(caseId, out lockingUser));
                    Assert.Equal(_server.UserName, lockingUser.LogonName);
                    Assert.Equal(CaseLockState.NoRightsToUnlock, otherUserSession.GetForeignLockInfo(caseId, out lockingUser));
                    Assert.Null(lockingUser);
                    Assert.Throws<EntityIsLockedException>(() => otherUserSession.DeleteCase(caseId));

                    // Unlocking through the editing session frees the case for all sessions while
                    // the entity stays open.
                    Assert.True(editing.CaseDataAccessor.UnlockCase(edited));
                    Assert.False(edited.EntityTreeManager.IsLockAcquired);
                    Assert.Equal(CaseLockState.NotLocked, otherUserSession.GetForeignLockInfo(caseId, out lockingUser));
                }

                using (ICaseEntity left = editing.CaseDataAccessor.LoadCase(caseId, EntityLoadMode.WritableWithLock))
                {
                    // The first release succeeds; the second returns false because no lock is
                    // left, and the other user can then take the lock.
                    Assert.True(sameUserSession.ReleaseForeignLock(caseId));
                    Assert.False(sameUserSession.ReleaseForeignLock(caseId));
                    using (ICaseEntity taken = otherUserSession.CaseDataAccessor.LoadCase(caseId, EntityLoadMode.WritableWithLock))
                    {
                        Assert.True(taken.EntityTreeManager.IsLockAcquired);
                    }
                }
            }
            finally
            {
                editor.LogOff();
                sameUser.LogOff();
                otherUser.LogOff();
            }
        }

        [Fact]
        public void SavingOverANewerRevisionIsRefused()
        {
            DatabaseRepository first = LogOn(), second = LogOn();
            try
            {
                IDatabaseRepositorySession firstSession = first.CreateSession(Dispatcher.CurrentDispatcher);
                IDatabaseRepositorySession secondSession = second.CreateSession(Dispatcher.CurrentDispatcher);
                int caseId = SaveNewCase(firstSession, "Berg");

                using (ICaseEntity stale = firstSession.CaseDataAccessor.LoadCase(caseId, EntityLoadMode.WritableWithLock))
                {
                    // The second session has the same user as the first, so it may take over the
                    // first session's lock and save a newer revision.
                    Assert.True(secondSession.ReleaseForeignLock(caseId));
                    using (ICaseEntity newer = secondSession.CaseDataAccessor.LoadCase(caseId, EntityLoadMode.WritableWithLock))
                    {
                        newer.Notes = "Saved by the second session";
                        secondSession.CaseDataAccessor.SaveCase(newer, false);
                    }

                    stale.Notes = "Saved by the first session";
                    // The stale save is refused and the second session's notes stay stored.
                    Assert.Throws<ConcurrencyErrorException>(() => firstSession.CaseDataAccessor.SaveCase(stale, false));
                    // A case saved by its own session goes on saving: each save brings the new revision back.
                    using (ICaseEntity current = secondSession.CaseDataAccessor.LoadCase(caseId, EntityLoadMode.ReadOnlyWithoutLock))
                    {
                        Assert.Equal("Saved by the second session", current.Notes);
                    }
                }

                // A freshly loaded case can be saved twice in a row, because each save brings back
                // the new revision that the next save checks against.
                using (ICaseEntity again = firstSession.CaseDataAccessor.LoadCase(caseId, EntityLoadMode.WritableWithLock))
                {
                    again.Notes = "One";
                    firstSession.CaseDataAccessor.SaveCase(again, false);
                    again.Notes = "Two";
                    firstSession.CaseDataAccessor.SaveCase(again, false);
                }
                Assert.Equal("Two", firstSession.LoadCaseSummary(caseId).Notes);
            }
            finally
            {
                first.LogOff();
                second.LogOff();
            }
        }

        [Fact]
        public void AnImportedCaseIsRecognisedWhenImportedAgainAndMergedWithACaseOfItsRecord()
        {
            string caseFile = MakeCaseFile();
            DatabaseRepository repository = LogOn();
            try
            {
                IDatabaseRepositorySession session = repository.CreateSession(Dispatcher.CurrentDispatcher);

                // The first import stores a new case and returns true; the case is listed as New
                // and not needing assistance.
                Assert.True(Import(session, caseFile));
                ICaseSummaryEntity imported = session.ListCases().Cast<ICaseSummaryEntity>().Single();
                Assert.Equal("Lee", imported.PatientLastName);
                Assert.Equal("INC-7", imported.UserEnteredIncidentId);
                Assert.Equal(CaseStatus.New, imported.Status);
                Assert.False(imported.NeedsAssistance);

                // The case file's case is cognate with the stored one by its device patient record.
                using (var sysalioFile = SYSALIOFile.Open(caseFile, true))
                using (var fileSession = new CaseFileRepository(null).OpenCase(Dispatcher.CurrentDispatcher, sysalioFile.CaseFile, true, true, true))
                {
                    // The match is made on the device patient record id, not on the patient.
                    ICognateCaseSummary cognate = session.FindCognateCases(fileSession.CaseEntity).Single();
                    Assert.Equal(imported.CasePersistentId, cognate.CasePersistentId);
                    Assert.True(cognate.MatchByDprIdOrRecordId);
                    Assert.Equal("P-1", cognate.PatientId);
                }

                // Importing the same file again finds the stored case as a duplicate, returns
                // false and adds nothing.
                Assert.False(Import(session, caseFile));
                Assert.Single(session.ListCases().Cast<ICaseSummaryEntity>());

                // What the stored case lacks is merged into it; what contradicts it makes a second case that needs assistance.
                SetFirstName(session, imported.CasePersistentId, string.Empty);
                Assert.True(Import(session, caseFile));
                Assert.Equal("Ann", session.ListCases().Cast<ICaseSummaryEntity>().Single().PatientFirstName);
                // The first name "Hanna" contradicts the file's "Ann", so the import adds a second
                // case that needs assistance; the counts become two cases in total and one needing
                // assistance.
                SetFirstName(session, imported.CasePersistentId, "Hanna");
                Assert.True(Import(session, caseFile));
                ICaseSummaryEntity flagged = session.ListCases().Cast<ICaseSummaryEntity>().Single(c => c.CasePersistentId != imported.CasePersistentId);
                Assert.Equal("Ann", flagged.PatientFirstName);
                Assert.True(flagged.NeedsAssistance);
                int total, newCases, needsAssistance;
                session.GetCaseCountByStatus(out total, out newCases, out needsAssistance);
                Assert.Equal(new[] { 2, 1 }, new[] { total, needsAssistance });
            }
            finally
            {
                repository.LogOff();
            }
        }
    }
}
