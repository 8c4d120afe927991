-- Part of the stand-in for SQL Server (stubs/SqlServer): the configuration of a case database, what 043's
-- DatabaseHelper.ReportsAndCPRData/.ConfigurationAndReportData/.ParametersAndSqlErrors call on it: event providers, selection items, custom and predefined field
-- definitions, the settings, and ClearCustomFieldValues (the custom values live on 20-patient.sql's tables).
-- A new database starts with what the code expects: one settings row, a definition for every predefined and
-- every custom field (DataEntryField), and the built-in (non-removable) selection items of an EMS database.

-- Event providers; ProviderID is unique whatever its case (043's list compares it case-insensitively).
CREATE TABLE dbo.eventproviders (
    event_provider_id integer GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    provider_id text NOT NULL,
    provider_type text,
    first_name text,
    last_name text,
    middle_name text,
    revision bytea NOT NULL DEFAULT dbo.newrevision()
);

-- Selection items of a category (SelectionItemCategory); the text is unique in its category whatever its case.
CREATE TABLE dbo.selectionitems (
    selection_item_id integer GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    selection_item_category_id integer NOT NULL,
    non_removable_item_id integer NOT NULL DEFAULT 0,
    text text NOT NULL,
    revision bytea NOT NULL DEFAULT dbo.newrevision()
);

CREATE TABLE dbo.customfielddefinitions (
    field_definition_id integer PRIMARY KEY,
    is_hidden boolean NOT NULL,
    label text,
    custom_field_data_type_id integer NOT NULL,
    default_value text,
    revision bytea NOT NULL DEFAULT dbo.newrevision()
);

CREATE TABLE dbo.predefinedfielddefinitions (
    field_definition_id integer PRIMARY KEY,
    can_hide boolean NOT NULL,
    can_edit_label boolean NOT NULL,
    max_text_length integer NOT NULL,
    is_hidden boolean NOT NULL,
    label text,
    default_selection_item_id integer REFERENCES dbo.selectionitems ON DELETE SET NULL,
    revision bytea NOT NULL DEFAULT dbo.newrevision()
);

CREATE TABLE dbo.settings (
    population_served integer NOT NULL,
    site_id text,
    organization text,
    revision bytea NOT NULL DEFAULT dbo.newrevision()
);

-- The rows a new database starts with.
INSERT INTO dbo.settings (population_served) VALUES (0);

-- Custom fields (DataEntryField 19..30): hidden, unlabelled, text (CustomFieldDataType.Text = 0).
INSERT INTO dbo.customfielddefinitions (field_definition_id, is_hidden, custom_field_data_type_id)
SELECT f, true, 0 FROM generate_series(19, 30) AS f;

-- Predefined fields (DataEntryField 1..18) with the labels of 030's case files for EMS storage.
INSERT INTO dbo.predefinedfielddefinitions (field_definition_id, can_hide, can_edit_label, max_text_length, is_hidden, label)
SELECT f, true, true, 100, false, l FROM (VALUES
    (1, 'Race'), (2, 'Incident type'), (3, 'Incident location type'), (4, 'Incident geographic code EMS'),
    (5, 'Location inside facility'), (6, 'City'), (7, 'State or province'), (8, 'Postal code EMS'),
    (9, 'Country'), (10, 'County or region'), (11, 'Responder type'), (12, 'Status at dispatch'),
    (13, 'Type of intervention'), (14, 'Initial rhythm'), (15, 'Arrest witnessed by'), (16, 'Destination'),
    (17, 'Response vehicle EMS'), (18, 'Transport vehicle')) AS d(f, l);

-- The built-in items (NonRemovableSelectionItemId) an EMS database allows, with 021's texts for them.
INSERT INTO dbo.selectionitems (selection_item_category_id, non_removable_item_id, text) VALUES
    (1, 2, 'American Or Alaskan Native'), (1, 3, 'Asian'), (1, 4, 'Caucasian'), (1, 1, 'African American'),
    (1, 5, 'Hispanic'), (1, 6, 'Other'), (1, 7, 'Unspecified'),
    (13, 17, 'No Intervention'),
    (14, 8, 'Asystole'), (14, 9, 'Ventricular Fibrillation'), (14, 10, 'Ventricular Tachycardia'), (14, 11, 'Other'),
    (15, 12, 'Bystander'), (15, 16, 'None'), (15, 14, 'EMS Personnel');

-- Event providers

-- Whether a case event names the provider (30-events.sql keeps the provider's ProviderID on the event).
CREATE FUNCTION dbo.eventproviderisused(id text) RETURNS boolean
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN EXISTS (SELECT 1 FROM dbo.caseevents e WHERE lower(trim(e.provider_id)) = lower(trim(id)));
END $$;

CREATE FUNCTION dbo.ListEventProviders(sessionid bytea)
RETURNS TABLE ("EventProviderID" integer, "ProviderID" text, "ProviderType" text, "FirstName" text,
               "LastName" text, "MiddleName" text, "IsUsed" boolean, "Revision" bytea)
LANGUAGE sql STABLE AS $$
    SELECT p.event_provider_id, p.provider_id, p.provider_type, p.first_name, p.last_name, p.middle_name,
           dbo.eventproviderisused(p.provider_id), p.revision
    FROM dbo.eventproviders p ORDER BY p.event_provider_id
$$;

CREATE FUNCTION dbo.AddEventProvider(sessionid bytea, providerid text, providertype text DEFAULT NULL,
    firstname text DEFAULT NULL, lastname text DEFAULT NULL, middlename text DEFAULT NULL,
    OUT eventproviderid integer, OUT revision bytea)
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM dbo.eventproviders p WHERE lower(trim(p.provider_id)) = lower(trim(AddEventProvider.providerid))) THEN
        RAISE EXCEPTION 'EventProviderAlreadyExists';
    END IF;
    INSERT INTO dbo.eventproviders AS p (provider_id, provider_type, first_name, last_name, middle_name)
    VALUES (trim(AddEventProvider.providerid), AddEventProvider.providertype, AddEventProvider.firstname,
            AddEventProvider.lastname, AddEventProvider.middlename)
    RETURNING p.event_provider_id, p.revision INTO eventproviderid, revision;
END $$;

CREATE FUNCTION dbo.UpdateEventProvider(sessionid bytea, eventproviderid integer, providertype text DEFAULT NULL,
    firstname text DEFAULT NULL, lastname text DEFAULT NULL, middlename text DEFAULT NULL,
    INOUT revision bytea DEFAULT NULL)
LANGUAGE plpgsql AS $$
DECLARE
    stored bytea;
BEGIN
    SELECT p.revision INTO stored FROM dbo.eventproviders p
    WHERE p.event_provider_id = UpdateEventProvider.eventproviderid FOR UPDATE;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'EventProviderDoesNotExist';
    END IF;
    PERFORM dbo.checkrevision(stored, revision);
    UPDATE dbo.eventproviders p
    SET provider_type = UpdateEventProvider.providertype, first_name = UpdateEventProvider.firstname,
        last_name = UpdateEventProvider.lastname, middle_name = UpdateEventProvider.middlename,
        revision = dbo.newrevision()
    WHERE p.event_provider_id = UpdateEventProvider.eventproviderid
    RETURNING p.revision INTO revision;
END $$;

CREATE FUNCTION dbo.DeleteEventProvider(sessionid bytea, eventproviderid integer, revision bytea DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    provider dbo.eventproviders;
BEGIN
    SELECT * INTO provider FROM dbo.eventproviders p
    WHERE p.event_provider_id = DeleteEventProvider.eventproviderid FOR UPDATE;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'EventProviderDoesNotExist';
    END IF;
    PERFORM dbo.checkrevision(provider.revision, DeleteEventProvider.revision);
    IF dbo.eventproviderisused(provider.provider_id) THEN
        RAISE EXCEPTION 'EventProviderIsReferenced';
    END IF;
    DELETE FROM dbo.eventproviders p WHERE p.event_provider_id = DeleteEventProvider.eventproviderid;
END $$;

-- Selection items

-- Whether a case holds the item's text (whatever its case) in a field of the item's category
-- (SelectionItemCategory): the patient's, incident's and responders' fields and their addresses, the cardiac
-- data, the case's site, and the event values that 021's event templates take from a selection list.
CREATE FUNCTION dbo.selectionitemisused(category integer, itemtext text) RETURNS boolean
LANGUAGE plpgsql STABLE AS $$
DECLARE
    t text := lower(trim(itemtext));
BEGIN
    RETURN CASE category
        WHEN 1 THEN EXISTS (SELECT 1 FROM dbo.patients x WHERE lower(trim(x.race)) = t)
        WHEN 2 THEN EXISTS (SELECT 1 FROM dbo.incidents x WHERE lower(trim(x.incident_type)) = t)
        WHEN 3 THEN EXISTS (SELECT 1 FROM dbo.incidents x WHERE lower(trim(x.incident_location_type)) = t)
        WHEN 4 THEN EXISTS (SELECT 1 FROM dbo.incidents x WHERE lower(trim(x.incident_geographic_code)) = t)
        WHEN 5 THEN EXISTS (SELECT 1 FROM dbo.incidents x WHERE lower(trim(x.location_inside_facility)) = t)
        WHEN 6 THEN EXISTS (SELECT 1 FROM dbo.addresses x WHERE lower(trim(x.city)) = t)
        WHEN 7 THEN EXISTS (SELECT 1 FROM dbo.addresses x WHERE lower(trim(x.state_or_province)) = t)
        WHEN 8 THEN EXISTS (SELECT 1 FROM dbo.addresses x WHERE lower(trim(x.postal_code)) = t)
        WHEN 9 THEN EXISTS (SELECT 1 FROM dbo.addresses x WHERE lower(trim(x.country)) = t)
        WHEN 10 THEN EXISTS (SELECT 1 FROM dbo.addresses x WHERE lower(trim(x.county_or_region)) = t)
        WHEN 11 THEN EXISTS (SELECT 1 FROM dbo.incidentresponders x WHERE lower(trim(x.responder_type)) = t)
        WHEN 12 THEN EXISTS (SELECT 1 FROM dbo.incidentresponders x WHERE lower(trim(x.status_at_dispatch)) = t)
        WHEN 13 THEN EXISTS (SELECT 1 FROM dbo.cardiacs x WHERE lower(trim(x.type_of_intervention)) = t)
        WHEN 14 THEN EXISTS (SELECT 1 FROM dbo.cardiacs x WHERE lower(trim(x.initial_rhythm)) = t)
        WHEN 15 THEN EXISTS (SELECT 1 FROM dbo.cardiacs x WHERE lower(trim(x.arrest_witnessed_by)) = t)
        -- Vehicle: a responder's vehicle or a transport event's vehicle (EventValue.String0B00).
        WHEN 16 THEN EXISTS (SELECT 1 FROM dbo.incidentresponders x WHERE lower(trim(x.vehicle)) = t)
                  OR dbo.eventvalueisused(65729, t)
        -- UserAnnotation (String0500), Destination (String0B01), ReasonCPRStopped (0502), ResponsibleForCPR (0503).
        WHEN 17 THEN dbo.eventvalueisused(1280, t)
        WHEN 18 THEN dbo.eventvalueisused(65730, t)
        WHEN 19 THEN dbo.eventvalueisused(1282, t)
        WHEN 20 THEN dbo.eventvalueisused(1283, t)
        WHEN 22 THEN EXISTS (SELECT 1 FROM dbo.cases x WHERE lower(trim(x.site)) = t)
        ELSE false
    END;
END $$;

CREATE FUNCTION dbo.eventvalueisused(eventvaluetypeid integer, t text) RETURNS boolean
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN EXISTS (SELECT 1 FROM dbo.eventvalues v
                   WHERE v.event_value_type_id = eventvaluetypeid AND lower(trim(v.string_value)) = t);
END $$;

CREATE FUNCTION dbo.ListSelectionItems(sessionid bytea, selectionitemcategoryid integer)
RETURNS TABLE ("SelectionItemID" integer, "SelectionItemCategoryID" integer, "Text" text,
               "NonRemovableItemID" integer, "IsUsed" boolean, "Revision" bytea)
LANGUAGE sql STABLE AS $$
    SELECT s.selection_item_id, s.selection_item_category_id, s.text, s.non_removable_item_id,
           dbo.selectionitemisused(s.selection_item_category_id, s.text), s.revision
    FROM dbo.selectionitems s
    WHERE s.selection_item_category_id = ListSelectionItems.selectionitemcategoryid
    ORDER BY s.selection_item_id
$$;

CREATE FUNCTION dbo.AddSelectionItem(sessionid bytea, selectionitemcategoryid integer, text text,
    nonremovableitemid integer DEFAULT 0, OUT selectionitemid integer, OUT revision bytea)
LANGUAGE plpgsql AS $$
BEGIN
    -- SelectionItemCategory runs from Race (1) to Organization (23).
    IF AddSelectionItem.selectionitemcategoryid NOT BETWEEN 1 AND 23 THEN
        RAISE EXCEPTION 'SelectionItemCategoryDoesNotExist';
    END IF;
    IF EXISTS (SELECT 1 FROM dbo.selectionitems s
               WHERE s.selection_item_category_id = AddSelectionItem.selectionitemcategoryid
                 AND lower(s.text) = lower(trim(AddSelectionItem.text))) THEN
        RAISE EXCEPTION 'SelectionItemAlreadyExists';
    END IF;
    INSERT INTO dbo.selectionitems AS s (selection_item_category_id, non_removable_item_id, text)
    VALUES (AddSelectionItem.selectionitemcategoryid, coalesce(AddSelectionItem.nonremovableitemid, 0),
            trim(AddSelectionItem.text))
    RETURNING s.selection_item_id, s.revision INTO selectionitemid, revision;
END $$;

CREATE FUNCTION dbo.UpdateSelectionItem(sessionid bytea, selectionitemid integer, text text,
    INOUT revision bytea DEFAULT NULL)
LANGUAGE plpgsql AS $$
DECLARE
    item dbo.selectionitems;
BEGIN
    SELECT * INTO item FROM dbo.selectionitems s
    WHERE s.selection_item_id = UpdateSelectionItem.selectionitemid FOR UPDATE;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'SelectionItemDoesNotExist';
    END IF;
    PERFORM dbo.checkrevision(item.revision, revision);
    IF EXISTS (SELECT 1 FROM dbo.selectionitems s
               WHERE s.selection_item_category_id = item.selection_item_category_id
                 AND s.selection_item_id <> item.selection_item_id
                 AND lower(s.text) = lower(trim(UpdateSelectionItem.text))) THEN
        RAISE EXCEPTION 'SelectionItemAlreadyExists';
    END IF;
    UPDATE dbo.selectionitems s SET text = trim(UpdateSelectionItem.text), revision = dbo.newrevision()
    WHERE s.selection_item_id = item.selection_item_id
    RETURNING s.revision INTO revision;
END $$;

CREATE FUNCTION dbo.DeleteSelectionItem(sessionid bytea, selectionitemid integer, revision bytea DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    item dbo.selectionitems;
BEGIN
    SELECT * INTO item FROM dbo.selectionitems s
    WHERE s.selection_item_id = DeleteSelectionItem.selectionitemid FOR UPDATE;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'SelectionItemDoesNotExist';
    END IF;
    PERFORM dbo.checkrevision(item.revision, DeleteSelectionItem.revision);
    IF item.non_removable_item_id <> 0 THEN
        RAISE EXCEPTION 'PredefinedSelectionItemCannotBeDeleted';
    END IF;
    IF dbo.selectionitemisused(item.selection_item_category_id, item.text) THEN
        RAISE EXCEPTION 'SelectionItemCannotBeDeleted';
    END IF;
    DELETE FROM dbo.selectionitems s WHERE s.selection_item_id = item.selection_item_id;
END $$;

-- Field definitions

CREATE FUNCTION dbo.ListCustomFieldDefinitions(sessionid bytea)
RETURNS TABLE ("FieldDefinitionID" integer, "IsHidden" boolean, "Label" text, "DefaultValue" text,
               "CustomFieldDataTypeID" integer, "Revision" bytea)
LANGUAGE sql STABLE AS $$
    SELECT d.field_definition_id, d.is_hidden, d.label, d.default_value, d.custom_field_data_type_id, d.revision
    FROM dbo.customfielddefinitions d ORDER BY d.field_definition_id
$$;

CREATE FUNCTION dbo.ListPredefinedFieldDefinitions(sessionid bytea)
RETURNS TABLE ("FieldDefinitionID" integer, "CanHide" boolean, "CanEditLabel" boolean, "MaxTextLength" integer,
               "IsHidden" boolean, "Label" text, "DefaultSelectionItemText" text, "Revision" bytea)
LANGUAGE sql STABLE AS $$
    SELECT d.field_definition_id, d.can_hide, d.can_edit_label, d.max_text_length, d.is_hidden, d.label, s.text, d.revision
    FROM dbo.predefinedfielddefinitions d
    LEFT JOIN dbo.selectionitems s ON s.selection_item_id = d.default_selection_item_id
    ORDER BY d.field_definition_id
$$;

CREATE FUNCTION dbo.UpdateCustomFieldDefinition(sessionid bytea, fielddefinitionid integer, ishidden boolean,
    customfielddatatypeid integer, label text DEFAULT NULL, defaultvalue text DEFAULT NULL,
    INOUT revision bytea DEFAULT NULL)
LANGUAGE plpgsql AS $$
DECLARE
    stored bytea;
BEGIN
    SELECT d.revision INTO stored FROM dbo.customfielddefinitions d
    WHERE d.field_definition_id = UpdateCustomFieldDefinition.fielddefinitionid FOR UPDATE;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'FieldDefinitionDoesNotExist';
    END IF;
    PERFORM dbo.checkrevision(stored, revision);
    UPDATE dbo.customfielddefinitions d
    SET is_hidden = UpdateCustomFieldDefinition.ishidden, label = UpdateCustomFieldDefinition.label,
        custom_field_data_type_id = UpdateCustomFieldDefinition.customfielddatatypeid,
        default_value = UpdateCustomFieldDefinition.defaultvalue, revision = dbo.newrevision()
    WHERE d.field_definition_id = UpdateCustomFieldDefinition.fielddefinitionid
    RETURNING d.revision INTO revision;
END $$;

CREATE FUNCTION dbo.UpdatePredefinedFieldDefinition(sessionid bytea, fielddefinitionid integer, ishidden boolean,
    label text DEFAULT NULL, defaultselectionitemid integer DEFAULT NULL, INOUT revision bytea DEFAULT NULL)
LANGUAGE plpgsql AS $$
DECLARE
    stored bytea;
BEGIN
    SELECT d.revision INTO stored FROM dbo.predefinedfielddefinitions d
    WHERE d.field_definition_id = UpdatePredefinedFieldDefinition.fielddefinitionid FOR UPDATE;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'FieldDefinitionDoesNotExist';
    END IF;
    PERFORM dbo.checkrevision(stored, revision);
    IF defaultselectionitemid IS NOT NULL
       AND NOT EXISTS (SELECT 1 FROM dbo.selectionitems s WHERE s.selection_item_id = defaultselectionitemid) THEN
        RAISE EXCEPTION 'SelectionItemDoesNotExist';
    END IF;
    UPDATE dbo.predefinedfielddefinitions d
    SET is_hidden = UpdatePredefinedFieldDefinition.ishidden, label = UpdatePredefinedFieldDefinition.label,
        default_selection_item_id = UpdatePredefinedFieldDefinition.defaultselectionitemid, revision = dbo.newrevision()
    WHERE d.field_definition_id = UpdatePredefinedFieldDefinition.fielddefinitionid
    RETURNING d.revision INTO revision;
END $$;

-- Settings

CREATE FUNCTION dbo.GetSettings(sessionid bytea)
RETURNS TABLE ("PopulationServed" integer, "SiteID" text, "Organization" text, "Revision" bytea)
LANGUAGE sql STABLE AS $$
    SELECT s.population_served, s.site_id, s.organization, s.revision FROM dbo.settings s
$$;

CREATE FUNCTION dbo.UpdateSettings(sessionid bytea, populationserved integer, siteid text DEFAULT NULL,
    organization text DEFAULT NULL, INOUT revision bytea DEFAULT NULL)
LANGUAGE plpgsql AS $$
DECLARE
    stored bytea;
BEGIN
    SELECT s.revision INTO stored FROM dbo.settings s FOR UPDATE;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'SettingsDoesNotExist';
    END IF;
    PERFORM dbo.checkrevision(stored, revision);
    UPDATE dbo.settings s
    SET population_served = UpdateSettings.populationserved, site_id = UpdateSettings.siteid,
        organization = UpdateSettings.organization, revision = dbo.newrevision()
    RETURNING s.revision INTO revision;
END $$;

-- ClearCustomFieldValues: every case's value of one custom field (DataEntryField 19..30) is cleared; the
-- patient's, incident's (response), cardiac and outcome custom fields are 20-patient.sql's columns.
CREATE FUNCTION dbo.ClearCustomFieldValues(sessionid bytea, dataentryfield integer) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    CASE dataentryfield
        WHEN 19 THEN UPDATE dbo.patients SET custom_field1 = NULL;
        WHEN 20 THEN UPDATE dbo.patients SET custom_field2 = NULL;
        WHEN 21 THEN UPDATE dbo.patients SET custom_field3 = NULL;
        WHEN 22 THEN UPDATE dbo.incidents SET custom_field1 = NULL;
        WHEN 23 THEN UPDATE dbo.incidents SET custom_field2 = NULL;
        WHEN 24 THEN UPDATE dbo.incidents SET custom_field3 = NULL;
        WHEN 25 THEN UPDATE dbo.cardiacs SET custom_field1 = NULL;
        WHEN 26 THEN UPDATE dbo.cardiacs SET custom_field2 = NULL;
        WHEN 27 THEN UPDATE dbo.cardiacs SET custom_field3 = NULL;
        WHEN 28 THEN UPDATE dbo.outcomes SET custom_field1 = NULL;
        WHEN 29 THEN UPDATE dbo.outcomes SET custom_field2 = NULL;
        WHEN 30 THEN UPDATE dbo.outcomes SET custom_field3 = NULL;
        ELSE RAISE EXCEPTION 'InvalidDataEntryField';
    END CASE;
END $$;
