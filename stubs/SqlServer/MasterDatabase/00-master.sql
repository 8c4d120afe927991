-- Part of the stand-in for SQL Server (stubs/SqlServer): the master database of the case databases, as
-- PostgreSQL. Its users (passwords kept as pgcrypto crypt hashes), the case databases each may open with
-- its access level, the log-on sessions, and the procedures 043's MasterDatabaseHelper calls.
-- A user is added with plain SQL (see README): no user is made here.

CREATE SCHEMA IF NOT EXISTS dbo;
CREATE EXTENSION IF NOT EXISTS pgcrypto;

-- The version 043's MasterDatabase checks.
CREATE TABLE dbo.databaseinformation (
    databaseversion text NOT NULL
);
INSERT INTO dbo.databaseinformation VALUES ('10.1.0.4');

CREATE TABLE dbo.users (
    user_id integer GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    logon_name text NOT NULL UNIQUE,
    password_hash text NOT NULL,
    first_name text NOT NULL,
    last_name text NOT NULL,
    middle_name text
);

-- The case databases (a PostgreSQL database of the same name each).
CREATE TABLE dbo.databases (
    database_id integer GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    database_name text NOT NULL UNIQUE
);

-- Which user may open which case database, at which access level (DatabaseAccessLevel: 1 administrator,
-- 2 read-write, 4 read-only), and the one opened first.
CREATE TABLE dbo.userdatabases (
    user_id integer NOT NULL REFERENCES dbo.users ON DELETE CASCADE,
    database_id integer NOT NULL REFERENCES dbo.databases ON DELETE CASCADE,
    user_role_id integer NOT NULL,
    is_default boolean NOT NULL DEFAULT false,
    PRIMARY KEY (user_id, database_id)
);

CREATE TABLE dbo.sessions (
    session_id bytea PRIMARY KEY,
    user_id integer NOT NULL REFERENCES dbo.users ON DELETE CASCADE
);

CREATE FUNCTION dbo.GetDatabaseInformation()
RETURNS TABLE ("DatabaseVersion" text)
LANGUAGE sql AS $$ SELECT databaseversion FROM dbo.databaseinformation $$;

-- Checks the password, opens a session and gives the user (with the session) and the user's databases; for a
-- wrong name or password both result sets are empty (043 then refuses the log-on).
CREATE FUNCTION dbo.LogOn(logonname text, password text) RETURNS SETOF refcursor
LANGUAGE plpgsql AS $$
DECLARE
    userid integer;
    sessionid bytea := uuid_send(gen_random_uuid());
    usercursor refcursor;
    databasecursor refcursor;
BEGIN
    SELECT u.user_id INTO userid FROM dbo.users u
    WHERE u.logon_name = logonname AND u.password_hash = crypt(password, u.password_hash);
    IF userid IS NOT NULL THEN
        INSERT INTO dbo.sessions (session_id, user_id) VALUES (sessionid, userid);
    END IF;

    OPEN usercursor FOR
        SELECT u.user_id AS "UserID", u.first_name AS "FirstName", u.last_name AS "LastName",
               u.middle_name AS "MiddleName", u.logon_name AS "LogonName",
               encode(sessionid, 'hex')::uuid AS "SessionID"
        FROM dbo.users u WHERE u.user_id = userid;
    RETURN NEXT usercursor;

    OPEN databasecursor FOR
        SELECT d.database_id AS "DatabaseID", d.database_name AS "DatabaseName",
               ud.is_default AS "IsDefault", ud.user_role_id AS "UserRoleID"
        FROM dbo.userdatabases ud JOIN dbo.databases d ON d.database_id = ud.database_id
        WHERE ud.user_id = userid
        ORDER BY d.database_name;
    RETURN NEXT databasecursor;
END $$;

CREATE FUNCTION dbo.LogOff(userid integer, sessionid bytea) RETURNS void
LANGUAGE sql AS $$
    DELETE FROM dbo.sessions s WHERE s.session_id = LogOff.sessionid AND s.user_id = LogOff.userid
$$;

-- A user, for a caller with a live session.
CREATE FUNCTION dbo.GetUser(sessionid bytea, userid integer)
RETURNS TABLE ("UserID" integer, "FirstName" text, "LastName" text, "MiddleName" text, "LogonName" text)
LANGUAGE plpgsql AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM dbo.sessions s WHERE s.session_id = GetUser.sessionid) THEN
        RAISE EXCEPTION 'SessionExpired';
    END IF;
    RETURN QUERY
        SELECT u.user_id, u.first_name, u.last_name, u.middle_name, u.logon_name
        FROM dbo.users u WHERE u.user_id = GetUser.userid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'UserDoesNotExist';
    END IF;
END $$;
