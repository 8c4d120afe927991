-- Part of the stand-in for SQL Server (stubs/SqlServer): a case's patient and incident, loaded after 10-cases.sql.
-- The patient, the incident with its events and responders, the device patient records with their location and
-- associated device, the outcome and the cardiac data of a case, and the procedures of 043 that write and read them
-- (Helpers/DatabaseHelper.PatientIncidentAndDevices.cs, and AddOrUpdateCardiac, AddOrUpdateOutcome, GetOutcome of
-- DatabaseHelper.CaseAttachmentsAndComments.cs).
-- Every row hangs on dbo.cases and goes with it; the addresses are 10-cases.sql's, named by their key.
-- A parameter the caller leaves out stands for an empty value: an update writes it as NULL (the patient's and the
-- incident's address excepted: the caller leaves it out when it has not loaded it, and the link stays).

-- The patient of a case (PatientEntity, PersonNameEntity).
CREATE TABLE dbo.patients (
    case_id integer PRIMARY KEY REFERENCES dbo.cases ON DELETE CASCADE,
    address_id integer REFERENCES dbo.addresses ON DELETE SET NULL,
    user_entered_patient_id text,
    first_name text,
    last_name text,
    middle_name text,
    gender_id integer,
    age integer,
    age_units_id integer,
    birth_date timestamp,
    race text,
    national_id text,
    phone_number text,
    custom_field1 text,
    custom_field2 text,
    custom_field3 text
);

-- The incident of a case (IncidentEntity).
CREATE TABLE dbo.incidents (
    case_id integer PRIMARY KEY REFERENCES dbo.cases ON DELETE CASCADE,
    address_id integer REFERENCES dbo.addresses ON DELETE SET NULL,
    user_entered_incident_id text,
    incident_geographic_code text,
    incident_type text,
    incident_location_type text,
    incident_location_name text,
    location_inside_facility text,
    custom_field1 text,
    custom_field2 text,
    custom_field3 text
);

-- The incident's events (IncidentEventEntity): a type, a time and the responder it is for, if any.
CREATE TABLE dbo.incidentevents (
    incident_event_id integer GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    case_id integer NOT NULL REFERENCES dbo.cases ON DELETE CASCADE,
    event_type_id integer NOT NULL,
    date_time timestamp NOT NULL,
    responder_number integer
);
CREATE INDEX ON dbo.incidentevents (case_id);

-- The incident's responders (ResponderEntity), one of a number in a case (ResponderList is keyed by it).
CREATE TABLE dbo.incidentresponders (
    responder_id integer GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    case_id integer NOT NULL REFERENCES dbo.cases ON DELETE CASCADE,
    responder_number integer NOT NULL,
    responder_type text,
    status_at_dispatch text,
    vehicle text,
    UNIQUE (case_id, responder_number)
);

-- The device patient records of a case (DevicePatientRecordEntity).
CREATE TABLE dbo.devicepatientrecords (
    device_patient_record_id integer GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    case_id integer NOT NULL REFERENCES dbo.cases ON DELETE CASCADE,
    dpr_id text,
    record_id text NOT NULL,
    device_model_id integer NOT NULL,
    device_id text,
    device_serial_number text,
    time_adjustment_type integer,
    system_time_adjustment_in_days double precision NOT NULL,
    user_time_adjustment_in_days double precision NOT NULL,
    power_on_device_time timestamp NOT NULL,
    duration_in_days double precision,
    pacing_duration_in_days double precision
);
CREATE INDEX ON dbo.devicepatientrecords (case_id);
CREATE INDEX ON dbo.devicepatientrecords (dpr_id);

-- The location of a device patient record (LocationInfoEntity), at most one.
CREATE TABLE dbo.locations (
    device_patient_record_id integer PRIMARY KEY REFERENCES dbo.devicepatientrecords ON DELETE CASCADE,
    location_type integer NOT NULL,
    date_time timestamp,
    mac_address text,
    description text
);

-- The device associated with a device patient record (AssociatedDeviceEntity), at most one.
CREATE TABLE dbo.associateddevices (
    device_patient_record_id integer PRIMARY KEY REFERENCES dbo.devicepatientrecords ON DELETE CASCADE,
    device_model_id integer NOT NULL,
    serial_number text,
    device_id text
);

-- The outcome of a case (OutcomeEntity).
CREATE TABLE dbo.outcomes (
    case_id integer PRIMARY KEY REFERENCES dbo.cases ON DELETE CASCADE,
    cpc_at_discharge integer,
    opc_at_discharge integer,
    survived_to_one_year integer,
    survived_to_discharge integer,
    survived_to_admission integer,
    survived_to_ed integer,
    custom_field1 text,
    custom_field2 text,
    custom_field3 text
);

-- The cardiac data of a case (CardiacEntity).
CREATE TABLE dbo.cardiacs (
    case_id integer PRIMARY KEY REFERENCES dbo.cases ON DELETE CASCADE,
    initial_rhythm text,
    type_of_intervention text,
    arrest_witnessed_by text,
    possible_mi integer,
    confirmed_mi integer,
    st_elevation integer,
    rosc integer,
    bystander_cpr integer,
    resuscitation_attempted integer,
    etiology_flag integer,
    confirmed_arrest integer,
    custom_field1 text,
    custom_field2 text,
    custom_field3 text
);

-- Raises AddressDoesNotExist unless the address (when one is named) is stored.
CREATE FUNCTION dbo.checkaddressexists(addressid integer) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    IF checkaddressexists.addressid IS NOT NULL
       AND NOT EXISTS (SELECT 1 FROM dbo.addresses a WHERE a.address_id = checkaddressexists.addressid) THEN
        RAISE EXCEPTION 'AddressDoesNotExist';
    END IF;
END $$;

-- Patient ---------------------------------------------------------------------------------------------------------

CREATE FUNCTION dbo.AddOrUpdatePatient(
    sessionid bytea, caseid integer, addressid integer DEFAULT NULL, userenteredpatientid text DEFAULT NULL,
    firstname text DEFAULT NULL, lastname text DEFAULT NULL, middlename text DEFAULT NULL,
    genderid integer DEFAULT NULL, age integer DEFAULT NULL, ageunitsid integer DEFAULT NULL,
    birthdate timestamp DEFAULT NULL, race text DEFAULT NULL, nationalid text DEFAULT NULL,
    phonenumber text DEFAULT NULL, customfield1 text DEFAULT NULL, customfield2 text DEFAULT NULL,
    customfield3 text DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
#variable_conflict use_column
BEGIN
    PERFORM dbo.checkcaseexists(AddOrUpdatePatient.caseid);
    PERFORM dbo.checkaddressexists(AddOrUpdatePatient.addressid);
    INSERT INTO dbo.patients AS p (case_id, address_id, user_entered_patient_id, first_name, last_name, middle_name,
                                   gender_id, age, age_units_id, birth_date, race, national_id, phone_number,
                                   custom_field1, custom_field2, custom_field3)
    VALUES (AddOrUpdatePatient.caseid, AddOrUpdatePatient.addressid, AddOrUpdatePatient.userenteredpatientid,
            AddOrUpdatePatient.firstname, AddOrUpdatePatient.lastname, AddOrUpdatePatient.middlename,
            AddOrUpdatePatient.genderid, AddOrUpdatePatient.age, AddOrUpdatePatient.ageunitsid,
            AddOrUpdatePatient.birthdate, AddOrUpdatePatient.race, AddOrUpdatePatient.nationalid,
            AddOrUpdatePatient.phonenumber, AddOrUpdatePatient.customfield1, AddOrUpdatePatient.customfield2,
            AddOrUpdatePatient.customfield3)
    ON CONFLICT (case_id) DO UPDATE
    SET address_id = COALESCE(EXCLUDED.address_id, p.address_id),
        user_entered_patient_id = EXCLUDED.user_entered_patient_id, first_name = EXCLUDED.first_name,
        last_name = EXCLUDED.last_name, middle_name = EXCLUDED.middle_name, gender_id = EXCLUDED.gender_id,
        age = EXCLUDED.age, age_units_id = EXCLUDED.age_units_id, birth_date = EXCLUDED.birth_date,
        race = EXCLUDED.race, national_id = EXCLUDED.national_id, phone_number = EXCLUDED.phone_number,
        custom_field1 = EXCLUDED.custom_field1, custom_field2 = EXCLUDED.custom_field2,
        custom_field3 = EXCLUDED.custom_field3;
END $$;

CREATE FUNCTION dbo.GetPatient(sessionid bytea, caseid integer)
RETURNS TABLE ("UserEnteredPatientID" text, "FirstName" text, "LastName" text, "MiddleName" text, "GenderID" integer,
               "Age" integer, "AgeUnitsID" integer, "BirthDate" timestamp, "Race" text, "NationalID" text,
               "PhoneNumber" text, "CustomField1" text, "CustomField2" text, "CustomField3" text)
LANGUAGE sql STABLE AS $$
    SELECT p.user_entered_patient_id, p.first_name, p.last_name, p.middle_name, p.gender_id, p.age, p.age_units_id,
           p.birth_date, p.race, p.national_id, p.phone_number, p.custom_field1, p.custom_field2, p.custom_field3
    FROM dbo.patients p
    WHERE p.case_id = GetPatient.caseid
$$;

-- Incident --------------------------------------------------------------------------------------------------------

CREATE FUNCTION dbo.AddOrUpdateIncident(
    sessionid bytea, caseid integer, addressid integer DEFAULT NULL, userenteredincidentid text DEFAULT NULL,
    incidentgeographiccode text DEFAULT NULL, incidenttype text DEFAULT NULL, incidentlocationtype text DEFAULT NULL,
    incidentlocationname text DEFAULT NULL, locationinsidefacility text DEFAULT NULL,
    customfield1 text DEFAULT NULL, customfield2 text DEFAULT NULL, customfield3 text DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
#variable_conflict use_column
BEGIN
    PERFORM dbo.checkcaseexists(AddOrUpdateIncident.caseid);
    PERFORM dbo.checkaddressexists(AddOrUpdateIncident.addressid);
    INSERT INTO dbo.incidents AS i (case_id, address_id, user_entered_incident_id, incident_geographic_code,
                                    incident_type, incident_location_type, incident_location_name,
                                    location_inside_facility, custom_field1, custom_field2, custom_field3)
    VALUES (AddOrUpdateIncident.caseid, AddOrUpdateIncident.addressid, AddOrUpdateIncident.userenteredincidentid,
            AddOrUpdateIncident.incidentgeographiccode, AddOrUpdateIncident.incidenttype,
            AddOrUpdateIncident.incidentlocationtype, AddOrUpdateIncident.incidentlocationname,
            AddOrUpdateIncident.locationinsidefacility, AddOrUpdateIncident.customfield1,
            AddOrUpdateIncident.customfield2, AddOrUpdateIncident.customfield3)
    ON CONFLICT (case_id) DO UPDATE
    SET address_id = COALESCE(EXCLUDED.address_id, i.address_id),
        user_entered_incident_id = EXCLUDED.user_entered_incident_id,
        incident_geographic_code = EXCLUDED.incident_geographic_code, incident_type = EXCLUDED.incident_type,
        incident_location_type = EXCLUDED.incident_location_type,
        incident_location_name = EXCLUDED.incident_location_name,
        location_inside_facility = EXCLUDED.location_inside_facility, custom_field1 = EXCLUDED.custom_field1,
        custom_field2 = EXCLUDED.custom_field2, custom_field3 = EXCLUDED.custom_field3;
END $$;

CREATE FUNCTION dbo.GetIncident(sessionid bytea, caseid integer)
RETURNS TABLE ("UserEnteredIncidentID" text, "IncidentGeographicCode" text, "IncidentType" text,
               "IncidentLocationType" text, "IncidentLocationName" text, "LocationInsideFacility" text,
               "CustomField1" text, "CustomField2" text, "CustomField3" text)
LANGUAGE sql STABLE AS $$
    SELECT i.user_entered_incident_id, i.incident_geographic_code, i.incident_type, i.incident_location_type,
           i.incident_location_name, i.location_inside_facility, i.custom_field1, i.custom_field2, i.custom_field3
    FROM dbo.incidents i
    WHERE i.case_id = GetIncident.caseid
$$;

-- Incident events -------------------------------------------------------------------------------------------------

CREATE FUNCTION dbo.AddIncidentEvent(
    OUT incidenteventid integer, sessionid bytea, caseid integer, eventtypeid integer, datetime timestamp,
    respondernumber integer DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM dbo.checkcaseexists(AddIncidentEvent.caseid);
    INSERT INTO dbo.incidentevents (case_id, event_type_id, date_time, responder_number)
    VALUES (AddIncidentEvent.caseid, AddIncidentEvent.eventtypeid, AddIncidentEvent.datetime,
            AddIncidentEvent.respondernumber)
    RETURNING incident_event_id INTO AddIncidentEvent.incidenteventid;
END $$;

-- The type and the case stay as added.
CREATE FUNCTION dbo.UpdateIncidentEvent(
    sessionid bytea, incidenteventid integer, datetime timestamp, respondernumber integer DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE dbo.incidentevents
    SET date_time = UpdateIncidentEvent.datetime, responder_number = UpdateIncidentEvent.respondernumber
    WHERE incident_event_id = UpdateIncidentEvent.incidenteventid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'IncidentEventDoesNotExist';
    END IF;
END $$;

CREATE FUNCTION dbo.DeleteIncidentEvent(sessionid bytea, incidenteventid integer)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM dbo.incidentevents WHERE incident_event_id = DeleteIncidentEvent.incidenteventid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'IncidentEventDoesNotExist';
    END IF;
END $$;

CREATE FUNCTION dbo.ListIncidentEvents(sessionid bytea, caseid integer)
RETURNS TABLE ("IncidentEventID" integer, "EventTypeID" integer, "ResponderNumber" integer, "DateTime" timestamp)
LANGUAGE sql STABLE AS $$
    SELECT e.incident_event_id, e.event_type_id, e.responder_number, e.date_time
    FROM dbo.incidentevents e
    WHERE e.case_id = ListIncidentEvents.caseid
    ORDER BY e.date_time, e.incident_event_id
$$;

-- Incident responders ---------------------------------------------------------------------------------------------

CREATE FUNCTION dbo.AddIncidentResponder(
    OUT responderid integer, sessionid bytea, caseid integer, respondernumber integer,
    respondertype text DEFAULT NULL, statusatdispatch text DEFAULT NULL, vehicle text DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM dbo.checkcaseexists(AddIncidentResponder.caseid);
    INSERT INTO dbo.incidentresponders (case_id, responder_number, responder_type, status_at_dispatch, vehicle)
    VALUES (AddIncidentResponder.caseid, AddIncidentResponder.respondernumber, AddIncidentResponder.respondertype,
            AddIncidentResponder.statusatdispatch, AddIncidentResponder.vehicle)
    RETURNING responder_id INTO AddIncidentResponder.responderid;
END $$;

-- The responder number stays as added.
CREATE FUNCTION dbo.UpdateIncidentResponder(
    sessionid bytea, responderid integer, respondertype text DEFAULT NULL, statusatdispatch text DEFAULT NULL,
    vehicle text DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
#variable_conflict use_column
BEGIN
    UPDATE dbo.incidentresponders
    SET responder_type = UpdateIncidentResponder.respondertype,
        status_at_dispatch = UpdateIncidentResponder.statusatdispatch, vehicle = UpdateIncidentResponder.vehicle
    WHERE responder_id = UpdateIncidentResponder.responderid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'IncidentResponderDoesNotExist';
    END IF;
END $$;

CREATE FUNCTION dbo.DeleteIncidentResponder(sessionid bytea, responderid integer)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM dbo.incidentresponders WHERE responder_id = DeleteIncidentResponder.responderid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'IncidentResponderDoesNotExist';
    END IF;
END $$;

CREATE FUNCTION dbo.ListIncidentResponders(sessionid bytea, caseid integer)
RETURNS TABLE ("ResponderID" integer, "ResponderNumber" integer, "ResponderType" text, "Vehicle" text,
               "StatusAtDispatch" text)
LANGUAGE sql STABLE AS $$
    SELECT r.responder_id, r.responder_number, r.responder_type, r.vehicle, r.status_at_dispatch
    FROM dbo.incidentresponders r
    WHERE r.case_id = ListIncidentResponders.caseid
    ORDER BY r.responder_number
$$;

-- Device patient records, their locations and associated devices --------------------------------------------------

CREATE FUNCTION dbo.AddDevicePatientRecord(
    OUT devicepatientrecordid integer, sessionid bytea, caseid integer, recordid text, devicemodelid integer,
    systemtimeadjustmentindays double precision, usertimeadjustmentindays double precision,
    powerondevicetime timestamp, durationindays double precision, pacingdurationindays double precision,
    dprid text DEFAULT NULL, deviceid text DEFAULT NULL, deviceserialnumber text DEFAULT NULL,
    timeadjustmenttype integer DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM dbo.checkcaseexists(AddDevicePatientRecord.caseid);
    INSERT INTO dbo.devicepatientrecords (case_id, dpr_id, record_id, device_model_id, device_id, device_serial_number,
                                          time_adjustment_type, system_time_adjustment_in_days,
                                          user_time_adjustment_in_days, power_on_device_time, duration_in_days,
                                          pacing_duration_in_days)
    VALUES (AddDevicePatientRecord.caseid, AddDevicePatientRecord.dprid, AddDevicePatientRecord.recordid,
            AddDevicePatientRecord.devicemodelid, AddDevicePatientRecord.deviceid,
            AddDevicePatientRecord.deviceserialnumber, AddDevicePatientRecord.timeadjustmenttype,
            AddDevicePatientRecord.systemtimeadjustmentindays, AddDevicePatientRecord.usertimeadjustmentindays,
            AddDevicePatientRecord.powerondevicetime, AddDevicePatientRecord.durationindays,
            AddDevicePatientRecord.pacingdurationindays)
    RETURNING device_patient_record_id INTO AddDevicePatientRecord.devicepatientrecordid;
END $$;

CREATE FUNCTION dbo.UpdateDevicePatientRecord(
    sessionid bytea, devicepatientrecordid integer, recordid text, devicemodelid integer,
    systemtimeadjustmentindays double precision, usertimeadjustmentindays double precision,
    powerondevicetime timestamp, durationindays double precision, pacingdurationindays double precision,
    dprid text DEFAULT NULL, deviceid text DEFAULT NULL, deviceserialnumber text DEFAULT NULL,
    timeadjustmenttype integer DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE dbo.devicepatientrecords
    SET dpr_id = UpdateDevicePatientRecord.dprid, record_id = UpdateDevicePatientRecord.recordid,
        device_model_id = UpdateDevicePatientRecord.devicemodelid, device_id = UpdateDevicePatientRecord.deviceid,
        device_serial_number = UpdateDevicePatientRecord.deviceserialnumber,
        time_adjustment_type = UpdateDevicePatientRecord.timeadjustmenttype,
        system_time_adjustment_in_days = UpdateDevicePatientRecord.systemtimeadjustmentindays,
        user_time_adjustment_in_days = UpdateDevicePatientRecord.usertimeadjustmentindays,
        power_on_device_time = UpdateDevicePatientRecord.powerondevicetime,
        duration_in_days = UpdateDevicePatientRecord.durationindays,
        pacing_duration_in_days = UpdateDevicePatientRecord.pacingdurationindays
    WHERE device_patient_record_id = UpdateDevicePatientRecord.devicepatientrecordid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'DevicePatientRecordDoesNotExist';
    END IF;
END $$;

-- Its location, associated device and reports (30-events.sql) go with it; case events of its own must have gone
-- before it (the caller deletes them first), and no report of another record may still be bound to one of its own.
CREATE FUNCTION dbo.DeleteDevicePatientRecord(sessionid bytea, devicepatientrecordid integer)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM dbo.caseevents e
               WHERE e.device_patient_record_id = DeleteDevicePatientRecord.devicepatientrecordid) THEN
        RAISE EXCEPTION 'DevicePatientRecordIsReferencedByCaseEvent';
    END IF;
    IF EXISTS (SELECT 1 FROM dbo.report2reportbindings b
               JOIN dbo.reports s ON s.report_id = b.secondary_report_id
               JOIN dbo.reports p ON p.report_id = b.primary_report_id
               WHERE s.device_patient_record_id = DeleteDevicePatientRecord.devicepatientrecordid
                 AND p.device_patient_record_id <> DeleteDevicePatientRecord.devicepatientrecordid) THEN
        RAISE EXCEPTION 'DevicePatientRecordIsReferencedByReport';
    END IF;
    DELETE FROM dbo.devicepatientrecords
    WHERE device_patient_record_id = DeleteDevicePatientRecord.devicepatientrecordid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'DevicePatientRecordDoesNotExist';
    END IF;
END $$;

-- One row a record, with its location and associated device (NULL where it has none).
CREATE FUNCTION dbo.ListDevicePatientRecords(sessionid bytea, caseid integer)
RETURNS TABLE ("DevicePatientRecordID" integer, "DPRID" text, "RecordID" text, "DeviceModelID" integer,
               "DeviceID" text, "DeviceSerialNumber" text, "TimeAdjustmentType" integer,
               "SystemTimeAdjustmentInDays" double precision, "UserTimeAdjustmentInDays" double precision,
               "PowerOnDeviceTime" timestamp, "DurationInDays" double precision,
               "PacingDurationInDays" double precision, "LocationMACAddress" text, "LocationDateTime" timestamp,
               "LocationDescription" text, "LocationType" integer, "AssociatedDeviceModelID" integer,
               "AssociatedDeviceSerialNumber" text, "AssociatedDeviceID" text)
LANGUAGE sql STABLE AS $$
    SELECT d.device_patient_record_id, d.dpr_id, d.record_id, d.device_model_id, d.device_id, d.device_serial_number,
           d.time_adjustment_type, d.system_time_adjustment_in_days, d.user_time_adjustment_in_days,
           d.power_on_device_time, d.duration_in_days, d.pacing_duration_in_days, l.mac_address, l.date_time,
           l.description, l.location_type, a.device_model_id, a.serial_number, a.device_id
    FROM dbo.devicepatientrecords d
    LEFT JOIN dbo.locations l ON l.device_patient_record_id = d.device_patient_record_id
    LEFT JOIN dbo.associateddevices a ON a.device_patient_record_id = d.device_patient_record_id
    WHERE d.case_id = ListDevicePatientRecords.caseid
    ORDER BY d.power_on_device_time, d.device_patient_record_id
$$;

CREATE FUNCTION dbo.AddOrUpdateLocation(
    sessionid bytea, devicepatientrecordid integer, type integer, datetime timestamp DEFAULT NULL,
    macaddress text DEFAULT NULL, description text DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
#variable_conflict use_column
BEGIN
    INSERT INTO dbo.locations (device_patient_record_id, location_type, date_time, mac_address, description)
    VALUES (AddOrUpdateLocation.devicepatientrecordid, AddOrUpdateLocation.type, AddOrUpdateLocation.datetime,
            AddOrUpdateLocation.macaddress, AddOrUpdateLocation.description)
    ON CONFLICT (device_patient_record_id) DO UPDATE
    SET location_type = EXCLUDED.location_type, date_time = EXCLUDED.date_time, mac_address = EXCLUDED.mac_address,
        description = EXCLUDED.description;
END $$;

CREATE FUNCTION dbo.AddOrUpdateAssociatedDevice(
    sessionid bytea, devicepatientrecordid integer, devicemodelid integer, serialnumber text DEFAULT NULL,
    deviceid text DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    INSERT INTO dbo.associateddevices (device_patient_record_id, device_model_id, serial_number, device_id)
    VALUES (AddOrUpdateAssociatedDevice.devicepatientrecordid, AddOrUpdateAssociatedDevice.devicemodelid,
            AddOrUpdateAssociatedDevice.serialnumber, AddOrUpdateAssociatedDevice.deviceid)
    ON CONFLICT (device_patient_record_id) DO UPDATE
    SET device_model_id = EXCLUDED.device_model_id, serial_number = EXCLUDED.serial_number,
        device_id = EXCLUDED.device_id;
END $$;

-- Outcome ---------------------------------------------------------------------------------------------------------

-- The caller leaves out the three survival answers when they are Unknown (3) and sends every other answer, the
-- unset one (0) too: left out, they are stored as Unknown.
CREATE FUNCTION dbo.AddOrUpdateOutcome(
    sessionid bytea, caseid integer, cpcatdischarge integer DEFAULT NULL, opcatdischarge integer DEFAULT NULL,
    survivedtooneyear integer DEFAULT 3, survivedtodischarge integer DEFAULT 3, survivedtoadmission integer DEFAULT 3,
    survivedtoed integer DEFAULT NULL, customfield1 text DEFAULT NULL, customfield2 text DEFAULT NULL,
    customfield3 text DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM dbo.checkcaseexists(AddOrUpdateOutcome.caseid);
    INSERT INTO dbo.outcomes (case_id, cpc_at_discharge, opc_at_discharge, survived_to_one_year, survived_to_discharge,
                              survived_to_admission, survived_to_ed, custom_field1, custom_field2, custom_field3)
    VALUES (AddOrUpdateOutcome.caseid, AddOrUpdateOutcome.cpcatdischarge, AddOrUpdateOutcome.opcatdischarge,
            AddOrUpdateOutcome.survivedtooneyear, AddOrUpdateOutcome.survivedtodischarge,
            AddOrUpdateOutcome.survivedtoadmission, AddOrUpdateOutcome.survivedtoed, AddOrUpdateOutcome.customfield1,
            AddOrUpdateOutcome.customfield2, AddOrUpdateOutcome.customfield3)
    ON CONFLICT (case_id) DO UPDATE
    SET cpc_at_discharge = EXCLUDED.cpc_at_discharge, opc_at_discharge = EXCLUDED.opc_at_discharge,
        survived_to_one_year = EXCLUDED.survived_to_one_year, survived_to_discharge = EXCLUDED.survived_to_discharge,
        survived_to_admission = EXCLUDED.survived_to_admission, survived_to_ed = EXCLUDED.survived_to_ed,
        custom_field1 = EXCLUDED.custom_field1, custom_field2 = EXCLUDED.custom_field2,
        custom_field3 = EXCLUDED.custom_field3;
END $$;

CREATE FUNCTION dbo.GetOutcome(sessionid bytea, caseid integer)
RETURNS TABLE ("CPCAtDischarge" integer, "OPCAtDischarge" integer, "SurvivedToOneYear" integer,
               "SurvivedToDischarge" integer, "SurvivedToAdmission" integer, "SurvivedToED" integer,
               "CustomField1" text, "CustomField2" text, "CustomField3" text)
LANGUAGE sql STABLE AS $$
    SELECT o.cpc_at_discharge, o.opc_at_discharge, o.survived_to_one_year, o.survived_to_discharge,
           o.survived_to_admission, o.survived_to_ed, o.custom_field1, o.custom_field2, o.custom_field3
    FROM dbo.outcomes o
    WHERE o.case_id = GetOutcome.caseid
$$;

-- Cardiac ---------------------------------------------------------------------------------------------------------

CREATE FUNCTION dbo.AddOrUpdateCardiac(
    sessionid bytea, caseid integer, initialrhythm text DEFAULT NULL, typeofintervention text DEFAULT NULL,
    arrestwitnessedby text DEFAULT NULL, possiblemi integer DEFAULT NULL, confirmedmi integer DEFAULT NULL,
    stelevation integer DEFAULT NULL, rosc integer DEFAULT NULL, bystandercpr integer DEFAULT NULL,
    resuscitationattempted integer DEFAULT NULL, etiologyflag integer DEFAULT NULL,
    confirmedarrest integer DEFAULT NULL, customfield1 text DEFAULT NULL, customfield2 text DEFAULT NULL,
    customfield3 text DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
#variable_conflict use_column
BEGIN
    PERFORM dbo.checkcaseexists(AddOrUpdateCardiac.caseid);
    INSERT INTO dbo.cardiacs (case_id, initial_rhythm, type_of_intervention, arrest_witnessed_by, possible_mi,
                              confirmed_mi, st_elevation, rosc, bystander_cpr, resuscitation_attempted,
                              etiology_flag, confirmed_arrest, custom_field1, custom_field2, custom_field3)
    VALUES (AddOrUpdateCardiac.caseid, AddOrUpdateCardiac.initialrhythm, AddOrUpdateCardiac.typeofintervention,
            AddOrUpdateCardiac.arrestwitnessedby, AddOrUpdateCardiac.possiblemi, AddOrUpdateCardiac.confirmedmi,
            AddOrUpdateCardiac.stelevation, AddOrUpdateCardiac.rosc, AddOrUpdateCardiac.bystandercpr,
            AddOrUpdateCardiac.resuscitationattempted, AddOrUpdateCardiac.etiologyflag,
            AddOrUpdateCardiac.confirmedarrest, AddOrUpdateCardiac.customfield1, AddOrUpdateCardiac.customfield2,
            AddOrUpdateCardiac.customfield3)
    ON CONFLICT (case_id) DO UPDATE
    SET initial_rhythm = EXCLUDED.initial_rhythm, type_of_intervention = EXCLUDED.type_of_intervention,
        arrest_witnessed_by = EXCLUDED.arrest_witnessed_by, possible_mi = EXCLUDED.possible_mi,
        confirmed_mi = EXCLUDED.confirmed_mi, st_elevation = EXCLUDED.st_elevation, rosc = EXCLUDED.rosc,
        bystander_cpr = EXCLUDED.bystander_cpr, resuscitation_attempted = EXCLUDED.resuscitation_attempted,
        etiology_flag = EXCLUDED.etiology_flag, confirmed_arrest = EXCLUDED.confirmed_arrest,
        custom_field1 = EXCLUDED.custom_field1, custom_field2 = EXCLUDED.custom_field2,
        custom_field3 = EXCLUDED.custom_field3;
END $$;

CREATE FUNCTION dbo.GetCardiac(sessionid bytea, caseid integer)
RETURNS TABLE ("InitialRhythm" text, "TypeOfIntervention" text, "ArrestWitnessedBy" text, "PossibleMI" integer,
               "ConfirmedMI" integer, "STElevation" integer, "ROSC" integer, "BystanderCPR" integer,
               "ResuscitationAttempted" integer, "EtiologyFlag" integer, "ConfirmedArrest" integer,
               "CustomField1" text, "CustomField2" text, "CustomField3" text)
LANGUAGE sql STABLE AS $$
    SELECT c.initial_rhythm, c.type_of_intervention, c.arrest_witnessed_by, c.possible_mi, c.confirmed_mi,
           c.st_elevation, c.rosc, c.bystander_cpr, c.resuscitation_attempted, c.etiology_flag, c.confirmed_arrest,
           c.custom_field1, c.custom_field2, c.custom_field3
    FROM dbo.cardiacs c
    WHERE c.case_id = GetCardiac.caseid
$$;
