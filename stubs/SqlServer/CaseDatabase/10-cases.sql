-- Part of the stand-in for SQL Server (stubs/SqlServer): the cases of a case database, as PostgreSQL.
-- The case rows with their revisions, the addresses of patients and incidents, the case comments and the case
-- locks, and the procedures of 043's Helpers/DatabaseHelper.cs and DatabaseHelper.CaseAttachmentsAndComments.cs that write and read them
-- (case summaries, the case list with its filters, cognate cases, counts, locks, revisions).
-- The other case tables hang on dbo.cases with ON DELETE CASCADE; the summaries, the filters and the cognate
-- cases read them (20-patient.sql, 30-events.sql, 40-binary.sql), so the functions that do are PL/pgSQL.

-- A case (CaseEntity). The device model, device id and first times are what the case derives from its device
-- patient records and incident events, stored for the case list.
CREATE TABLE dbo.cases (
    case_id integer GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    is_from_lnrs boolean NOT NULL,
    is_cpr boolean NOT NULL,
    has_cpr_report boolean NOT NULL,
    case_status_id integer NOT NULL,
    device_model_id integer,
    device_id text,
    site text,
    notes text,
    first_power_on_adjusted_time timestamp,
    first_call_receipt_time timestamp,
    needs_assistance boolean NOT NULL DEFAULT false,
    revision bytea NOT NULL DEFAULT dbo.newrevision()
);

-- An address of a patient or an incident (dbo.patients and dbo.incidents name it).
CREATE TABLE dbo.addresses (
    address_id integer GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    postal_code text,
    line1 text,
    line2 text,
    country text,
    county_or_region text,
    state_or_province text,
    city text
);

CREATE TABLE dbo.casecomments (
    case_comment_id integer GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    case_id integer NOT NULL REFERENCES dbo.cases ON DELETE CASCADE,
    date_time timestamp NOT NULL,
    user_name text,
    comment text
);
CREATE INDEX ON dbo.casecomments (case_id);

-- The user (of the master database) that has a case open for edit; one lock a case.
CREATE TABLE dbo.caselocks (
    case_id integer PRIMARY KEY REFERENCES dbo.cases ON DELETE CASCADE,
    user_id integer NOT NULL
);

-- Addresses ---------------------------------------------------------------------------------------------------

CREATE FUNCTION dbo.AddAddress(sessionid bytea, OUT addressid integer, postalcode text DEFAULT NULL,
    line1 text DEFAULT NULL, line2 text DEFAULT NULL, country text DEFAULT NULL, countyorregion text DEFAULT NULL,
    stateorprovince text DEFAULT NULL, city text DEFAULT NULL)
LANGUAGE sql AS $$
    INSERT INTO dbo.addresses (postal_code, line1, line2, country, county_or_region, state_or_province, city)
    VALUES (postalcode, AddAddress.line1, AddAddress.line2, AddAddress.country, countyorregion, stateorprovince,
            AddAddress.city)
    RETURNING address_id
$$;

CREATE FUNCTION dbo.UpdateAddress(sessionid bytea, addressid integer, postalcode text DEFAULT NULL,
    line1 text DEFAULT NULL, line2 text DEFAULT NULL, country text DEFAULT NULL, countyorregion text DEFAULT NULL,
    stateorprovince text DEFAULT NULL, city text DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE dbo.addresses a
    SET postal_code = postalcode, line1 = UpdateAddress.line1, line2 = UpdateAddress.line2,
        country = UpdateAddress.country, county_or_region = countyorregion, state_or_province = stateorprovince,
        city = UpdateAddress.city
    WHERE a.address_id = addressid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'AddressDoesNotExist';
    END IF;
END $$;

CREATE FUNCTION dbo.GetPatientAddress(sessionid bytea, caseid integer)
RETURNS TABLE ("AddressID" integer, "Line1" text, "Line2" text, "City" text, "StateOrProvince" text,
               "PostalCode" text, "CountyOrRegion" text, "Country" text)
LANGUAGE plpgsql AS $$
BEGIN
    RETURN QUERY
    SELECT a.address_id, a.line1, a.line2, a.city, a.state_or_province, a.postal_code, a.county_or_region, a.country
    FROM dbo.patients p JOIN dbo.addresses a ON a.address_id = p.address_id
    WHERE p.case_id = GetPatientAddress.caseid;
END $$;

CREATE FUNCTION dbo.GetIncidentAddress(sessionid bytea, caseid integer)
RETURNS TABLE ("AddressID" integer, "Line1" text, "Line2" text, "City" text, "StateOrProvince" text,
               "PostalCode" text, "CountyOrRegion" text, "Country" text)
LANGUAGE plpgsql AS $$
BEGIN
    RETURN QUERY
    SELECT a.address_id, a.line1, a.line2, a.city, a.state_or_province, a.postal_code, a.county_or_region, a.country
    FROM dbo.incidents i JOIN dbo.addresses a ON a.address_id = i.address_id
    WHERE i.case_id = GetIncidentAddress.caseid;
END $$;

-- Cases -------------------------------------------------------------------------------------------------------

-- Raises CaseDoesNotExist unless the case is stored.
CREATE FUNCTION dbo.checkcaseexists(caseid integer) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM dbo.cases c WHERE c.case_id = checkcaseexists.caseid) THEN
        RAISE EXCEPTION 'CaseDoesNotExist';
    END IF;
