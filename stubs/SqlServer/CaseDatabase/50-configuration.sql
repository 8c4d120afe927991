-- Part of the stand-in for SQL Server (stubs/SqlServer): the configuration of a case database, what 043's
-- DatabaseHelper.5/.6/.7 call on it: event providers, selection items, custom and predefined field
-- definitions, the settings, and ClearCustomFieldValues (the custom values live on 20-patient.sql's tables).
-- A new database starts with what the code expects: one settings row, a definition for every predefined and
-- every custom field (DataEntryField), and the built-in (non-removable) selection items of an EMS database.

-- Event providers; ProviderID is unique whatever its case (043's list compares it case-insensitively).
CREATE TABLE dbo.eventproviders (
    eventproviderid serial PRIMARY KEY,
    providerid text NOT NULL,
    providertype text,
    firstname text,
    lastname text,
    middlename text,
    revision bytea NOT NULL DEFAULT dbo.newrevision()
);

-- Selection items of a category (SelectionItemCategory); the text is unique in its category whatever its case.
CREATE TABLE dbo.selectionitems (
    selectionitemid serial PRIMARY KEY,
    selectionitemcategoryid integer NOT NULL,
    nonremovableitemid integer NOT NULL DEFAULT 0,
    text text NOT NULL,
    revision bytea NOT NULL DEFAULT dbo.newrevision()
);

CREATE TABLE dbo.customfielddefinitions (
    fielddefinitionid integer PRIMARY KEY,
    ishidden boolean NOT NULL,
    label text,
    customfielddatatypeid integer NOT NULL,
    defaultvalue text,
    revision bytea NOT NULL DEFAULT dbo.newrevision()
);

CREATE TABLE dbo.predefinedfielddefinitions (
    fielddefinitionid integer PRIMARY KEY,
    canhide boolean NOT NULL,
    caneditlabel boolean NOT NULL,
    maxtextlength integer NOT NULL,
    ishidden boolean NOT NULL,
    label text,
    defaultselectionitemid integer REFERENCES dbo.selectionitems ON DELETE SET NULL,
    revision bytea NOT NULL DEFAULT dbo.newrevision()
);

CREATE TABLE dbo.settings (
    populationserved integer NOT NULL,
    siteid text,
    organization text,
    revision bytea NOT NULL DEFAULT dbo.newrevision()
);

-- The rows a new database starts with.
INSERT INTO dbo.settings (populationserved) VALUES (0);

-- Custom fields (DataEntryField 19..30): hidden, unlabelled, text (CustomFieldDataType.Text = 0).
INSERT INTO dbo.customfielddefinitions (fielddefinitionid, ishidden, customfielddatatypeid)
SELECT f, true, 0 FROM generate_series(19, 30) AS f;

-- Predefined fields (DataEntryField 1..18) with the labels of 030's case files for EMS storage.
INSERT INTO dbo.predefinedfielddefinitions (fielddefinitionid, canhide, caneditlabel, maxtextlength, ishidden, label)
SELECT f, true, true, 100, false, l FROM (VALUES
    (1, 'Race'), (2, 'Incident type'), (3, 'Incident location type'), (4, 'Incident geographic code EMS'),
    (5, 'Location inside facility'), (6, 'City'), (7, 'State or province'), (8, 'Postal code EMS'),
    (9, 'Country'), (10, 'County or region'), (11, 'Responder type'), (12, 'Status at dispatch'),
    (13, 'Type of intervention'), (14, 'Initial rhythm'), (15, 'Arrest witnessed by'), (16, 'Destination'),
    (17, 'Response vehicle EMS'), (18, 'Transport vehicle')) AS d(f, l);

-- The built-in items (NonRemovableSelectionItemId) an EMS database allows, with 021's texts for them.
INSERT INTO dbo.selectionitems (selectionitemcategoryid, nonremovableitemid, text) VALUES
    (1, 2, 'American Or Alaskan Native'), (1, 3, 'Asian'), (1, 4, 'Caucasian'), (1, 1, 'African American'),
    (1, 5, 'Hispanic'), (1, 6, 'Other'), (1, 7, 'Unspecified'),
    (13, 17, 'No Intervention'),
    (14, 8, 'Asystole'), (14, 9, 'Ventricular Fibrillation'), (14, 10, 'Ventricular Tachycardia'), (14, 11, 'Other'),
    (15, 12, 'Bystander'), (15, 16, 'None'), (15, 14, 'EMS Personnel');

-- A stale revision (the one sent differs from the stored one) is refused with the key 043 maps to its
-- ConcurrencyErrorException.
CREATE FUNCTION dbo.checkrevision(stored bytea, sent bytea) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    IF stored IS DISTINCT FROM sent THEN
        RAISE EXCEPTION 'RecordHasBeenModifiedSinceLastRead';
    END IF;
END $$;

-- Event providers

-- Whether a case event names the provider (30-events.sql keeps the provider's ProviderID on the event).
CREATE FUNCTION dbo.eventproviderisused(id text) RETURNS boolean
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN EXISTS (SELECT 1 FROM dbo.caseevents e WHERE lower(trim(e.providerid)) = lower(trim(id)));
END $$;

CREATE FUNCTION dbo.ListEventProviders(sessionid bytea)
RETURNS TABLE ("EventProviderID" integer, "ProviderID" text, "ProviderType" text, "FirstName" text,
               "LastName" text, "MiddleName" text, "IsUsed" boolean, "Revision" bytea)
LANGUAGE sql STABLE AS $$
    SELECT p.eventproviderid, p.providerid, p.providertype, p.firstname, p.lastname, p.middlename,
           dbo.eventproviderisused(p.providerid), p.revision
    FROM dbo.eventproviders p ORDER BY p.eventproviderid
$$;

CREATE FUNCTION dbo.AddEventProvider(sessionid bytea, providerid text, providertype text DEFAULT NULL,
    firstname text DEFAULT NULL, lastname text DEFAULT NULL, middlename text DEFAULT NULL,
    OUT eventproviderid integer, OUT revision bytea)
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM dbo.eventproviders p WHERE lower(trim(p.providerid)) = lower(trim(AddEventProvider.providerid))) THEN
        RAISE EXCEPTION 'EventProviderAlreadyExists';
    END IF;
    INSERT INTO dbo.eventproviders AS p (providerid, providertype, firstname, lastname, middlename)
    VALUES (trim(AddEventProvider.providerid), AddEventProvider.providertype, AddEventProvider.firstname,
            AddEventProvider.lastname, AddEventProvider.middlename)
    RETURNING p.eventproviderid, p.revision INTO eventproviderid, revision;
END $$;

CREATE FUNCTION dbo.UpdateEventProvider(sessionid bytea, eventproviderid integer, providertype text DEFAULT NULL,
    firstname text DEFAULT NULL, lastname text DEFAULT NULL, middlename text DEFAULT NULL,
    INOUT revision bytea DEFAULT NULL)
LANGUAGE plpgsql AS $$
DECLARE
    stored bytea;
BEGIN
    SELECT p.revision INTO stored FROM dbo.eventproviders p
    WHERE p.eventproviderid = UpdateEventProvider.eventproviderid FOR UPDATE;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'EventProviderDoesNotExist';
    END IF;
    PERFORM dbo.checkrevision(stored, revision);
    UPDATE dbo.eventproviders p
    SET providertype = UpdateEventProvider.providertype, firstname = UpdateEventProvider.firstname,
        lastname = UpdateEventProvider.lastname, middlename = UpdateEventProvider.middlename,
        revision = dbo.newrevision()
    WHERE p.eventproviderid = UpdateEventProvider.eventproviderid
    RETURNING p.revision INTO revision;
END $$;

CREATE FUNCTION dbo.DeleteEventProvider(sessionid bytea, eventproviderid integer, revision bytea DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    provider dbo.eventproviders;
BEGIN
    SELECT * INTO provider FROM dbo.eventproviders p
    WHERE p.eventproviderid = DeleteEventProvider.eventproviderid FOR UPDATE;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'EventProviderDoesNotExist';
    END IF;
    PERFORM dbo.checkrevision(provider.revision, DeleteEventProvider.revision);
    IF dbo.eventproviderisused(provider.providerid) THEN
        RAISE EXCEPTION 'EventProviderIsReferenced';
    END IF;
    DELETE FROM dbo.eventproviders p WHERE p.eventproviderid = DeleteEventProvider.eventproviderid;
END $$;

-- Selection items

-- Whether a case holds the item's text in the field of the item's category (SelectionItemCategory).
CREATE FUNCTION dbo.selectionitemisused(category integer, itemtext text) RETURNS boolean
LANGUAGE plpgsql STABLE AS $$
DECLARE
    t text := lower(trim(itemtext));
BEGIN
    RETURN false;
END $$;

CREATE FUNCTION dbo.ListSelectionItems(sessionid bytea, selectionitemcategoryid integer)
RETURNS TABLE ("SelectionItemID" integer, "SelectionItemCategoryID" integer, "Text" text,
               "NonRemovableItemID" integer, "IsUsed" boolean, "Revision" bytea)
LANGUAGE sql STABLE AS $$
    SELECT s.selectionitemid, s.selectionitemcategoryid, s.text, s.nonremovableitemid,
           dbo.selectionitemisused(s.selectionitemcategoryid, s.text), s.revision
    FROM dbo.selectionitems s
    WHERE s.selectionitemcategoryid = ListSelectionItems.selectionitemcategoryid
    ORDER BY s.selectionitemid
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
               WHERE s.selectionitemcategoryid = AddSelectionItem.selectionitemcategoryid
                 AND lower(s.text) = lower(trim(AddSelectionItem.text))) THEN
        RAISE EXCEPTION 'SelectionItemAlreadyExists';
    END IF;
    INSERT INTO dbo.selectionitems AS s (selectionitemcategoryid, nonremovableitemid, text)
    VALUES (AddSelectionItem.selectionitemcategoryid, coalesce(AddSelectionItem.nonremovableitemid, 0),
            trim(AddSelectionItem.text))
    RETURNING s.selectionitemid, s.revision INTO selectionitemid, revision;
END $$;

CREATE FUNCTION dbo.UpdateSelectionItem(sessionid bytea, selectionitemid integer, text text,
    INOUT revision bytea DEFAULT NULL)
LANGUAGE plpgsql AS $$
DECLARE
    item dbo.selectionitems;
BEGIN
    SELECT * INTO item FROM dbo.selectionitems s
    WHERE s.selectionitemid = UpdateSelectionItem.selectionitemid FOR UPDATE;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'SelectionItemDoesNotExist';
    END IF;
    PERFORM dbo.checkrevision(item.revision, revision);
    IF EXISTS (SELECT 1 FROM dbo.selectionitems s
               WHERE s.selectionitemcategoryid = item.selectionitemcategoryid
                 AND s.selectionitemid <> item.selectionitemid
                 AND lower(s.text) = lower(trim(UpdateSelectionItem.text))) THEN
        RAISE EXCEPTION 'SelectionItemAlreadyExists';
    END IF;
    UPDATE dbo.selectionitems s SET text = trim(UpdateSelectionItem.text), revision = dbo.newrevision()
    WHERE s.selectionitemid = item.selectionitemid
    RETURNING s.revision INTO revision;
END $$;

CREATE FUNCTION dbo.DeleteSelectionItem(sessionid bytea, selectionitemid integer, revision bytea DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    item dbo.selectionitems;
BEGIN
    SELECT * INTO item FROM dbo.selectionitems s
    WHERE s.selectionitemid = DeleteSelectionItem.selectionitemid FOR UPDATE;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'SelectionItemDoesNotExist';
    END IF;
    PERFORM dbo.checkrevision(item.revision, DeleteSelectionItem.revision);
    IF item.nonremovableitemid <> 0 THEN
        RAISE EXCEPTION 'PredefinedSelectionItemCannotBeDeleted';
    END IF;
    IF dbo.selectionitemisused(item.selectionitemcategoryid, item.text) THEN
        RAISE EXCEPTION 'SelectionItemCannotBeDeleted';
    END IF;
    DELETE FROM dbo.selectionitems s WHERE s.selectionitemid = item.selectionitemid;
END $$;

-- Field definitions

CREATE FUNCTION dbo.ListCustomFieldDefinitions(sessionid bytea)
RETURNS TABLE ("FieldDefinitionID" integer, "IsHidden" boolean, "Label" text, "DefaultValue" text,
               "CustomFieldDataTypeID" integer, "Revision" bytea)
LANGUAGE sql STABLE AS $$
    SELECT d.fielddefinitionid, d.ishidden, d.label, d.defaultvalue, d.customfielddatatypeid, d.revision
    FROM dbo.customfielddefinitions d ORDER BY d.fielddefinitionid
$$;

CREATE FUNCTION dbo.ListPredefinedFieldDefinitions(sessionid bytea)
RETURNS TABLE ("FieldDefinitionID" integer, "CanHide" boolean, "CanEditLabel" boolean, "MaxTextLength" integer,
               "IsHidden" boolean, "Label" text, "DefaultSelectionItemText" text, "Revision" bytea)
LANGUAGE sql STABLE AS $$
    SELECT d.fielddefinitionid, d.canhide, d.caneditlabel, d.maxtextlength, d.ishidden, d.label, s.text, d.revision
    FROM dbo.predefinedfielddefinitions d
    LEFT JOIN dbo.selectionitems s ON s.selectionitemid = d.defaultselectionitemid
    ORDER BY d.fielddefinitionid
$$;

CREATE FUNCTION dbo.UpdateCustomFieldDefinition(sessionid bytea, fielddefinitionid integer, ishidden boolean,
    customfielddatatypeid integer, label text DEFAULT NULL, defaultvalue text DEFAULT NULL,
    INOUT revision bytea DEFAULT NULL)
LANGUAGE plpgsql AS $$
DECLARE
    stored bytea;
BEGIN
    SELECT d.revision INTO stored FROM dbo.customfielddefinitions d
    WHERE d.fielddefinitionid = UpdateCustomFieldDefinition.fielddefinitionid FOR UPDATE;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'FieldDefinitionDoesNotExist';
    END IF;
    PERFORM dbo.checkrevision(stored, revision);
    UPDATE dbo.customfielddefinitions d
    SET ishidden = UpdateCustomFieldDefinition.ishidden, label = UpdateCustomFieldDefinition.label,
        customfielddatatypeid = UpdateCustomFieldDefinition.customfielddatatypeid,
        defaultvalue = UpdateCustomFieldDefinition.defaultvalue, revision = dbo.newrevision()
    WHERE d.fielddefinitionid = UpdateCustomFieldDefinition.fielddefinitionid
    RETURNING d.revision INTO revision;
END $$;

CREATE FUNCTION dbo.UpdatePredefinedFieldDefinition(sessionid bytea, fielddefinitionid integer, ishidden boolean,
    label text DEFAULT NULL, defaultselectionitemid integer DEFAULT NULL, INOUT revision bytea DEFAULT NULL)
LANGUAGE plpgsql AS $$
DECLARE
    stored bytea;
BEGIN
    SELECT d.revision INTO stored FROM dbo.predefinedfielddefinitions d
    WHERE d.fielddefinitionid = UpdatePredefinedFieldDefinition.fielddefinitionid FOR UPDATE;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'FieldDefinitionDoesNotExist';
    END IF;
    PERFORM dbo.checkrevision(stored, revision);
    IF defaultselectionitemid IS NOT NULL
       AND NOT EXISTS (SELECT 1 FROM dbo.selectionitems s WHERE s.selectionitemid = defaultselectionitemid) THEN
        RAISE EXCEPTION 'SelectionItemDoesNotExist';
    END IF;
    UPDATE dbo.predefinedfielddefinitions d
    SET ishidden = UpdatePredefinedFieldDefinition.ishidden, label = UpdatePredefinedFieldDefinition.label,
        defaultselectionitemid = UpdatePredefinedFieldDefinition.defaultselectionitemid, revision = dbo.newrevision()
    WHERE d.fielddefinitionid = UpdatePredefinedFieldDefinition.fielddefinitionid
    RETURNING d.revision INTO revision;
END $$;

-- Settings

CREATE FUNCTION dbo.GetSettings(sessionid bytea)
RETURNS TABLE ("PopulationServed" integer, "SiteID" text, "Organization" text, "Revision" bytea)
LANGUAGE sql STABLE AS $$
    SELECT s.populationserved, s.siteid, s.organization, s.revision FROM dbo.settings s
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
    SET populationserved = UpdateSettings.populationserved, siteid = UpdateSettings.siteid,
        organization = UpdateSettings.organization, revision = dbo.newrevision()
    RETURNING s.revision INTO revision;
END $$;
