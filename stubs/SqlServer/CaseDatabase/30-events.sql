-- Part of the stand-in for SQL Server (stubs/SqlServer): the case events of a case database, as PostgreSQL.
-- Case events with their values and vitals, the reports of the device patient records, and the bindings of
-- events to reports and of reports to reports; the procedures 043's DatabaseHelper.CaseEvents.cs and .ReportsAndCPRData.cs call on them.
-- Rows hang on dbo.cases (10-cases.sql) and dbo.devicepatientrecords (20-patient.sql). The references from an event
-- to its device patient record and from a report to its primary event are checked at commit, so that deleting a
-- case, which cascades along both, passes.

-- A case event; it may name the device patient record it came from. ProviderID is the event provider's id.
CREATE TABLE dbo.caseevents (
    case_event_id integer GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    case_id integer NOT NULL REFERENCES dbo.cases ON DELETE CASCADE,
    event_type_id integer NOT NULL,
    note text,
    device_patient_record_id integer REFERENCES dbo.devicepatientrecords DEFERRABLE INITIALLY DEFERRED,
    device_time timestamp,
    device_event_id integer,
    include_waveform boolean NOT NULL,
    provider_id text
);
CREATE INDEX ON dbo.caseevents (case_id);

-- A value of an event; data_type (EventValueDataType: 1 int, 2 bool, 3 string) says which column holds it.
CREATE TABLE dbo.eventvalues (
    event_value_id integer GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    case_event_id integer NOT NULL REFERENCES dbo.caseevents ON DELETE CASCADE,
    event_value_type_id integer NOT NULL,
    data_type integer NOT NULL,
    int_value integer,
    bool_value boolean,
    string_value text
);
CREATE INDEX ON dbo.eventvalues (case_event_id);

-- A vital of an event; a NULL raw value is a vital without a valid reading.
CREATE TABLE dbo.eventvitals (
    event_vital_id integer GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    case_event_id integer NOT NULL REFERENCES dbo.caseevents ON DELETE CASCADE,
    event_vital_type_id integer NOT NULL,
    raw_value smallint
);
CREATE INDEX ON dbo.eventvitals (case_event_id);

-- A report of a device patient record (and so of its case).
CREATE TABLE dbo.reports (
    report_id integer GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    device_patient_record_id integer NOT NULL REFERENCES dbo.devicepatientrecords ON DELETE CASCADE,
    report_type_id integer NOT NULL,
    report_status_id integer NOT NULL,
    primary_event_id integer REFERENCES dbo.caseevents DEFERRABLE INITIALLY DEFERRED,
    has_audio boolean NOT NULL,
    origin_report_id integer REFERENCES dbo.reports ON DELETE SET NULL,
    waveform_interpretations text
);
CREATE INDEX ON dbo.reports (device_patient_record_id);

