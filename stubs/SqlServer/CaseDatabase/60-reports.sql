-- Part of the stand-in for SQL Server (stubs/SqlServer): the data of the summary reports, what 043's
-- DatabaseHelper.ConfigurationAndReportData/.ParametersAndSqlErrors read into 034's report data for the cases a report is made of (the table-valued CaseList).
-- It reads the cases (10-cases.sql), their patient, incident, cardiac and outcome data (20-patient.sql), their
-- case events (30-events.sql) and the selection items of 50-configuration.sql: the cardiac data keeps the text of
-- an item, the reports take the item's built-in id (NonRemovableSelectionItemId; 0 for an item of the user's own,
-- NULL when nothing is recorded).

-- The built-in id of the item of a category with a text.
CREATE FUNCTION dbo.selectionitemrole(category integer, itemtext text) RETURNS integer
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN nullif(trim(itemtext), '') IS NULL THEN NULL
                ELSE coalesce((SELECT s.non_removable_item_id FROM dbo.selectionitems s
                               WHERE s.selection_item_category_id = category
                                 AND lower(s.text) = lower(trim(itemtext))), 0) END
$$;

-- The cardiac and outcome data of the chosen cases, with the ids the cardiac reports take.
CREATE TYPE dbo.cardiacreportrow AS (case_id integer, user_entered_incident_id text, user_entered_patient_id text,
    resuscitation_attempted integer, etiology_flag integer, arrest_witnessed_by_id integer, initial_rhythm_id integer,
    bystander_cpr integer, rosc integer, possible_mi integer, st_elevation integer, confirmed_mi integer,
    type_of_intervention_id integer, intervention_id integer, survived_to_ed integer, survived_to_admission integer,
    survived_to_discharge integer, survived_to_one_year integer);

CREATE FUNCTION dbo.cardiacreportrows(caselist integer[]) RETURNS SETOF dbo.cardiacreportrow
LANGUAGE sql STABLE AS $$
    SELECT c.case_id, i.user_entered_incident_id, p.user_entered_patient_id,
           k.resuscitation_attempted, k.etiology_flag, dbo.selectionitemrole(15, k.arrest_witnessed_by),
           dbo.selectionitemrole(14, k.initial_rhythm), k.bystander_cpr, k.rosc, k.possible_mi,
           k.st_elevation, k.confirmed_mi, dbo.selectionitemrole(13, k.type_of_intervention),
           (SELECT s.selection_item_id FROM dbo.selectionitems s
            WHERE s.selection_item_category_id = 13 AND lower(s.text) = lower(trim(k.type_of_intervention))),
           o.survived_to_ed, o.survived_to_admission, o.survived_to_discharge, o.survived_to_one_year
    FROM dbo.cases c
    LEFT JOIN dbo.incidents i ON i.case_id = c.case_id
    LEFT JOIN dbo.patients p ON p.case_id = c.case_id
    LEFT JOIN dbo.cardiacs k ON k.case_id = c.case_id
    LEFT JOIN dbo.outcomes o ON o.case_id = c.case_id
    WHERE c.case_id = ANY (caselist)
    ORDER BY c.case_id
$$;

-- A patient's age in whole years: from the birth date to the case's start (its first call receipt, else its first
-- power-on) when both are known, else the age entered (years; months make whole years; weeks, days, hours none).
CREATE FUNCTION dbo.patientageinyears(p dbo.patients, casestart timestamp) RETURNS integer
LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE
        WHEN p.birth_date IS NOT NULL AND casestart IS NOT NULL THEN
            CASE WHEN casestart::date < p.birth_date::date THEN NULL
                 ELSE date_part('year', age(casestart::date, p.birth_date::date))::integer END
        WHEN p.age_units_id = 1 THEN p.age
        WHEN p.age_units_id = 2 THEN p.age / 12
        WHEN p.age_units_id IN (3, 4, 5) AND p.age IS NOT NULL THEN 0
    END
$$;

