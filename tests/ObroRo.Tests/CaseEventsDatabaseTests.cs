/*
 * Drives a case through the case database with sessions from _server. It builds a case in memory
 * with device patient records, reports, events, event values, vitals and report bindings. It saves
 * the case with SaveCase, loads it back and checks it, then changes it, reloads it and deletes it.
 * Other tests check three things: SaveCase refuses bindings that cross records, giving the rule
 * key as the inner SQL error and storing nothing; a save over a newer revision throws
 * ConcurrencyErrorException; and a stored record's RecordId is found again through its DPRId.
 * Count reads row counts straight from the tables to confirm what the accessors did.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using ObroRo.CodeStatDataAccess;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataAccess.Exceptions;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.Interop.LifenetInterfaceDefs;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// A case's events (with their values and vitals), its reports and their bindings in the case database, through
    /// 043's session as the program joins it, against the SQL Server stand-in.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class CaseEventsDatabaseTests : DatabaseTests
    {
        // A device event with a boolean and an int value; a drug, with string values.
        private const EventType PrearmPeriodElapsed = (EventType)12415;
        /// <summary>
        /// Both event types are cast from raw numbers and are used only as type keys, to find
        /// events again after loading.
        /// </summary>
        private const EventType Drug = (EventType)50070;
        /// <summary>
        /// The fixed power-on time of every record; event device times are offsets from it, so a
        /// loaded time can be compared exactly.
        /// </summary>
        private static readonly DateTime PowerOn = new DateTime(2021, 3, 4, 10, 0, 0);

        public CaseEventsDatabaseTests(DatabaseServer server) : base(server)
        {
        }

        private int Count(string sql, int caseId)
        {
            // _server.Sql gets the id as a name=value pair that the query reads as :'case', and
            // returns text that is trimmed and parsed, so the query must yield a single integer;
            // queries that ignore the case are passed 0.
            return int.Parse(_server.Sql(_server.CaseDatabase, sql, "case=" + caseId).Trim());
        }

        private static IDevicePatientRecordEntity NewRecord(ICaseEntity @case, string dprId)
        {
            // Loaded records are told apart by DPRId, so each record of a case is given a distinct
            // one.
            IDevicePatientRecordEntity record = @case.DevicePatientRecords.CreateNew();
            record.DPRId = dprId;
            record.PowerOnDeviceTime = PowerOn;
            return record;
        }

        private static void AssertRefused(IDatabaseRepositorySession session, ICaseEntity @case, string key)
        {
            // SaveCase reports a broken binding rule as a BusinessLogicException wrapping a
            // SqlException, and the first SQL error's message is the rule key; the test compares
            // that key, and the cast fails the test if the inner exception is of another type.
            var refusal = Assert.Throws<BusinessLogicException>(() => session.CaseDataAccessor.SaveCase(@case, false));
            Assert.Equal(key, ((SqlException)refusal.InnerException).Errors[0].Message);
        }

        [Fact]
        public void EventsWithValuesVitalsReportsAndBindingsAreSavedChangedReadBackAndDeleted()
        {
            var session = _server.OpenSession();
            ICaseEntity @case = session.CreateNewCase();
            IDevicePatientRecordEntity monitor = NewRecord(@case, "EVENTS-MONITOR");
            IReportEntity shock = monitor.Reports.CreateNew(ReportType.REPORT_TYPE_SHOCK);
            IReportEntity twelveLead = monitor.Reports.CreateNew(ReportType.REPORT_TYPE_TWELVE_LEAD);
            IDevicePatientRecordEntity aed = NewRecord(@case, "EVENTS-AED");
            IReportEntity analysis = aed.Reports.CreateNew(ReportType.REPORT_TYPE_ANALYSIS);
            // The secondary binding names the AED record and its analysis report by their
            // in-memory ids; the reload checks that both map to the stored record and report.
            shock.SecondaryReportBindings.Add(new ReportDPRIdPair { DevicePatientRecordId = aed.Id, ReportId = analysis.Id });

            // Bound to the shock report, so the event belongs to the monitor's record, which is
            // checked on the loaded event below.
            ICaseEventEntity prearm = @case.Events.CreateNewReportBound(PrearmPeriodElapsed, shock, PowerOn.AddMinutes(1));
            // Each value is created under its own type, which ByType uses to find it after
            // loading.
            prearm.Values.CreateNew(EventValue.Int32_0A41).ValueBoolean = true;
            prearm.Values.CreateNew(EventValue.Int32_0A42).ValueInt32Raw = 30;
            IEventVitalEntity etCO2 = prearm.Vitals.CreateNew(EventValue.EtCO2Numeric);
            etCO2.RawValue = 35;
            etCO2.IsValid = true;
            IEventVitalEntity spO2 = prearm.Vitals.CreateNew(EventValue.SpO2Numeric);
            spO2.RawValue = 97;
            spO2.IsValid = true;
            // PrimaryEventId takes the event's in-memory id before the save; after loading it must
            // equal the loaded event's id.
            shock.PrimaryEventId = prearm.Id;
            // A second event of the same type, bound to the AED's report; loaded events of this
            // type are told apart by their report binding.
            @case.Events.CreateNewReportBound(PrearmPeriodElapsed, analysis, PowerOn.AddMinutes(2));
            // Created without a report, so the loaded drug event's DevicePatientRecordId stays
            // empty.
            ICaseEventEntity drug = @case.Events.CreateNew(Drug);
            drug.Note = "Given at the door";
            drug.Values.CreateNew(EventValue.String2818).ValueString = "1 mg";
            drug.Values.CreateNew(EventValue.String2819).ValueString = "IV";
            session.CaseDataAccessor.SaveCase(@case, false);
            // The persistent id exists only after SaveCase, and it keys every later load, count
            // and delete.
            int caseId = @case.Id.Persistent;

            // WritableWithLock takes the case lock, which UnlockCase releases after the second
            // save.
            ICaseEntity loaded = session.CaseDataAccessor.LoadCase(caseId, EntityLoadMode.WritableWithLock);
            IDevicePatientRecordEntity loadedMonitor = loaded.DevicePatientRecords.Single(d => d.DPRId == "EVENTS-MONITOR");
            IDevicePatientRecordEntity loadedAed = loaded.DevicePatientRecords.Single(d => d.DPRId == "EVENTS-AED");
            IReportEntity loadedShock = loadedMonitor.Reports.Single(r => r.Type == ReportType.REPORT_TYPE_SHOCK);
            IReportEntity loadedTwelveLead = loadedMonitor.Reports.Single(r => r.Type == ReportType.REPORT_TYPE_TWELVE_LEAD);
            IReportEntity loadedAnalysis = loadedAed.Reports.Single();
            ICaseEventEntity loadedPrearm = loaded.Events.Single(e => e.IsBoundToReport(loadedShock));
            ICaseEventEntity loadedDrug = loaded.Events.Single(e => e.Type == Drug);
            // Three events: the two report-bound ones and the unbound drug event.
            Assert.Equal(3, loaded.Events.Count);
            Assert.True(loaded.Events.Single(e => e.IsBoundToReport(loadedAnalysis)).DevicePatientRecordId == loadedAed.Id);
            Assert.Equal(PowerOn.AddMinutes(1), (DateTime)loadedPrearm.DeviceTime);
            Assert.True(loadedPrearm.DevicePatientRecordId == loadedMonitor.Id);
            Assert.True(loadedPrearm.Values.ByType(EventValue.Int32_0A41).ValueBoolean);
            Assert.Equal(30, loadedPrearm.Values.ByType(EventValue.Int32_0A42).ValueInt32Raw);
            Assert.Equal(35, loadedPrearm.Vitals.ByType(EventValue.EtCO2Numeric).RawValue);
            Assert.True(loadedPrearm.Vitals.ByType(EventValue.EtCO2Numeric).IsValid);
            Assert.Equal(97, loadedPrearm.Vitals.ByType(EventValue.SpO2Numeric).RawValue);
            // Not bound to the twelve-lead report yet; the binding is added below.
            Assert.False(loadedPrearm.IsBoundToReport(loadedTwelveLead));
            Assert.True(loadedShock.PrimaryEventId == loadedPrearm.Id);
            ReportDPRIdPair secondary = loadedShock.SecondaryReportBindings.Cast<ReportDPRIdPair>().Single();
            Assert.True(secondary.DevicePatientRecordId == loadedAed.Id);
            Assert.True(secondary.ReportId == loadedAnalysis.Id);
            Assert.Equal("Given at the door", loadedDrug.Note);
            Assert.Equal("1 mg", loadedDrug.Values.ByType(EventValue.String2818).ValueString);
            Assert.Equal("IV", loadedDrug.Values.ByType(EventValue.String2819).ValueString);
            Assert.True(loadedDrug.DevicePatientRecordId.IsEmpty());

            // Changed: each kind of value, a vital without its reading and one gone, a value gone, the event bound
            // to both monitor reports, the report reviewed, and the AED's report deleted (with the event bound to it
            // alone and the secondary binding to it).
            loadedPrearm.Values.ByType(EventValue.Int32_0A41).ValueBoolean = false;
            loadedPrearm.Values.ByType(EventValue.Int32_0A42).ValueInt32Raw = 45;
            loadedPrearm.Vitals.ByType(EventValue.EtCO2Numeric).IsValid = false;
            // Once SpO2 is deleted, EtCO2 is the only vital, and the reload reads it with Single.
            loadedPrearm.Vitals.Delete(loadedPrearm.Vitals.ByType(EventValue.SpO2Numeric));
            // The twelve-lead report belongs to the same monitor record, so this binding is
            // allowed, unlike one to another record's report.
            loadedPrearm.ReportBindings.Add(loadedTwelveLead.Id);
            loadedPrearm.Note = "Prearm";
            loadedDrug.Values.ByType(EventValue.String2818).ValueString = "2 mg";
            loadedDrug.Values.Delete(loadedDrug.Values.ByType(EventValue.String2819));
            loadedShock.Status = ReportStatus.Reviewed;
            loadedAed.Reports.Delete(loadedAnalysis);
            session.CaseDataAccessor.SaveCase(loaded, false);
            // The reload below uses a new session without a lock, so it reads what the two saves
            // stored.
            session.CaseDataAccessor.UnlockCase(loaded);

            ICaseEntity reloaded = _server.OpenSession().CaseDataAccessor.LoadCase(caseId, EntityLoadMode.ReadOnlyWithoutLock);
            // Reports are gathered from all records and picked by type, since each type occurs
            // once in this case.
            IReportEntity shock2 = reloaded.DevicePatientRecords.SelectMany(d => d.Reports).Single(r => r.Type == ReportType.REPORT_TYPE_SHOCK);
            IReportEntity twelveLead2 = reloaded.DevicePatientRecords.SelectMany(d => d.Reports).Single(r => r.Type == ReportType.REPORT_TYPE_TWELVE_LEAD);
            ICaseEventEntity prearm2 = reloaded.Events.Single(e => e.Type == PrearmPeriodElapsed);
            ICaseEventEntity drug2 = reloaded.Events.Single(e => e.Type == Drug);
            // Three events minus the one bound only to the deleted analysis report.
            Assert.Equal(2, reloaded.Events.Count);
            Assert.Empty(reloaded.DevicePatientRecords.Single(d => d.DPRId == "EVENTS-AED").Reports);
            Assert.Equal("Prearm", prearm2.Note);
            Assert.False(prearm2.Values.ByType(EventValue.Int32_0A41).ValueBoolean);
            Assert.Equal(45, prearm2.Values.ByType(EventValue.Int32_0A42).ValueInt32Raw);
            Assert.False(prearm2.Vitals.Single().IsValid);
            Assert.True(prearm2.IsBoundToReport(shock2));
            Assert.True(prearm2.IsBoundToReport(twelveLead2));
            // String2819 was deleted, so Single finds the one changed value.
            Assert.Equal("2 mg", drug2.Values.Single().ValueString);
            Assert.Equal(ReportStatus.Reviewed, shock2.Status);
            Assert.True(shock2.PrimaryEventId == prearm2.Id);
            Assert.Empty(shock2.SecondaryReportBindings.Cast<ReportDPRIdPair>());

            session.DeleteCase(caseId);
            // DeleteCase must remove the case's events and, through its records, its reports; both
            // counts query the tables directly.
            Assert.Equal(0, Count("SELECT count(*) FROM dbo.caseevents WHERE case_id = :'case'", caseId));
            Assert.Equal(0, Count("SELECT count(*) FROM dbo.reports r JOIN dbo.devicepatientrecords d USING (device_patient_record_id) WHERE d.case_id = :'case'", caseId));
        }

        [Fact]
        public void BindingsAndPrimaryEventsOutsideTheEventsRecordAreRefusedAndNothingIsSaved()
        {
            var session = _server.OpenSession();
            ICaseEntity @case = session.CreateNewCase();
            IDevicePatientRecordEntity monitor = NewRecord(@case, "RULES-MONITOR");
            IReportEntity shock = monitor.Reports.CreateNew(ReportType.REPORT_TYPE_SHOCK);
            IDevicePatientRecordEntity aed = NewRecord(@case, "RULES-AED");
            IReportEntity analysis = aed.Reports.CreateNew(ReportType.REPORT_TYPE_ANALYSIS);
            ICaseEventEntity drug = @case.Events.CreateNew(Drug);
            ICaseEventEntity prearm = @case.Events.CreateNewReportBound(PrearmPeriodElapsed, shock, PowerOn.AddMinutes(1));
            ICaseEventEntity aedEvent = @case.Events.CreateNewReportBound(PrearmPeriodElapsed, analysis, PowerOn.AddMinutes(2));
            // Counted before any save attempt, so the check below shows that the refused saves
            // added no case row.
            int casesBefore = Count("SELECT count(*) FROM dbo.cases", 0);

            // An event of no device patient record bound to a report.
            drug.ReportBindings.Add(shock.Id);
            AssertRefused(session, @case, "CaseEventIsNotLinkedToDPR");
            // Each broken rule is undone before the next one is set up, so every refused save
            // fails on a single rule.
            drug.ReportBindings.Delete(shock.Id);

            // An event of the monitor bound to a report of the AED.
            prearm.ReportBindings.Add(analysis.Id);
            AssertRefused(session, @case, "CannotBindAllReports");
            prearm.ReportBindings.Delete(analysis.Id);

            // A secondary report named with a record it is not a report of.
            shock.SecondaryReportBindings.Add(new ReportDPRIdPair { DevicePatientRecordId = monitor.Id, ReportId = analysis.Id });
            AssertRefused(session, @case, "CannotBindAllReportsToReport");
            // Erase with an always-true predicate removes every secondary binding.
            shock.SecondaryReportBindings.Erase(pair => true);

            // A primary event of another record.
            shock.PrimaryEventId = aedEvent.Id;
            AssertRefused(session, @case, "InvalidPrimaryEventDPR");
            // The refused saves leave the case without a persistent id and the cases table as it
            // was.
            Assert.True(@case.Id.IsPersistentIdEmpty());
            Assert.Equal(casesBefore, Count("SELECT count(*) FROM dbo.cases", 0));

            // The primary event now belongs to the shock's own monitor record, so this save
            // succeeds.
            shock.PrimaryEventId = prearm.Id;
            session.CaseDataAccessor.SaveCase(@case, false);
            Assert.Equal(3, Count("SELECT count(*) FROM dbo.caseevents WHERE case_id = :'case'", @case.Id.Persistent));
            // Two bindings remain, one for each report-bound event; the drug event's binding was
            // removed before this save.
            Assert.Equal(2, Count("SELECT count(*) FROM dbo.event2reportbindings b JOIN dbo.caseevents e USING (case_event_id) WHERE e.case_id = :'case'", @case.Id.Persistent));
        }

        [Fact]
        public void EventChangesSavedOverANewerRevisionOfTheCaseAreRefused()
        {
            var session = _server.OpenSession();
            ICaseEntity @case = session.CreateNewCase();
            ICaseEventEntity drug = @case.Events.CreateNew(Drug);
            drug.Values.CreateNew(EventValue.String2818).ValueString = "1 mg";
            // The first save of the case, whose persistent id the later loads use.
            session.CaseDataAccessor.SaveCase(@case, false);
            int caseId = @case.Id.Persistent;

            // Opened for edit, its lock released by the other session, which then changes and saves the case.
            ICaseEntity stale = session.CaseDataAccessor.LoadCase(caseId, EntityLoadMode.WritableWithLock);
            ICaseEventEntity staleDrug = stale.Events.Single();
            var other = _server.OpenSession();
            // The test expects true here: the other session frees the lock that session holds and
            // can then load the case writable.
            Assert.True(other.ReleaseForeignLock(caseId));
            ICaseEntity newer = other.CaseDataAccessor.LoadCase(caseId, EntityLoadMode.WritableWithLock);
            newer.Events.Single().Values.Single().ValueString = "2 mg";
            // This save makes the stored case newer than the revision stale was loaded at.
            other.CaseDataAccessor.SaveCase(newer, false);

            staleDrug.Values.Single().ValueString = "3 mg";
            staleDrug.Note = "Stale";
            // The whole stale save is refused: neither the value nor the note reaches the
            // database.
            Assert.Throws<ConcurrencyErrorException>(() => session.CaseDataAccessor.SaveCase(stale, false));

            ICaseEventEntity stored = other.CaseDataAccessor.LoadCase(caseId, EntityLoadMode.ReadOnlyWithoutLock).Events.Single();
            Assert.Equal("2 mg", stored.Values.Single().ValueString);
            // An event saved without a note reads back as an empty string, not null.
            Assert.Equal(string.Empty, stored.Note);
        }

        [Fact]
        public void RecordIdsAreListedAndADeviceRecordStoredBeforeKeepsItsRecordId()
        {
            var session = _server.OpenSession();
            ICaseEntity @case = session.CreateNewCase();
            IDevicePatientRecordEntity monitor = NewRecord(@case, "RECORD-MONITOR");
            // GetOrGenerateRecordIds fills each record's RecordId before the save, and
            // ListRecordIds returns them for the stored case.
            session.GetOrGenerateRecordIds(@case);
            session.CaseDataAccessor.SaveCase(@case, false);
            Assert.Equal(new[] { monitor.RecordId.ToString() }, session.ListRecordIds(@case.Id.Persistent).Select(id => id.ToString()));

            ICaseEntity again = session.CreateNewCase();
            IDevicePatientRecordEntity sameMonitor = NewRecord(again, "RECORD-MONITOR");
            IDevicePatientRecordEntity otherMonitor = NewRecord(again, "RECORD-OTHER");
            // In a new case, a record with an already stored DPRId gets the stored RecordId back;
            // a record with a new DPRId gets a fresh, non-empty one.
            session.GetOrGenerateRecordIds(again);
            Assert.Equal(monitor.RecordId.ToString(), sameMonitor.RecordId.ToString());
            Assert.False(otherMonitor.RecordId.IsEmpty);
            Assert.NotEqual(monitor.RecordId.ToString(), otherMonitor.RecordId.ToString());
        }
    }
}