-- The reports an event is bound to (reports of the event's device patient record).
CREATE TABLE dbo.event2reportbindings (
    case_event_id integer NOT NULL REFERENCES dbo.caseevents ON DELETE CASCADE,
    report_id integer NOT NULL REFERENCES dbo.reports ON DELETE CASCADE,
    PRIMARY KEY (case_event_id, report_id)
);

-- The secondary reports bound to a primary report (reports of the same case).
CREATE TABLE dbo.report2reportbindings (
    primary_report_id integer NOT NULL REFERENCES dbo.reports ON DELETE CASCADE,
    secondary_report_id integer NOT NULL REFERENCES dbo.reports ON DELETE CASCADE,
    PRIMARY KEY (primary_report_id, secondary_report_id)
);

-- Device patient records ------------------------------------------------------------------------------------

-- The record id stored for a device patient record of this DPR id (in any case), if there is one.
CREATE FUNCTION dbo.GetRecordIdByDprId(sessionid bytea, dprid text)
RETURNS TABLE ("RecordID" text)
LANGUAGE sql AS $$
    SELECT d.record_id FROM dbo.devicepatientrecords d
    WHERE d.dpr_id = GetRecordIdByDprId.dprid
    ORDER BY d.device_patient_record_id
    LIMIT 1
$$;

CREATE FUNCTION dbo.ListRecordIDs(sessionid bytea, caseid integer)
RETURNS TABLE ("RecordID" text)
LANGUAGE sql AS $$
    SELECT d.record_id FROM dbo.devicepatientrecords d
    WHERE d.case_id = ListRecordIDs.caseid
    ORDER BY d.device_patient_record_id
$$;

-- Case events -----------------------------------------------------------------------------------------------

CREATE FUNCTION dbo.AddCaseEvent(sessionid bytea, caseid integer, eventtypeid integer, includewaveform boolean,
    note text DEFAULT NULL, devicepatientrecordid integer DEFAULT NULL, devicetime timestamp DEFAULT NULL,
    deviceeventid integer DEFAULT NULL, providerid text DEFAULT NULL, OUT caseeventid integer)
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM dbo.checkcaseexists(caseid);
    INSERT INTO dbo.caseevents (case_id, event_type_id, note, device_patient_record_id, device_time,
                                device_event_id, include_waveform, provider_id)
    VALUES (caseid, eventtypeid, note, devicepatientrecordid, devicetime, deviceeventid, includewaveform, providerid)
    RETURNING case_event_id INTO caseeventid;
END $$;

CREATE FUNCTION dbo.UpdateCaseEvent(sessionid bytea, caseeventid integer, includewaveform boolean,
    note text DEFAULT NULL, devicepatientrecordid integer DEFAULT NULL, devicetime timestamp DEFAULT NULL,
    deviceeventid integer DEFAULT NULL, providerid text DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE dbo.caseevents e
    SET note = UpdateCaseEvent.note, device_patient_record_id = devicepatientrecordid, device_time = devicetime,
        device_event_id = deviceeventid, include_waveform = includewaveform, provider_id = providerid
    WHERE e.case_event_id = caseeventid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'CaseEventDoesNotExist';
    END IF;
END $$;

-- Its values, vitals and report bindings go with it; a report's primary event is refused.
CREATE FUNCTION dbo.DeleteCaseEvent(sessionid bytea, caseeventid integer)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM dbo.reports r WHERE r.primary_event_id = caseeventid) THEN
        RAISE EXCEPTION 'ReportPrimaryEventCannotBeDeleted';
    END IF;
    DELETE FROM dbo.caseevents e WHERE e.case_event_id = caseeventid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'CaseEventDoesNotExist';
    END IF;
END $$;

CREATE FUNCTION dbo.ListCaseEvents(sessionid bytea, caseid integer)
RETURNS TABLE ("CaseEventID" integer, "EventTypeID" integer, "Note" text, "DevicePatientRecordID" integer,
               "DeviceTime" timestamp, "DeviceEventID" integer, "IncludeWaveform" boolean, "ProviderID" text)
LANGUAGE sql AS $$
    SELECT e.case_event_id, e.event_type_id, e.note, e.device_patient_record_id, e.device_time,
           e.device_event_id, e.include_waveform, e.provider_id
    FROM dbo.caseevents e
    WHERE e.case_id = ListCaseEvents.caseid
    ORDER BY e.case_event_id
$$;

-- Event values ----------------------------------------------------------------------------------------------

-- One value of an event, of the given data type; the three Add/Update pairs below differ only in the type.
CREATE FUNCTION dbo.addeventvalue(caseeventid integer, eventvaluetypeid integer, datatype integer,
    intvalue integer, boolvalue boolean, stringvalue text)
RETURNS integer
LANGUAGE plpgsql AS $$
DECLARE
    id integer;
BEGIN
    IF NOT EXISTS (SELECT 1 FROM dbo.caseevents e WHERE e.case_event_id = caseeventid) THEN
        RAISE EXCEPTION 'CaseEventDoesNotExist';
    END IF;
    INSERT INTO dbo.eventvalues (case_event_id, event_value_type_id, data_type, int_value, bool_value, string_value)
    VALUES (caseeventid, eventvaluetypeid, datatype, intvalue, boolvalue, stringvalue)
    RETURNING event_value_id INTO id;
    RETURN id;
END $$;

CREATE FUNCTION dbo.updateeventvalue(eventvalueid integer, datatype integer,
    intvalue integer, boolvalue boolean, stringvalue text)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE dbo.eventvalues v
    SET data_type = datatype, int_value = intvalue, bool_value = boolvalue, string_value = stringvalue
    WHERE v.event_value_id = eventvalueid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'EventValueDoesNotExist';
    END IF;
END $$;

CREATE FUNCTION dbo.AddEventValueInt(sessionid bytea, caseeventid integer, eventvaluetypeid integer, value integer,
    OUT eventvalueid integer)
LANGUAGE sql AS $$ SELECT dbo.addeventvalue(caseeventid, eventvaluetypeid, 1, value, NULL, NULL) $$;

CREATE FUNCTION dbo.AddEventValueBool(sessionid bytea, caseeventid integer, eventvaluetypeid integer, value boolean,
    OUT eventvalueid integer)
LANGUAGE sql AS $$ SELECT dbo.addeventvalue(caseeventid, eventvaluetypeid, 2, NULL, value, NULL) $$;

CREATE FUNCTION dbo.AddEventValueString(sessionid bytea, caseeventid integer, eventvaluetypeid integer,
    value text DEFAULT NULL, OUT eventvalueid integer)
LANGUAGE sql AS $$ SELECT dbo.addeventvalue(caseeventid, eventvaluetypeid, 3, NULL, NULL, value) $$;

CREATE FUNCTION dbo.UpdateEventValueInt(sessionid bytea, eventvalueid integer, value integer)
RETURNS void
LANGUAGE sql AS $$ SELECT dbo.updateeventvalue(eventvalueid, 1, value, NULL, NULL) $$;

CREATE FUNCTION dbo.UpdateEventValueBool(sessionid bytea, eventvalueid integer, value boolean)
RETURNS void
LANGUAGE sql AS $$ SELECT dbo.updateeventvalue(eventvalueid, 2, NULL, value, NULL) $$;

CREATE FUNCTION dbo.UpdateEventValueString(sessionid bytea, eventvalueid integer, value text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $$ SELECT dbo.updateeventvalue(eventvalueid, 3, NULL, NULL, value) $$;

CREATE FUNCTION dbo.DeleteCaseEventValue(sessionid bytea, eventvalueid integer)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM dbo.eventvalues v WHERE v.event_value_id = eventvalueid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'EventValueDoesNotExist';
    END IF;
END $$;

CREATE FUNCTION dbo.ListEventValues(sessionid bytea, caseeventid integer)
RETURNS TABLE ("EventValueID" integer, "EventValueTypeID" integer, "DataType" integer, "IntValue" integer,
               "BoolValue" boolean, "StringValue" text)
LANGUAGE sql AS $$
    SELECT v.event_value_id, v.event_value_type_id, v.data_type, v.int_value, v.bool_value, v.string_value
    FROM dbo.eventvalues v
    WHERE v.case_event_id = ListEventValues.caseeventid
    ORDER BY v.event_value_id
$$;

-- Event vitals (a vital is an event value of its own kind: a missing one is EventValueDoesNotExist) -------

CREATE FUNCTION dbo.AddEventVital(sessionid bytea, caseeventid integer, eventvitaltypeid integer,
    rawvalue smallint DEFAULT NULL, OUT eventvitalid integer)
LANGUAGE plpgsql AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM dbo.caseevents e WHERE e.case_event_id = caseeventid) THEN
        RAISE EXCEPTION 'CaseEventDoesNotExist';
    END IF;
    INSERT INTO dbo.eventvitals (case_event_id, event_vital_type_id, raw_value)
    VALUES (caseeventid, eventvitaltypeid, rawvalue)
    RETURNING event_vital_id INTO eventvitalid;
END $$;

CREATE FUNCTION dbo.UpdateEventVital(sessionid bytea, eventvitalid integer, rawvalue smallint DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE dbo.eventvitals v SET raw_value = rawvalue WHERE v.event_vital_id = eventvitalid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'EventValueDoesNotExist';
    END IF;
END $$;

CREATE FUNCTION dbo.DeleteEventVital(sessionid bytea, eventvitalid integer)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM dbo.eventvitals v WHERE v.event_vital_id = eventvitalid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'EventValueDoesNotExist';
    END IF;
END $$;

CREATE FUNCTION dbo.ListEventVitals(sessionid bytea, caseeventid integer)
RETURNS TABLE ("EventVitalID" integer, "EventVitalTypeID" integer, "RawValue" smallint)
LANGUAGE sql AS $$
    SELECT v.event_vital_id, v.event_vital_type_id, v.raw_value
    FROM dbo.eventvitals v
    WHERE v.case_event_id = ListEventVitals.caseeventid
    ORDER BY v.event_vital_id
$$;

-- Reports ---------------------------------------------------------------------------------------------------

-- A report's primary event must exist and belong to the report's device patient record.
CREATE FUNCTION dbo.checkprimaryevent(primaryeventid integer, devicepatientrecordid integer)
RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    eventdpr integer;
BEGIN
    IF primaryeventid IS NULL THEN
        RETURN;
    END IF;
    SELECT e.device_patient_record_id INTO eventdpr FROM dbo.caseevents e WHERE e.case_event_id = primaryeventid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'ReportPrimaryEventDoesNotExist';
    END IF;
    IF eventdpr IS DISTINCT FROM devicepatientrecordid THEN
        RAISE EXCEPTION 'InvalidPrimaryEventDPR';
    END IF;
END $$;

CREATE FUNCTION dbo.AddReport(sessionid bytea, reporttypeid integer, devicepatientrecordid integer,
    reportstatusid integer, hasaudio boolean, primaryeventid integer DEFAULT NULL, originreportid integer DEFAULT NULL,
    waveforminterpretations text DEFAULT NULL, OUT reportid integer)
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM dbo.checkprimaryevent(primaryeventid, devicepatientrecordid);
    INSERT INTO dbo.reports (device_patient_record_id, report_type_id, report_status_id, primary_event_id,
                             has_audio, origin_report_id, waveform_interpretations)
    VALUES (devicepatientrecordid, reporttypeid, reportstatusid, primaryeventid, hasaudio, originreportid,
            waveforminterpretations)
    RETURNING report_id INTO reportid;
END $$;

-- The waveform interpretations change only when asked to (the device episode changed).
CREATE FUNCTION dbo.UpdateReport(sessionid bytea, reportid integer, reportstatusid integer, hasaudio boolean,
    updatewaveforminterpretations boolean, primaryeventid integer DEFAULT NULL, originreportid integer DEFAULT NULL,
    waveforminterpretations text DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    dpr integer;
BEGIN
    SELECT r.device_patient_record_id INTO dpr FROM dbo.reports r WHERE r.report_id = reportid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'ReportDoesNotExist';
    END IF;
    PERFORM dbo.checkprimaryevent(primaryeventid, dpr);
    UPDATE dbo.reports r
    SET report_status_id = reportstatusid, primary_event_id = primaryeventid, has_audio = hasaudio,
        origin_report_id = originreportid,
        waveform_interpretations = CASE WHEN updatewaveforminterpretations THEN UpdateReport.waveforminterpretations
                                        ELSE r.waveform_interpretations END
    WHERE r.report_id = reportid;
END $$;

-- Its bindings (and what else hangs on the report) go with it.
CREATE FUNCTION dbo.DeleteReport(sessionid bytea, reportid integer)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM dbo.reports r WHERE r.report_id = reportid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'ReportDoesNotExist';
    END IF;
END $$;

CREATE FUNCTION dbo.ListReports(sessionid bytea, devicepatientrecordid integer)
RETURNS TABLE ("ReportID" integer, "ReportTypeID" integer, "ReportStatusID" integer, "HasAudio" boolean,
               "PrimaryEventID" integer, "OriginReportID" integer)
LANGUAGE sql AS $$
    SELECT r.report_id, r.report_type_id, r.report_status_id, r.has_audio, r.primary_event_id, r.origin_report_id
    FROM dbo.reports r
    WHERE r.device_patient_record_id = ListReports.devicepatientrecordid
    ORDER BY r.report_id
$$;

-- Event-to-report bindings: <Reports><Report ID="..." /></Reports> -----------------------------------------

-- Binds the event to the given reports (replacing: to these alone), which must be reports of the event's device
-- patient record.
CREATE FUNCTION dbo.seteventreportbindings(caseeventid integer, reportids xml, replacing boolean)
RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    dpr integer;
    ids integer[];
BEGIN
    SELECT e.device_patient_record_id INTO dpr FROM dbo.caseevents e WHERE e.case_event_id = caseeventid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'CaseEventDoesNotExist';
    END IF;
    SELECT coalesce(array_agg(DISTINCT x.id), '{}') INTO ids
    FROM XMLTABLE('/Reports/Report' PASSING reportids COLUMNS id integer PATH '@ID') x;
    IF cardinality(ids) > 0 AND dpr IS NULL THEN
        RAISE EXCEPTION 'CaseEventIsNotLinkedToDPR';
    END IF;
    IF (SELECT count(*) FROM dbo.reports r WHERE r.report_id = ANY (ids) AND r.device_patient_record_id = dpr)
       <> cardinality(ids) THEN
        RAISE EXCEPTION 'CannotBindAllReports';
    END IF;
    IF replacing THEN
        DELETE FROM dbo.event2reportbindings b WHERE b.case_event_id = caseeventid;
    END IF;
    INSERT INTO dbo.event2reportbindings (case_event_id, report_id)
    SELECT caseeventid, i FROM unnest(ids) AS i
    ON CONFLICT DO NOTHING;
END $$;

CREATE FUNCTION dbo.AddEvent2ReportBindings(sessionid bytea, caseeventid integer, reportids xml)
RETURNS void
LANGUAGE sql AS $$ SELECT dbo.seteventreportbindings(caseeventid, reportids, false) $$;

CREATE FUNCTION dbo.UpdateEvent2ReportBindings(sessionid bytea, caseeventid integer, reportids xml)
RETURNS void
LANGUAGE sql AS $$ SELECT dbo.seteventreportbindings(caseeventid, reportids, true) $$;

CREATE FUNCTION dbo.ListEvent2ReportBindings(sessionid bytea, caseeventid integer)
RETURNS TABLE ("ReportID" integer)
LANGUAGE sql AS $$
    SELECT b.report_id FROM dbo.event2reportbindings b
    WHERE b.case_event_id = ListEvent2ReportBindings.caseeventid
    ORDER BY b.report_id
$$;

-- Report-to-report bindings: <Reports><Report DevicePatientRecordID="..." ReportID="..." /></Reports> ------

-- Binds the primary report to the given secondary reports (replacing: to these alone): each a report of the
-- named device patient record, in the primary report's case.
CREATE FUNCTION dbo.setreportreportbindings(primaryreportid integer, reportids xml, replacing boolean)
RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    caseid integer;
    pairs integer;
    bindable integer;
    ids integer[];
BEGIN
    SELECT d.case_id INTO caseid
    FROM dbo.reports r JOIN dbo.devicepatientrecords d ON d.device_patient_record_id = r.device_patient_record_id
    WHERE r.report_id = primaryreportid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'ReportDoesNotExist';
    END IF;
    SELECT count(*), count(d.case_id) FILTER (WHERE d.case_id = caseid), coalesce(array_agg(s.report), '{}')
    INTO pairs, bindable, ids
    FROM (SELECT DISTINCT x.dpr, x.report
          FROM XMLTABLE('/Reports/Report' PASSING reportids
                        COLUMNS dpr integer PATH '@DevicePatientRecordID', report integer PATH '@ReportID') x) s
    LEFT JOIN dbo.reports r ON r.report_id = s.report AND r.device_patient_record_id = s.dpr
    LEFT JOIN dbo.devicepatientrecords d ON d.device_patient_record_id = r.device_patient_record_id;
    IF bindable <> pairs THEN
        RAISE EXCEPTION 'CannotBindAllReportsToReport';
    END IF;
    IF replacing THEN
        DELETE FROM dbo.report2reportbindings b WHERE b.primary_report_id = primaryreportid;
    END IF;
    INSERT INTO dbo.report2reportbindings (primary_report_id, secondary_report_id)
    SELECT primaryreportid, i FROM unnest(ids) AS i
    ON CONFLICT DO NOTHING;
END $$;

CREATE FUNCTION dbo.AddReport2ReportBindings(sessionid bytea, primaryreportid integer, reportids xml)
RETURNS void
LANGUAGE sql AS $$ SELECT dbo.setreportreportbindings(primaryreportid, reportids, false) $$;

CREATE FUNCTION dbo.UpdateReport2ReportBindings(sessionid bytea, primaryreportid integer, reportids xml)
RETURNS void
LANGUAGE sql AS $$ SELECT dbo.setreportreportbindings(primaryreportid, reportids, true) $$;

CREATE FUNCTION dbo.ListReport2ReportBindings(sessionid bytea, reportid integer)
RETURNS TABLE ("DevicePatientRecordID" integer, "ReportID" integer)
LANGUAGE sql AS $$
    SELECT r.device_patient_record_id, r.report_id
    FROM dbo.report2reportbindings b JOIN dbo.reports r ON r.report_id = b.secondary_report_id
    WHERE b.primary_report_id = ListReport2ReportBindings.reportid
    ORDER BY r.report_id
$$;