END $$;

CREATE FUNCTION dbo.AddCase(sessionid bytea, OUT caseid integer, isfromlnrs boolean, iscpr boolean,
    hascprreport boolean, casestatusid integer, devicemodelid integer DEFAULT NULL, deviceid text DEFAULT NULL,
    site text DEFAULT NULL, notes text DEFAULT NULL, firstpoweronadjustedtime timestamp DEFAULT NULL,
    firstcallreceipttime timestamp DEFAULT NULL, OUT revision bytea)
LANGUAGE sql AS $$
    INSERT INTO dbo.cases (is_from_lnrs, is_cpr, has_cpr_report, case_status_id, device_model_id, device_id, site,
                           notes, first_power_on_adjusted_time, first_call_receipt_time)
    VALUES (isfromlnrs, iscpr, hascprreport, casestatusid, devicemodelid, deviceid, AddCase.site, AddCase.notes,
            firstpoweronadjustedtime, firstcallreceipttime)
    RETURNING case_id, revision
$$;

-- Raises CaseDoesNotExist for a case that is not stored and RecordHasBeenModifiedSinceLastRead for a revision
-- other than the stored one.
CREATE FUNCTION dbo.ValidateCaseRevision(sessionid bytea, caseid integer, revision bytea)
RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    stored bytea;
BEGIN
    SELECT c.revision INTO stored FROM dbo.cases c WHERE c.case_id = ValidateCaseRevision.caseid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'CaseDoesNotExist';
    END IF;
    PERFORM dbo.checkrevision(stored, ValidateCaseRevision.revision);
END $$;

