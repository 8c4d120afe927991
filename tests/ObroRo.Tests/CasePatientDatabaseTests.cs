/*
 * Checks that a case saved through a database repository session reads back with its patient,
 * incident, device patient record, outcome and cardiac data, and how later saves behave.
 * SaveNewCase builds and saves a fully filled case in one session. Each test then loads it by
 * persistent id in new sessions from _server: read-only to check values, or writable with a lock
 * to edit and save again. Count and the raw SQL calls query the case database directly, apart from
 * the data access layer, to confirm which rows exist or are gone. The tests cover a partial second
 * save, a retry after a failed save, and a case deleted while another session holds it open.
 */
using System;
using System.Linq;
using ObroRo.CodeStatDataAccess;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.Interop.LifenetInterfaceDefs;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// A case's patient, incident (events, responders), device patient records (location, associated device),
    /// outcome and cardiac data in the case database, written and read back through 043's session as the program
    /// joins it (DatabaseRepository → LogOn → CreateSession), against the SQL Server stand-in.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class CasePatientDatabaseTests : DatabaseTests
    {
        /// <summary>
        /// Only hands the DatabaseServer fixture to DatabaseTests; every session and raw SQL call
        /// in the tests goes through _server.
        /// </summary>
        public CasePatientDatabaseTests(DatabaseServer server) : base(server)
        {
        }

        /// <summary>A new case with its patient (and address), incident, one device patient record and its case event, outcome and cardiac data, saved.</summary>
        private static ICaseEntity SaveNewCase(IDatabaseRepositorySession session)
        {
            // CreateNewCase returns a case whose Patient, Incident, Outcome and Cardiac parts
            // already exist, so they are filled in place rather than created.
            ICaseEntity @case = session.CreateNewCase();
            IPatientEntity patient = @case.Patient;
            patient.UserEnteredPatientId = "P-17";
            patient.Name.FirstName = "Ann";
            patient.Name.MiddleName = "Marie";
            patient.Name.LastName = "Lee";
            patient.Gender = PatientGender.Female;
            // The custom age is a value plus a unit, and the read-back checks both separately.
            patient.CustomAge = new PatientAge { AgeValue = 67, Units = AgeUnits.Years };
            patient.BirthDate = new DateTime(1953, 4, 5);
            patient.Race = "Asian";
            patient.NationalId = "N-1";
            patient.PhoneNumber = "555-0100";
            // Custom patient fields are reached by slot; Field1 is emptied later by the
            // second-save test to check that clearing a value gets written.
            patient.GetCustomField(CustomPatientField.Field1).Value = "allergic";
            // Only the city is set on the patient address; the second-save test needs this value
            // to survive a save in which the address is not loaded.
            patient.Address.City = "Bergen";

            IIncidentEntity incident = @case.Incident;
            incident.UserEnteredIncidentId = "I-9";
            incident.IncidentLocationName = "Main Street";
            incident.LocationInsideFacility = "Lobby";
            // Responders are keyed by number, and the at-patient event below refers to this
            // responder by that number rather than by reference.
            IResponderEntity medic = incident.Responders.CreateNew(ResponderNumber.Responder1);
            medic.ResponderType = "ALS";
            medic.Vehicle = "Medic 4";
            // The dispatch event gets no responder number, so it reads back as
            // ResponderNumber.Unspecified.
            incident.IncidentEvents.CreateNew(EventType.EVENT_TYPE_INCIDENT_DISPATCH).DateTime = new DateTime(2021, 3, 4, 9, 55, 0);
            IIncidentEventEntity atPatient = incident.IncidentEvents.CreateNew(EventType.EVENT_TYPE_INCIDENT_AT_PATIENT);
            atPatient.DateTime = new DateTime(2021, 3, 4, 10, 2, 0);
            atPatient.ResponderNumber = ResponderNumber.Responder1;

            // The Id of this record is used below to attach the case event to it.
            IDevicePatientRecordEntity record = @case.DevicePatientRecords.CreateNew();
            record.DPRId = "DPR-1";
            // RecordId is random, so the read-back test only checks that it is not empty.
            record.RecordId = PermanentId.GenerateStrongRandomId();
            record.DeviceModel = DeviceModel.LP15;
            record.DeviceSerialNumber = "SN9";
            record.PowerOnDeviceTime = new DateTime(2021, 3, 4, 10, 0, 0);
            record.TimeAdjustmentType = TimeAdjustmentType.User;
            // 0.5 and 0.25 are exact in binary floating point, so the read-back can compare them
            // with plain equality.
            record.UserTimeAdjustmentInDays = 0.5;
            record.DurationInDays = 0.25;
            // Location and associated device belong to the record; the second-save test checks
            // that their rows are gone once the record is deleted.
            record.LocationInfo.Type = LocationType.Mobile;
            record.LocationInfo.TransmissionTime = new DateTime(2021, 3, 4, 10, 30, 0);
            record.LocationInfo.MACAddress = "00-11-22-33-44-55";
            record.AssociatedDevice.DeviceModel = DeviceModel.TrueCPR;
            record.AssociatedDevice.SerialNumber = "T-5";
            // 0x3003: the device's initial rhythm, an event of the record.
            ICaseEventEntity rhythm = @case.Events.CreateNew((EventType)0x3003);
            // The link uses the record's entity Id; after the load, the test compares the event's
            // DevicePatientRecordId with the loaded record's Id.
            rhythm.DevicePatientRecordId = record.Id;
            rhythm.DeviceTime = new DateTime(2021, 3, 4, 10, 1, 0);

            @case.Outcome.CPCAtDischarge = OutcomePerformanceCategory.Category2;
            @case.Outcome.SurvivedToDischarge = OutcomeSurvivedToDischarge.Yes;
            @case.Cardiac.InitialRhythm = "Ventricular Fibrillation";
            @case.Cardiac.ROSC = CardiacROSC.Yes;

            // The caller only uses the returned case for its persistent Id, which exists once this
            // save has run.
            session.CaseDataAccessor.SaveCase(@case, false);
            return @case;
        }

        /// <summary>
        /// Counts one case's rows in a table directly in the case database. The id goes in as a
        /// separate variable named id and is cast to integer in the query, and the trimmed text
        /// output is parsed as the count.
        /// </summary>
        private int Count(string table, int caseId)
        {
            return int.Parse(_server.Sql(_server.CaseDatabase, "SELECT count(*) FROM dbo." + table + " WHERE case_id = :'id'::integer", "id=" + caseId).Trim());
        }

        [Fact]
        public void PatientIncidentDevicesOutcomeAndCardiacOfASavedCaseReadBack()
        {
            // The case is saved in one session and loaded in another, read-only and without a
            // lock.
            int id = SaveNewCase(_server.OpenSession()).Id.Persistent;

            ICaseEntity loaded = _server.OpenSession().CaseDataAccessor.LoadCase(id, EntityLoadMode.ReadOnlyWithoutLock);

            IPatientEntity patient = loaded.Patient;
            Assert.Equal("P-17", patient.UserEnteredPatientId);
            Assert.Equal(new[] { "Ann", "Marie", "Lee" }, new[] { patient.Name.FirstName, patient.Name.MiddleName, patient.Name.LastName });
            Assert.Equal(PatientGender.Female, patient.Gender);
            Assert.Equal(67, patient.CustomAge.AgeValue);
            Assert.Equal(AgeUnits.Years, patient.CustomAge.Units);
            Assert.Equal(new DateTime(1953, 4, 5), (DateTime?)patient.BirthDate);
            Assert.Equal(new[] { "Asian", "N-1", "555-0100" }, new[] { patient.Race, patient.NationalId, patient.PhoneNumber });
            Assert.Equal("allergic", patient.GetCustomField(CustomPatientField.Field1).Value);
            Assert.Equal("Bergen", patient.Address.City);

            IIncidentEntity incident = loaded.Incident;
            Assert.Equal(new[] { "I-9", "Main Street", "Lobby" }, new[] { incident.UserEnteredIncidentId, incident.IncidentLocationName, incident.LocationInsideFacility });
            IResponderEntity medic = incident.Responders.Single();
            Assert.Equal(ResponderNumber.Responder1, medic.ResponderNumber);
            Assert.Equal(new[] { "ALS", "Medic 4" }, new[] { medic.ResponderType, medic.Vehicle });
            // Events are sorted by time before comparing type, time and responder number, so the
            // test does not depend on load order.
            Assert.Equal(
                new[] { Tuple.Create(EventType.EVENT_TYPE_INCIDENT_DISPATCH, new DateTime(2021, 3, 4, 9, 55, 0), ResponderNumber.Unspecified),
                        Tuple.Create(EventType.EVENT_TYPE_INCIDENT_AT_PATIENT, new DateTime(2021, 3, 4, 10, 2, 0), ResponderNumber.Responder1) },
                incident.IncidentEvents.OrderBy(e => e.DateTime).Select(e => Tuple.Create(e.Type, e.DateTime, e.ResponderNumber)));

            IDevicePatientRecordEntity record = loaded.DevicePatientRecords.Single();
            Assert.Equal("DPR-1", record.DPRId);
            Assert.False(record.RecordId.IsEmpty);
            Assert.Equal(DeviceModel.LP15, record.DeviceModel);
            Assert.Equal("SN9", record.DeviceSerialNumber);
            Assert.Equal(new DateTime(2021, 3, 4, 10, 0, 0), record.PowerOnDeviceTime);
            Assert.Equal(TimeAdjustmentType.User, record.TimeAdjustmentType);
            Assert.Equal(0.5, record.UserTimeAdjustmentInDays);
            Assert.Equal(0.25, record.DurationInDays);
            Assert.Equal(LocationType.Mobile, record.LocationInfo.Type);
            Assert.Equal(new DateTime(2021, 3, 4, 10, 30, 0), (DateTime?)record.LocationInfo.TransmissionTime);
            Assert.Equal("00-11-22-33-44-55", record.LocationInfo.MACAddress);
            Assert.Equal(DeviceModel.TrueCPR, record.AssociatedDevice.DeviceModel);
            Assert.Equal("T-5", record.AssociatedDevice.SerialNumber);
            Assert.Equal(record.Id, loaded.Events.Single().DevicePatientRecordId);

            Assert.Equal(OutcomePerformanceCategory.Category2, loaded.Outcome.CPCAtDischarge);
            Assert.Equal(OutcomeSurvivedToDischarge.Yes, loaded.Outcome.SurvivedToDischarge);
            Assert.Equal("Ventricular Fibrillation", loaded.Cardiac.InitialRhythm);
            Assert.Equal(CardiacROSC.Yes, loaded.Cardiac.ROSC);
        }

        [Fact]
        public void ASecondSaveWritesWhatChangedClearsWhatWasEmptiedKeepsTheUnloadedAddressAndLinksANewOne()
        {
            int id = SaveNewCase(_server.OpenSession()).Id.Persistent;

            IDatabaseRepositorySession session = _server.OpenSession();
            ICaseEntity edited = session.CaseDataAccessor.LoadCase(id, EntityLoadMode.WritableWithLock);
            // The patient's address is not loaded in this session: the save leaves it out, and its link stays.
            edited.Patient.Name.MiddleName = string.Empty;
            // Emptied strings and Unspecified gender have to be written as cleared values; the
            // read-back expects them empty and not the first save's values.
            edited.Patient.PhoneNumber = string.Empty;
            edited.Patient.Gender = PatientGender.Unspecified;
            edited.Patient.GetCustomField(CustomPatientField.Field1).Value = string.Empty;
            // Unknown survival is left out of the call, and so stored.
            edited.Outcome.SurvivedToDischarge = OutcomeSurvivedToDischarge.Unknown;
            IIncidentEntity incident = edited.Incident;
            // The incident's address, empty at the first save, is filled in now: the incident row takes its new id.
            incident.IncidentAddress.City = "Voss";
            // Responder 1 goes with its event; the dispatch moves; responder 2 comes with an event of its own.
            incident.Responders.Delete(incident.Responders.ByNumber(ResponderNumber.Responder1));
            // Single fails the test if the first save stored more than one dispatch event.
            incident.IncidentEvents.SelectByType(EventType.EVENT_TYPE_INCIDENT_DISPATCH).Single().DateTime = new DateTime(2021, 3, 4, 9, 50, 0);
            incident.Responders.CreateNew(ResponderNumber.Responder2).Vehicle = "Engine 2";
            IIncidentEventEntity enRoute = incident.IncidentEvents.CreateNew(EventType.EVENT_TYPE_INCIDENT_EN_ROUTE);
            enRoute.DateTime = new DateTime(2021, 3, 4, 9, 58, 0);
            enRoute.ResponderNumber = ResponderNumber.Responder2;
            // The device patient record goes with its case event, location and associated device.
            IDevicePatientRecordEntity record = edited.DevicePatientRecords.Single();
            // The persistent id is kept before the delete for the raw SQL check of location and
            // associated device rows at the end.
            int recordId = record.Id.Persistent;
            edited.DevicePatientRecords.Delete(record);
            // One save carries every change: field updates, the new incident address, responder
            // and event inserts and deletes, and the record removal.
            session.CaseDataAccessor.SaveCase(edited, false);

            ICaseEntity loaded = _server.OpenSession().CaseDataAccessor.LoadCase(id, EntityLoadMode.ReadOnlyWithoutLock);
            Assert.Equal(new[] { "Ann", "", "Lee", "" }, new[] { loaded.Patient.Name.FirstName, loaded.Patient.Name.MiddleName, loaded.Patient.Name.LastName, loaded.Patient.PhoneNumber });
            Assert.Equal(PatientGender.Unspecified, loaded.Patient.Gender);
            Assert.Equal(string.Empty, loaded.Patient.GetCustomField(CustomPatientField.Field1).Value);
            // The city is still the first save's, even though the address was never loaded in the
            // editing session.
            Assert.Equal("Bergen", loaded.Patient.Address.City);
            Assert.Equal("Voss", loaded.Incident.IncidentAddress.City);
            Assert.Equal(OutcomeSurvivedToDischarge.Unknown, loaded.Outcome.SurvivedToDischarge);
            // This field was not edited, so it must survive the save that changed survival.
            Assert.Equal(OutcomePerformanceCategory.Category2, loaded.Outcome.CPCAtDischarge);
            Assert.Equal("Engine 2", loaded.Incident.Responders.Single(r => r.ResponderNumber == ResponderNumber.Responder2).Vehicle);
            // Only responder 2 remains, since responder 1 was deleted.
            Assert.Equal(1, loaded.Incident.Responders.Count);
            Assert.Equal(
                new[] { Tuple.Create(EventType.EVENT_TYPE_INCIDENT_DISPATCH, new DateTime(2021, 3, 4, 9, 50, 0), ResponderNumber.Unspecified),
                        Tuple.Create(EventType.EVENT_TYPE_INCIDENT_EN_ROUTE, new DateTime(2021, 3, 4, 9, 58, 0), ResponderNumber.Responder2) },
                loaded.Incident.IncidentEvents.OrderBy(e => e.DateTime).Select(e => Tuple.Create(e.Type, e.DateTime, e.ResponderNumber)));
            Assert.Empty(loaded.DevicePatientRecords);
            // The rhythm case event went away with its device patient record.
            Assert.Empty(loaded.Events);
            // Both subqueries count by the deleted record's id, so the sum is 0 only if no
            // location or associated device rows remain.
            Assert.Equal("0", _server.Sql(_server.CaseDatabase,
                "SELECT (SELECT count(*) FROM dbo.locations WHERE device_patient_record_id = :'id'::integer) + (SELECT count(*) FROM dbo.associateddevices WHERE device_patient_record_id = :'id'::integer)",
                "id=" + recordId).Trim());
        }

        [Fact]
        public void ResponderOfAFailedSaveIsAddedAgainByTheNextSave()
        {
            int id = SaveNewCase(_server.OpenSession()).Id.Persistent;
            IDatabaseRepositorySession session = _server.OpenSession();
            ICaseEntity edited = session.CaseDataAccessor.LoadCase(id, EntityLoadMode.WritableWithLock);
            edited.Incident.Responders.CreateNew(ResponderNumber.Responder2).Vehicle = "Engine 2";
            // Responder 3 is stored meanwhile, so the save fails after responder 2 was written.
            _server.Sql(_server.CaseDatabase, "INSERT INTO dbo.incidentresponders (case_id, responder_number) VALUES (:'id'::integer, 3)", "id=" + id);
            IResponderEntity third = edited.Incident.Responders.CreateNew(ResponderNumber.Responder3);
            // Any exception is accepted; this test only needs the save to fail.
            Assert.ThrowsAny<Exception>(() => session.CaseDataAccessor.SaveCase(edited, false));

            // With responder 3 taken out, the retry can succeed. Responder 2 still has to be
            // treated as new by the retry, or it would be missing in the read-back.
            edited.Incident.Responders.Delete(third);
            session.CaseDataAccessor.SaveCase(edited, false);

            ICaseEntity loaded = _server.OpenSession().CaseDataAccessor.LoadCase(id, EntityLoadMode.ReadOnlyWithoutLock);
            // ByNumber finds responder 2 only if the retry inserted it again after the failure.
            Assert.Equal("Engine 2", loaded.Incident.Responders.ByNumber(ResponderNumber.Responder2).Vehicle);
        }

        [Fact]
        public void ACaseDeletedMeanwhileLoadsItsRemainingPartsBlankAndItsSaveIsRefused()
        {
            int id = SaveNewCase(_server.OpenSession()).Id.Persistent;
            IDatabaseRepositorySession session = _server.OpenSession();
            // The case stays open, writable and locked, in this session while another session
            // deletes it.
            ICaseEntity open = session.CaseDataAccessor.LoadCase(id, EntityLoadMode.WritableWithLock);

            // The same user deletes it in another session; every row of the case goes with it.
            _server.OpenSession().DeleteCase(id);
            // Raw counts confirm that the delete removed the case's rows from each listed table
            // before the open entity is used again.
            foreach (string table in new[] { "patients", "incidents", "incidentevents", "incidentresponders", "devicepatientrecords", "outcomes", "cardiacs" })
            {
                Assert.Equal(0, Count(table, id));
            }

            // The parts not loaded yet (the patient, the incident and the device patient records were, for the log)
            // load now as blank entities of the case, not errors.
            Assert.Empty(open.Incident.Responders);
            Assert.Empty(open.Incident.IncidentEvents);
            // Unspecified instead of the saved Yes shows that the outcome was read after the
            // delete.
            Assert.Equal(OutcomeSurvivedToDischarge.Unspecified, open.Outcome.SurvivedToDischarge);
            Assert.Equal(CardiacROSC.Unspecified, open.Cardiac.ROSC);

            // The edit goes to the patient, a part loaded before the delete.
            open.Patient.Name.LastName = "Late";
            // The save must be refused with EntityDoesNotExistException and, as the next line
            // checks, must not create the patient row again.
            Assert.Throws<EntityDoesNotExistException>(() => session.CaseDataAccessor.SaveCase(open, false));
            Assert.Equal(0, Count("patients", id));
        }
    }
}