-- Patients by age range (034's AgeRange: 0 unspecified, 1 under 10, 2 from 10 to 20, ... 9 from 80 to 90, 10 over 90).
CREATE FUNCTION dbo.GetAgeStatistics(sessionid bytea, caselist integer[] DEFAULT NULL)
RETURNS TABLE ("AgeRange" integer, "PatientCount" integer, "AverageAge" integer)
LANGUAGE sql STABLE AS $$
    SELECT r, count(*)::integer, coalesce(round(avg(years)), 0)::integer
    FROM (SELECT y AS years, CASE WHEN y IS NULL THEN 0 WHEN y >= 90 THEN 10 ELSE y / 10 + 1 END AS r
          FROM (SELECT dbo.patientageinyears(p, coalesce(c.first_call_receipt_time, c.first_power_on_adjusted_time)) AS y
                FROM dbo.cases c LEFT JOIN dbo.patients p ON p.case_id = c.case_id
                WHERE c.case_id = ANY (caselist)) a) b
    GROUP BY r ORDER BY r
$$;

-- Patients by gender (PatientGender); a gender not given counts as unknown.
CREATE FUNCTION dbo.GetGenderStatistics(sessionid bytea, caselist integer[] DEFAULT NULL)
RETURNS TABLE ("Gender" integer, "PatientCount" integer)
LANGUAGE sql STABLE AS $$
    SELECT g, count(*)::integer
    FROM (SELECT CASE WHEN coalesce(p.gender_id, 0) = 0 THEN 1 ELSE p.gender_id END AS g
          FROM dbo.cases c LEFT JOIN dbo.patients p ON p.case_id = c.case_id
          WHERE c.case_id = ANY (caselist)) a
    GROUP BY g ORDER BY g
$$;

-- Patients by race, the race as entered (none: NULL).
CREATE FUNCTION dbo.GetRaceStatistics(sessionid bytea, caselist integer[] DEFAULT NULL)
RETURNS TABLE ("Race" text, "PatientCount" integer)
LANGUAGE sql STABLE AS $$
    SELECT r, count(*)::integer
    FROM (SELECT nullif(trim(p.race), '') AS r
          FROM dbo.cases c LEFT JOIN dbo.patients p ON p.case_id = c.case_id
          WHERE c.case_id = ANY (caselist)) a
    GROUP BY r ORDER BY r NULLS LAST
$$;

-- The first time of a responder's incident event of a type.
CREATE FUNCTION dbo.responderevent(caseid integer, respondernumber integer, eventtypeid integer) RETURNS timestamp
LANGUAGE sql STABLE AS $$
    SELECT min(e.date_time) FROM dbo.incidentevents e
    WHERE e.case_id = caseid AND e.responder_number = respondernumber AND e.event_type_id = eventtypeid
$$;

-- One row a responder of each case (one row with no responder for a case without any): the case's first call
-- receipt and the responder's first dispatch, arrival at scene, departure from scene (transport) and arrival at
-- destination (the incident events of 021's IsIncidentEvent).
CREATE FUNCTION dbo.GetResponseSummaryReportData(sessionid bytea, caselist integer[] DEFAULT NULL)
RETURNS TABLE ("CaseID" integer, "IncidentId" text, "ResponderType" text, "ResponderNumber" integer,
               "CallReceipt" timestamp, "ArriveScene" timestamp, "Dispatch" timestamp, "DepartScene" timestamp,
               "ArriveDestination" timestamp, "VehicleId" text)
LANGUAGE sql STABLE AS $$
    SELECT c.case_id, i.user_entered_incident_id, r.responder_type, r.responder_number,
           (SELECT min(e.date_time) FROM dbo.incidentevents e WHERE e.case_id = c.case_id AND e.event_type_id = 50003),
           dbo.responderevent(c.case_id, r.responder_number, 50005),
           dbo.responderevent(c.case_id, r.responder_number, 50004),
           dbo.responderevent(c.case_id, r.responder_number, 50001),
           dbo.responderevent(c.case_id, r.responder_number, 50002),
           r.vehicle
    FROM dbo.cases c
    LEFT JOIN dbo.incidents i ON i.case_id = c.case_id
    LEFT JOIN dbo.incidentresponders r ON r.case_id = c.case_id
    WHERE c.case_id = ANY (caselist)
    ORDER BY c.case_id, r.responder_number
$$;

-- Cardiac arrest flow: the cases whose data the flow can follow to its end (complete), then the others
-- (incomplete, with what they lack). The flow stops at the first value that sends a case out of it (no
-- resuscitation, a non-cardiac etiology, an arrest not witnessed by a bystander, a rhythm other than VF/VT);
-- a case is incomplete when a value the flow reaches is missing.
CREATE FUNCTION dbo.cardiacarrestiscomplete(r dbo.cardiacreportrow) RETURNS boolean
LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE
        WHEN coalesce(r.resuscitation_attempted, 0) = 0 THEN false
        WHEN r.resuscitation_attempted <> 1 THEN true
        WHEN coalesce(r.etiology_flag, 0) = 0 THEN false
        WHEN r.etiology_flag <> 1 THEN true
        WHEN r.arrest_witnessed_by_id IS NULL THEN false
        WHEN r.arrest_witnessed_by_id <> 12 THEN true
        WHEN r.initial_rhythm_id IS NULL THEN false
        WHEN r.initial_rhythm_id NOT IN (9, 10) THEN true
        WHEN coalesce(r.bystander_cpr, 0) = 0 THEN false
        ELSE coalesce(r.rosc, 0) <> 0 END
$$;

CREATE FUNCTION dbo.GetCardiacArrestFlowReportData(sessionid bytea, caselist integer[] DEFAULT NULL)
RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    complete refcursor;
    incomplete refcursor;
BEGIN
    OPEN complete FOR
    SELECT a.resuscitation_attempted AS "ResuscitationAttempted", a.etiology_flag AS "EtiologyFlag",
           a.arrest_witnessed_by_id AS "ArrestWitnessedByID", a.initial_rhythm_id AS "InitialRhythmID",
           a.bystander_cpr AS "BystanderCPR", a.rosc AS "ROSC", a.survived_to_ed AS "SurvivedToED",
           a.survived_to_admission AS "SurvivedToAdmission", a.survived_to_discharge AS "SurvivedToDischarge",
           a.survived_to_one_year AS "SurvivedToOneYear"
    FROM dbo.cardiacreportrows(caselist) a WHERE dbo.cardiacarrestiscomplete(a) ORDER BY a.case_id;
    RETURN NEXT complete;

    OPEN incomplete FOR
    SELECT a.user_entered_incident_id AS "UserEnteredIncidentID", a.user_entered_patient_id AS "UserEnteredPatientID",
           a.resuscitation_attempted AS "ResuscitationAttempted", a.etiology_flag AS "EtiologyFlag",
           a.arrest_witnessed_by_id AS "ArrestWitnessedByID", a.initial_rhythm_id AS "InitialRhythmID",
           a.bystander_cpr AS "BystanderCPR", a.rosc AS "ROSC"
    FROM dbo.cardiacreportrows(caselist) a WHERE NOT dbo.cardiacarrestiscomplete(a) ORDER BY a.case_id;
    RETURN NEXT incomplete;
END $$;

-- Myocardial infarction flow: the cases whose MI data is complete, then the others. A case treated as a possible
-- MI is complete when its ST elevation, confirmed MI, intervention and admission are recorded, and, when it was
-- not admitted, its arrival at the emergency department (efforts ceased); a case not treated as one is complete.
CREATE FUNCTION dbo.myocardialinfarctioniscomplete(r dbo.cardiacreportrow) RETURNS boolean
LANGUAGE sql IMMUTABLE AS $$
    SELECT coalesce(r.possible_mi, 0) <> 1
        OR (coalesce(r.st_elevation, 0) <> 0 AND coalesce(r.confirmed_mi, 0) <> 0
            AND r.type_of_intervention_id IS NOT NULL AND coalesce(r.survived_to_admission, 0) <> 0
            AND (r.survived_to_admission = 1 OR coalesce(r.survived_to_ed, 0) <> 0))
$$;

CREATE FUNCTION dbo.GetCardiacMyocardialInfarctionFlowReportData(sessionid bytea, caselist integer[] DEFAULT NULL)
RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    complete refcursor;
    incomplete refcursor;
BEGIN
    OPEN complete FOR
    SELECT a.possible_mi AS "PossibleMI", a.st_elevation AS "STElevation", a.confirmed_mi AS "ConfirmedMI",
           a.type_of_intervention_id AS "TypeOFInterventionID", a.intervention_id AS "InterventionID",
           a.survived_to_ed AS "SurvivedToED", a.survived_to_admission AS "SurvivedToAdmission",
           a.survived_to_discharge AS "SurvivedToDischarge", a.survived_to_one_year AS "SurvivedToOneYear"
    FROM dbo.cardiacreportrows(caselist) a WHERE dbo.myocardialinfarctioniscomplete(a) ORDER BY a.case_id;
    RETURN NEXT complete;

    OPEN incomplete FOR
    SELECT a.user_entered_incident_id AS "UserEnteredIncidentID", a.user_entered_patient_id AS "UserEnteredPatientID",
           a.st_elevation AS "STElevation", a.confirmed_mi AS "ConfirmedMI",
           a.survived_to_admission AS "SurvivedToAdmission", a.survived_to_ed AS "SurvivedToED",
           a.type_of_intervention_id AS "TypeOFInterventionID"
    FROM dbo.cardiacreportrows(caselist) a WHERE NOT dbo.myocardialinfarctioniscomplete(a) ORDER BY a.case_id;
    RETURN NEXT incomplete;
END $$;

-- The time of a case's response time point (034's ResponseTimePoint): 0 the first call receipt, 1 the first
-- arrival at scene, 2 the first arrival at the patient (incident events), 3 the first power-on, 4 the first shock
-- (a Shock event, the device's shock delivery 0x3000, or a DefibrillatorShock event, in the adjusted time of its
-- device patient record).
CREATE FUNCTION dbo.responsetimepoint(c dbo.cases, point integer) RETURNS timestamp
LANGUAGE sql STABLE AS $$
    SELECT CASE point
        WHEN 0 THEN c.first_call_receipt_time
        WHEN 1 THEN (SELECT min(e.date_time) FROM dbo.incidentevents e WHERE e.case_id = c.case_id AND e.event_type_id = 50005)
        WHEN 2 THEN (SELECT min(e.date_time) FROM dbo.incidentevents e WHERE e.case_id = c.case_id AND e.event_type_id = 50006)
        WHEN 3 THEN c.first_power_on_adjusted_time
        WHEN 4 THEN (SELECT min(e.device_time + make_interval(secs => 86400 * CASE d.time_adjustment_type
                                    WHEN 1 THEN d.user_time_adjustment_in_days
                                    WHEN 2 THEN d.system_time_adjustment_in_days ELSE 0 END))
                     FROM dbo.caseevents e LEFT JOIN dbo.devicepatientrecords d
                          ON d.device_patient_record_id = e.device_patient_record_id
                     WHERE e.case_id = c.case_id AND e.event_type_id IN (12288, 65582))
    END
$$;

-- One row a case: the times of the two response time points and the outcome.
CREATE FUNCTION dbo.GetCardiacSurvivalVsResponseTimeReportData(sessionid bytea, caselist integer[] DEFAULT NULL,
    responcestartpoint integer DEFAULT 0, responceendpoint integer DEFAULT 0)
RETURNS TABLE ("StartPoint" timestamp, "EndPoint" timestamp, "SurvivedToED" integer, "SurvivedToAdmission" integer,
               "SurvivedToDischarge" integer, "SurvivedToOneYear" integer, "UserEnteredIncidentID" text,
               "UserEnteredPatientID" text)
LANGUAGE sql STABLE AS $$
    SELECT dbo.responsetimepoint(c, responcestartpoint), dbo.responsetimepoint(c, responceendpoint),
           o.survived_to_ed, o.survived_to_admission, o.survived_to_discharge, o.survived_to_one_year,
           i.user_entered_incident_id, p.user_entered_patient_id
    FROM dbo.cases c
    LEFT JOIN dbo.incidents i ON i.case_id = c.case_id
    LEFT JOIN dbo.patients p ON p.case_id = c.case_id
    LEFT JOIN dbo.outcomes o ON o.case_id = c.case_id
    WHERE c.case_id = ANY (caselist)
    ORDER BY c.case_id
$$;

-- One row a case, in the order of the list: the patient's name as 034's case reports write it ("Last, First
-- Middle"), the ids entered, the case's start, device and status.
CREATE FUNCTION dbo.GetCaseListReportData(sessionid bytea, caselist integer[] DEFAULT NULL)
RETURNS TABLE ("PatientName" text, "PatientId" text, "IncidentId" text, "CaseStart" timestamp, "DeviceId" text,
               "DeviceModelId" integer, "CaseStatusId" integer, "NeedsAssistance" boolean, "Notes" text)
LANGUAGE sql STABLE AS $$
    SELECT coalesce(p.last_name, '')
           || CASE WHEN p.last_name <> '' AND p.first_name <> '' THEN ', ' ELSE '' END
           || coalesce(p.first_name, '')
           || CASE WHEN p.middle_name <> '' AND (p.last_name <> '' OR p.first_name <> '') THEN ' ' ELSE '' END
           || coalesce(p.middle_name, ''),
           p.user_entered_patient_id, i.user_entered_incident_id,
           coalesce(c.first_call_receipt_time, c.first_power_on_adjusted_time), c.device_id,
           coalesce(c.device_model_id, 2), c.case_status_id, c.needs_assistance, c.notes
    FROM dbo.cases c
    LEFT JOIN dbo.incidents i ON i.case_id = c.case_id
    LEFT JOIN dbo.patients p ON p.case_id = c.case_id
    WHERE c.case_id = ANY (caselist)
    ORDER BY array_position(caselist, c.case_id)
$$;