CREATE FUNCTION dbo.UpdateCase(sessionid bytea, caseid integer, isfromlnrs boolean, iscpr boolean,
    hascprreport boolean, casestatusid integer, INOUT revision bytea, devicemodelid integer DEFAULT NULL,
    deviceid text DEFAULT NULL, site text DEFAULT NULL, notes text DEFAULT NULL,
    firstpoweronadjustedtime timestamp DEFAULT NULL, firstcallreceipttime timestamp DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM dbo.ValidateCaseRevision(sessionid, caseid, revision);
    UPDATE dbo.cases c
    SET is_from_lnrs = isfromlnrs, is_cpr = iscpr, has_cpr_report = hascprreport, case_status_id = casestatusid,
        device_model_id = devicemodelid, device_id = deviceid, site = UpdateCase.site, notes = UpdateCase.notes,
        first_power_on_adjusted_time = firstpoweronadjustedtime, first_call_receipt_time = firstcallreceipttime,
        revision = dbo.newrevision()
    WHERE c.case_id = UpdateCase.caseid
    RETURNING c.revision INTO UpdateCase.revision;
END $$;

CREATE FUNCTION dbo.GetCase(sessionid bytea, caseid integer)
RETURNS TABLE ("CaseID" integer, "Revision" bytea, "NeedsAssistance" boolean, "Notes" text, "IsFromLNRS" boolean,
               "Site" text, "CaseStatusID" integer, "DeviceModelID" integer, "DeviceID" text,
               "FirstPowerOnAdjustedTime" timestamp, "FirstCallReceiptTime" timestamp, "IsCPR" boolean,
               "HasCPRReport" boolean)
LANGUAGE sql AS $$
    SELECT c.case_id, c.revision, c.needs_assistance, c.notes, c.is_from_lnrs, c.site, c.case_status_id,
           c.device_model_id, c.device_id, c.first_power_on_adjusted_time, c.first_call_receipt_time, c.is_cpr,
           c.has_cpr_report
    FROM dbo.cases c
    WHERE c.case_id = GetCase.caseid
$$;

-- Everything that hangs on the case goes with it (ON DELETE CASCADE), and so do the addresses of its patient and
-- incident. A case another user has open for edit stays (CaseIsLocked).
CREATE FUNCTION dbo.DeleteCase(sessionid bytea, caseid integer)
RETURNS TABLE ("UserEnteredIncidentID" text, "UserEnteredPatientID" text)
LANGUAGE plpgsql AS $$
DECLARE
    lockuserid integer;
    addressids integer[];
BEGIN
    PERFORM dbo.checkcaseexists(DeleteCase.caseid);
    SELECT l.user_id INTO lockuserid FROM dbo.caselocks l WHERE l.case_id = DeleteCase.caseid;
    IF lockuserid <> dbo.sessionuserid(sessionid) THEN
        RAISE EXCEPTION 'CaseIsLocked';
    END IF;
    SELECT array_agg(x.address_id) INTO addressids
    FROM (SELECT p.address_id FROM dbo.patients p WHERE p.case_id = DeleteCase.caseid
          UNION SELECT i.address_id FROM dbo.incidents i WHERE i.case_id = DeleteCase.caseid) x;
    RETURN QUERY
    SELECT (SELECT i.user_entered_incident_id FROM dbo.incidents i WHERE i.case_id = DeleteCase.caseid),
           (SELECT p.user_entered_patient_id FROM dbo.patients p WHERE p.case_id = DeleteCase.caseid);
    DELETE FROM dbo.cases c WHERE c.case_id = DeleteCase.caseid;
    DELETE FROM dbo.addresses a WHERE a.address_id = ANY (addressids);
END $$;

-- The cases that match the given DPR ids or record ids (a record id of zeros is no id), or both the given
-- incident id and patient id.
CREATE FUNCTION dbo.cognatecases(dprids text[], recordids text[], incidentid text, patientid text)
RETURNS TABLE (case_id integer, match_by_patient_and_incident_id boolean, match_by_dpr_id_or_record_id boolean)
LANGUAGE plpgsql AS $$
BEGIN
    RETURN QUERY
    SELECT x.case_id, x.byids, x.bydpr
    FROM (SELECT c.case_id,
                 coalesce(incidentid <> '' AND patientid <> '' AND i.user_entered_incident_id = incidentid
                          AND p.user_entered_patient_id = patientid, false) AS byids,
                 EXISTS (SELECT 1 FROM dbo.devicepatientrecords d
                         WHERE d.case_id = c.case_id
                           AND (d.dpr_id = ANY (dprids)
                                OR (d.record_id = ANY (recordids) AND translate(d.record_id, '0', '') <> ''))) AS bydpr
          FROM dbo.cases c
          LEFT JOIN dbo.incidents i ON i.case_id = c.case_id
          LEFT JOIN dbo.patients p ON p.case_id = c.case_id) x
    WHERE x.byids OR x.bydpr;
END $$;

-- The DPR identifiers come as <DPRs><DPR DPRID="..." RecordID="..." /></DPRs>.
CREATE FUNCTION dbo.FindCognateCases(sessionid bytea, dpridentifiers xml, incidentid text DEFAULT NULL,
    patientid text DEFAULT NULL)
RETURNS TABLE ("CaseID" integer, "PatientID" text, "IncidentID" text, "MatchByPatientAndIncidentID" boolean,
               "MatchByDPRIDorRecordID" boolean)
LANGUAGE plpgsql AS $$
BEGIN
    RETURN QUERY
    SELECT m.case_id, p.user_entered_patient_id, i.user_entered_incident_id, m.match_by_patient_and_incident_id,
           m.match_by_dpr_id_or_record_id
    FROM dbo.cognatecases(xpath('/DPRs/DPR/@DPRID', dpridentifiers)::text[],
                          xpath('/DPRs/DPR/@RecordID', dpridentifiers)::text[], incidentid, patientid) m
    LEFT JOIN dbo.incidents i ON i.case_id = m.case_id
    LEFT JOIN dbo.patients p ON p.case_id = m.case_id
    ORDER BY m.case_id;
END $$;

-- A case needs assistance while other cases are cognate with it (it was imported and not merged into one of
-- them). Every call is an update of the case row, so it takes a new revision, as a save does.
CREATE FUNCTION dbo.UpdateNeedsAssistanceFlagAndRevision(sessionid bytea, caseid integer,
    OUT needsassistance boolean, OUT revision bytea)
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE dbo.cases c
    SET needs_assistance = EXISTS (
            SELECT 1
            FROM dbo.cognatecases(
                     ARRAY(SELECT d.dpr_id FROM dbo.devicepatientrecords d WHERE d.case_id = c.case_id),
                     ARRAY(SELECT d.record_id FROM dbo.devicepatientrecords d WHERE d.case_id = c.case_id),
                     (SELECT i.user_entered_incident_id FROM dbo.incidents i WHERE i.case_id = c.case_id),
                     (SELECT p.user_entered_patient_id FROM dbo.patients p WHERE p.case_id = c.case_id)) m
            WHERE m.case_id <> c.case_id),
        revision = dbo.newrevision()
    WHERE c.case_id = UpdateNeedsAssistanceFlagAndRevision.caseid
    RETURNING c.needs_assistance, c.revision
    INTO UpdateNeedsAssistanceFlagAndRevision.needsassistance, UpdateNeedsAssistanceFlagAndRevision.revision;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'CaseDoesNotExist';
    END IF;
END $$;

-- Case summaries and the case list ----------------------------------------------------------------------------

-- The summary of every case (CaseSummaryEntity); the start time is the first call receipt, else the first
-- power-on (CaseEntity.GetAdjustedStartTime).
CREATE FUNCTION dbo.casesummaries()
RETURNS TABLE ("CaseID" integer, "PatientLastName" text, "PatientFirstName" text, "PatientMiddleName" text,
               "UserEnteredPatientID" text, "UserEnteredIncidentID" text, "CaseStatusID" integer,
               "NeedsAssistance" boolean, "DeviceModelID" integer, "DeviceID" text, "HasAttachments" boolean,
               "IsCPR" boolean, "HasAudio" boolean, "Notes" text, "CaseStartTime" timestamp, "HasCPRReport" boolean,
               "LockingUserID" integer)
LANGUAGE plpgsql AS $$
BEGIN
    RETURN QUERY
    SELECT c.case_id, p.last_name, p.first_name, p.middle_name, p.user_entered_patient_id,
           i.user_entered_incident_id, c.case_status_id, c.needs_assistance, c.device_model_id, c.device_id,
           EXISTS (SELECT 1 FROM dbo.attachments a WHERE a.case_id = c.case_id),
           c.is_cpr,
           EXISTS (SELECT 1 FROM dbo.reports r
                   JOIN dbo.devicepatientrecords d ON d.device_patient_record_id = r.device_patient_record_id
                   WHERE d.case_id = c.case_id AND r.has_audio),
           c.notes, coalesce(c.first_call_receipt_time, c.first_power_on_adjusted_time), c.has_cpr_report, l.user_id
    FROM dbo.cases c
    LEFT JOIN dbo.patients p ON p.case_id = c.case_id
    LEFT JOIN dbo.incidents i ON i.case_id = c.case_id
    LEFT JOIN dbo.caselocks l ON l.case_id = c.case_id;
END $$;

CREATE FUNCTION dbo.GetCaseSummary(sessionid bytea, caseid integer)
RETURNS TABLE ("CaseID" integer, "PatientLastName" text, "PatientFirstName" text, "PatientMiddleName" text,
               "UserEnteredPatientID" text, "UserEnteredIncidentID" text, "CaseStatusID" integer,
               "NeedsAssistance" boolean, "DeviceModelID" integer, "DeviceID" text, "HasAttachments" boolean,
               "IsCPR" boolean, "HasAudio" boolean, "Notes" text, "CaseStartTime" timestamp, "HasCPRReport" boolean,
               "LockingUserID" integer)
LANGUAGE sql AS $$ SELECT * FROM dbo.casesummaries() s WHERE s."CaseID" = GetCaseSummary.caseid $$;

CREATE FUNCTION dbo.GetCaseCountByStatus(sessionid bytea)
RETURNS TABLE ("TotalCaseCount" integer, "NewCaseCount" integer, "NeedsAssistanceCaseCount" integer)
LANGUAGE sql AS $$
    SELECT count(*)::integer, (count(*) FILTER (WHERE c.case_status_id = 1))::integer,
           (count(*) FILTER (WHERE c.needs_assistance))::integer
    FROM dbo.cases c
$$;

-- The cases of a filter (ICaseFilter as 043's ListCases sends it; a filter left out takes every case).
-- Primary filters (PrimaryFilterType): 1 the status, 2 another status, 3 started between the bounds, 4 the most
-- recently started cases, 5 needing assistance, 6 with a device patient record longer and shorter than the
-- bounds (in days). Secondary filters (SecondaryFilterType): 1 and 2 with and without a report of the types,
-- 3 and 4 with and without a report with audio, 5 from LNRS, 6 CPR cases, 7 with an event of the types, 8 with
-- only known device models, 9 with CPR start or stop events, 10 with shock events (the event types of 005's
-- shock filter: EventShockAdvisory, EventShockDelivered). The text is looked for in the names, ids, device id,
-- site and notes, whatever the case of its letters.
CREATE FUNCTION dbo.ListCases(sessionid bytea, primaryfilter integer DEFAULT NULL, casestatus integer DEFAULT NULL,
    startedafter timestamp DEFAULT NULL, startedbefore timestamp DEFAULT NULL,
    numberofrecentcases integer DEFAULT NULL, dprlongerthanindays double precision DEFAULT NULL,
    dprshorterthanindays double precision DEFAULT NULL, secondaryfilter integer DEFAULT NULL,
    reporttypes integer[] DEFAULT NULL, eventtypes integer[] DEFAULT NULL, textsearchcriteria text DEFAULT NULL)
RETURNS TABLE ("CaseID" integer, "PatientLastName" text, "PatientFirstName" text, "PatientMiddleName" text,
               "UserEnteredPatientID" text, "UserEnteredIncidentID" text, "CaseStatusID" integer,
               "NeedsAssistance" boolean, "DeviceModelID" integer, "DeviceID" text, "HasAttachments" boolean,
               "IsCPR" boolean, "HasAudio" boolean, "Notes" text, "CaseStartTime" timestamp, "HasCPRReport" boolean,
               "LockingUserID" integer)
LANGUAGE plpgsql AS $$
BEGIN
    RETURN QUERY
    SELECT s.*
    FROM dbo.casesummaries() s
    JOIN dbo.cases c ON c.case_id = s."CaseID"
    WHERE CASE primaryfilter
            WHEN 1 THEN s."CaseStatusID" = casestatus
            WHEN 2 THEN s."CaseStatusID" <> casestatus
            WHEN 3 THEN (startedafter IS NULL OR s."CaseStartTime" >= startedafter)
                    AND (startedbefore IS NULL OR s."CaseStartTime" <= startedbefore)
            WHEN 4 THEN s."CaseID" IN (SELECT r."CaseID" FROM dbo.casesummaries() r
                                       ORDER BY r."CaseStartTime" DESC NULLS LAST, r."CaseID" DESC
                                       LIMIT numberofrecentcases)
            WHEN 5 THEN s."NeedsAssistance"
            WHEN 6 THEN EXISTS (SELECT 1 FROM dbo.devicepatientrecords d
                                WHERE d.case_id = c.case_id
                                  AND (dprlongerthanindays IS NULL OR d.duration_in_days > dprlongerthanindays)
                                  AND (dprshorterthanindays IS NULL OR d.duration_in_days < dprshorterthanindays))
            ELSE true
          END
      AND CASE secondaryfilter
            WHEN 1 THEN EXISTS (SELECT 1 FROM dbo.reports r
                                JOIN dbo.devicepatientrecords d
                                  ON d.device_patient_record_id = r.device_patient_record_id
                                WHERE d.case_id = c.case_id AND r.report_type_id = ANY (reporttypes))
            WHEN 2 THEN NOT EXISTS (SELECT 1 FROM dbo.reports r
                                    JOIN dbo.devicepatientrecords d
                                      ON d.device_patient_record_id = r.device_patient_record_id
                                    WHERE d.case_id = c.case_id AND r.report_type_id = ANY (reporttypes))
            WHEN 3 THEN s."HasAudio"
            WHEN 4 THEN NOT s."HasAudio"
            WHEN 5 THEN c.is_from_lnrs
            WHEN 6 THEN c.is_cpr
            WHEN 7 THEN EXISTS (SELECT 1 FROM dbo.caseevents e
                                WHERE e.case_id = c.case_id AND e.event_type_id = ANY (eventtypes))
            WHEN 8 THEN NOT EXISTS (SELECT 1 FROM dbo.devicepatientrecords d
                                    WHERE d.case_id = c.case_id AND d.device_model_id IN (0, 1))
            WHEN 9 THEN EXISTS (SELECT 1 FROM dbo.caseevents e
                                WHERE e.case_id = c.case_id AND e.event_type_id IN (65601, 65602))
            WHEN 10 THEN EXISTS (SELECT 1 FROM dbo.caseevents e
                                 WHERE e.case_id = c.case_id AND e.event_type_id IN (12324, 12288))
            ELSE true
          END
      AND (coalesce(textsearchcriteria, '') = ''
           OR strpos(lower(concat_ws(' ', s."PatientLastName", s."PatientFirstName", s."PatientMiddleName",
                                     s."UserEnteredPatientID", s."UserEnteredIncidentID", s."DeviceID", c.site,
                                     s."Notes")),
                     lower(textsearchcriteria)) > 0)
    ORDER BY s."CaseID";
END $$;

-- Locks -------------------------------------------------------------------------------------------------------

-- Takes the lock for the user when nobody has the case open for edit; a second lock is refused, the same
-- user's included.
CREATE FUNCTION dbo.TryLockCase(sessionid bytea, caseid integer, userid integer, OUT waslocked boolean)
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM dbo.checkcaseexists(TryLockCase.caseid);
    INSERT INTO dbo.caselocks (case_id, user_id) VALUES (caseid, userid) ON CONFLICT DO NOTHING;
    waslocked := FOUND;
END $$;

-- Releases the lock when the user holds it.
CREATE FUNCTION dbo.UnlockCase(sessionid bytea, caseid integer, userid integer, OUT wasunlocked boolean)
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM dbo.caselocks l WHERE l.case_id = UnlockCase.caseid AND l.user_id = UnlockCase.userid;
    wasunlocked := FOUND;
END $$;

CREATE FUNCTION dbo.GetCaseLockUserID(sessionid bytea, caseid integer, OUT userid integer)
LANGUAGE sql AS $$ SELECT l.user_id FROM dbo.caselocks l WHERE l.case_id = GetCaseLockUserID.caseid $$;

-- Case comments -----------------------------------------------------------------------------------------------

CREATE FUNCTION dbo.AddCaseComment(sessionid bytea, OUT casecommentid integer, caseid integer,
    datetime timestamp, username text DEFAULT NULL, comment text DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    PERFORM dbo.checkcaseexists(AddCaseComment.caseid);
    INSERT INTO dbo.casecomments (case_id, date_time, user_name, comment)
    VALUES (caseid, datetime, username, AddCaseComment.comment)
    RETURNING case_comment_id INTO casecommentid;
END $$;

CREATE FUNCTION dbo.UpdateCaseComment(sessionid bytea, casecommentid integer, datetime timestamp,
    username text DEFAULT NULL, comment text DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE dbo.casecomments m
    SET date_time = datetime, user_name = username, comment = UpdateCaseComment.comment
    WHERE m.case_comment_id = casecommentid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'CaseCommentDoesNotExist';
    END IF;
END $$;

CREATE FUNCTION dbo.DeleteCaseComment(sessionid bytea, casecommentid integer)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM dbo.casecomments m WHERE m.case_comment_id = casecommentid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'CaseCommentDoesNotExist';
    END IF;
END $$;

CREATE FUNCTION dbo.ListCaseComments(sessionid bytea, caseid integer)
RETURNS TABLE ("CaseCommentID" integer, "DateTime" timestamp, "UserName" text, "Comment" text)
LANGUAGE sql AS $$
    SELECT m.case_comment_id, m.date_time, m.user_name, m.comment
    FROM dbo.casecomments m
    WHERE m.case_id = ListCaseComments.caseid
    ORDER BY m.date_time, m.case_comment_id
$$;
