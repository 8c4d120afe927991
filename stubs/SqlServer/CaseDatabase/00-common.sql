-- Part of the stand-in for SQL Server (stubs/SqlServer): what every case database shares, loaded first.
-- The schema, the revisions that stand in for SQL Server's rowversion, the user of a session (read from the
-- master database through dblink) and the runtime information that 043's CaseDatabase checks.

CREATE SCHEMA IF NOT EXISTS dbo;
CREATE EXTENSION IF NOT EXISTS dblink;

-- A revision: 8 bytes, new on every insert and update of a row that has one.
CREATE SEQUENCE dbo.rowversion;

CREATE FUNCTION dbo.newrevision() RETURNS bytea
LANGUAGE sql AS $$ SELECT int8send(nextval('dbo.rowversion')) $$;

-- A stale revision (the one sent differs from the stored one) is refused with the key 043 maps to its
-- ConcurrencyErrorException.
CREATE FUNCTION dbo.checkrevision(stored bytea, sent bytea) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    IF stored IS DISTINCT FROM sent THEN
        RAISE EXCEPTION 'RecordHasBeenModifiedSinceLastRead';
    END IF;
END $$;

-- The user id of a live session of the master database (named by the setting codestat.masterdatabase).
CREATE FUNCTION dbo.sessionuserid(sessionid bytea) RETURNS integer
LANGUAGE plpgsql SECURITY DEFINER AS $$
DECLARE
    userid integer;
BEGIN
    SELECT s.user_id INTO userid
    FROM dblink(format('dbname=%s host=%s port=%s', current_setting('codestat.masterdatabase'),
                       split_part(current_setting('unix_socket_directories'), ',', 1), current_setting('port')),
                format('SELECT user_id FROM dbo.sessions WHERE session_id = %L::bytea', sessionid))
         AS s(user_id integer);
    IF userid IS NULL THEN
        RAISE EXCEPTION 'SessionExpired';
    END IF;
    RETURN userid;
END $$;
ALTER FUNCTION dbo.sessionuserid(bytea) OWNER TO postgres;

-- The version of this case database and the kind of case storage it is (CaseStorageType, 8 = EMS).
CREATE TABLE dbo.runtimeinfo (
    databaseversion text NOT NULL,
    databasetypeid integer NOT NULL
);
INSERT INTO dbo.runtimeinfo VALUES ('10.1.0.7', 8);

CREATE FUNCTION dbo.GetRuntimeInfo()
RETURNS TABLE ("DatabaseVersion" text, "DatabaseTypeID" integer)
LANGUAGE sql AS $$ SELECT databaseversion, databasetypeid FROM dbo.runtimeinfo $$;
