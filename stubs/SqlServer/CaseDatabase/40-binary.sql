-- Part of the stand-in for SQL Server (stubs/SqlServer): the binary data and the CPR data of a case database, as
-- PostgreSQL. Device episodes (in chunks, one episode a report), case attachments and their data (in chunks), the
-- CPR data of a report, its CDAC/VDAC result with the sample points, and its TrueCPR compressions; the procedures
-- 043's DatabaseHelper.CaseAttachmentsAndComments.cs, .CaseEvents.cs and .ReportsAndCPRData.cs call on them, read by 043's DataChunkInfo and ReadBinaryData and by
-- 021's CaseAttachmentEntity, CPRDataEntity, CVDACResultEntity and TrueCPRCompressionEntity.
-- Rows hang on dbo.cases (10-cases.sql) and dbo.reports (30-events.sql).

-- The chunks of a report's device episode.
CREATE TABLE dbo.deviceepisodechunks (
    report_id integer NOT NULL REFERENCES dbo.reports ON DELETE CASCADE,
    chunk_num integer NOT NULL,
    chunk_id uuid NOT NULL DEFAULT gen_random_uuid(),
    data bytea NOT NULL,
    PRIMARY KEY (report_id, chunk_num)
);

-- The files attached to a case, and the chunks of their data.
CREATE TABLE dbo.attachments (
    attachment_id integer GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    case_id integer NOT NULL REFERENCES dbo.cases ON DELETE CASCADE,
    note text,
    displayed_file_name text NOT NULL,
    file_size bigint NOT NULL,
    file_modification_time timestamp NOT NULL
);
CREATE INDEX ON dbo.attachments (case_id);

CREATE TABLE dbo.attachmentchunks (
    attachment_id integer NOT NULL REFERENCES dbo.attachments ON DELETE CASCADE,
    chunk_num integer NOT NULL,
    chunk_id uuid NOT NULL DEFAULT gen_random_uuid(),
    data bytea NOT NULL,
    PRIMARY KEY (attachment_id, chunk_num)
);

-- The CPR data of a report; its CDAC/VDAC result (with the serialized sample points) and its TrueCPR
-- compressions hang on it.
CREATE TABLE dbo.cprdata (
    report_id integer PRIMARY KEY REFERENCES dbo.reports ON DELETE CASCADE,
    are_cpr_periods_annotated boolean NOT NULL,
    are_auto_created_events_altered boolean NOT NULL,
    by_cpr_period_comment text
);

CREATE TABLE dbo.cvdacresults (
    report_id integer PRIMARY KEY REFERENCES dbo.cprdata ON DELETE CASCADE,
    cdac_version integer NOT NULL,
    cdac_processing_status integer NOT NULL,
    vdac_version integer NOT NULL,
    vdac_processing_status integer NOT NULL,
    sample_rate_hz double precision NOT NULL,
    sample_points bytea NOT NULL,
    sample_zero_device_time timestamp NOT NULL
);

CREATE TABLE dbo.truecprcompressions (
    true_cpr_compression_id integer GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    report_id integer NOT NULL REFERENCES dbo.cprdata ON DELETE CASCADE,
    device_time timestamp NOT NULL,
    depth smallint NOT NULL,
    force smallint NOT NULL,
    chest_height_h_method smallint NOT NULL,
    chest_height_x_dimension smallint NOT NULL,
    good_recoil boolean NOT NULL,
    rate double precision NOT NULL,
    deleted_by_user boolean NOT NULL
);
CREATE INDEX ON dbo.truecprcompressions (report_id);

-- Device episodes ----------------------------------------------------------------------------------------------

CREATE FUNCTION dbo.AddDeviceEpisodeChunk(sessionid bytea, reportid integer, chunknum integer, data bytea,
                                          OUT chunkid uuid)
LANGUAGE plpgsql AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM dbo.reports WHERE report_id = reportid) THEN
        RAISE EXCEPTION 'ReportDoesNotExist';
    END IF;
    INSERT INTO dbo.deviceepisodechunks (report_id, chunk_num, data)
    VALUES (reportid, chunknum, AddDeviceEpisodeChunk.data)
    RETURNING chunk_id INTO chunkid;
END $$;

-- The chunks of a report's episode in their order (none when the report has no episode); a report that no longer
-- exists is refused.
CREATE FUNCTION dbo.GetDeviceEpisodeInfo(sessionid bytea, reportid integer)
RETURNS TABLE ("ChunkNum" integer, "ChunkID" uuid)
LANGUAGE plpgsql AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM dbo.reports WHERE report_id = reportid) THEN
        RAISE EXCEPTION 'ReportDoesNotExist';
    END IF;
    RETURN QUERY SELECT chunk_num, chunk_id FROM dbo.deviceepisodechunks WHERE report_id = reportid ORDER BY chunk_num;
END $$;

CREATE FUNCTION dbo.GetDeviceEpisodeChunk(sessionid bytea, reportid integer, chunknum integer)
RETURNS TABLE ("Data" bytea)
LANGUAGE sql AS $$
    SELECT data FROM dbo.deviceepisodechunks WHERE report_id = reportid AND chunk_num = chunknum
$$;

CREATE FUNCTION dbo.DeleteDeviceEpisode(sessionid bytea, reportid integer)
RETURNS void
LANGUAGE sql AS $$
    DELETE FROM dbo.deviceepisodechunks WHERE report_id = reportid
$$;

-- Attachments --------------------------------------------------------------------------------------------------

CREATE FUNCTION dbo.AddAttachment(sessionid bytea, caseid integer, displayedfilename text, filesize bigint,
                                  filemodificationtime timestamp, note text DEFAULT NULL, OUT attachmentid integer)
LANGUAGE plpgsql AS $$
BEGIN
    INSERT INTO dbo.attachments (case_id, note, displayed_file_name, file_size, file_modification_time)
    VALUES (caseid, AddAttachment.note, displayedfilename, filesize, filemodificationtime)
    RETURNING attachment_id INTO attachmentid;
END $$;

CREATE FUNCTION dbo.UpdateAttachment(sessionid bytea, attachmentid integer, displayedfilename text, filesize bigint,
                                     filemodificationtime timestamp, note text DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE dbo.attachments
    SET note = UpdateAttachment.note, displayed_file_name = displayedfilename, file_size = filesize,
        file_modification_time = filemodificationtime
    WHERE attachment_id = attachmentid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'AttachmentDoesNotExist';
    END IF;
END $$;

-- The attachment and (through the cascade) its data.
CREATE FUNCTION dbo.DeleteAttachment(sessionid bytea, attachmentid integer)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM dbo.attachments WHERE attachment_id = attachmentid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'AttachmentDoesNotExist';
    END IF;
END $$;

CREATE FUNCTION dbo.ListAttachments(sessionid bytea, caseid integer)
RETURNS TABLE ("AttachmentID" integer, "Note" text, "DisplayedFileName" text, "FileSize" bigint,
               "FileModificationTime" timestamp)
LANGUAGE sql AS $$
    SELECT attachment_id, note, displayed_file_name, file_size, file_modification_time
    FROM dbo.attachments WHERE case_id = caseid ORDER BY attachment_id
$$;

CREATE FUNCTION dbo.AddAttachmentChunk(sessionid bytea, attachmentid integer, chunknum integer, data bytea,
                                       OUT chunkid uuid)
LANGUAGE plpgsql AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM dbo.attachments WHERE attachment_id = attachmentid) THEN
        RAISE EXCEPTION 'AttachmentDoesNotExist';
    END IF;
    INSERT INTO dbo.attachmentchunks (attachment_id, chunk_num, data)
    VALUES (attachmentid, chunknum, AddAttachmentChunk.data)
    RETURNING chunk_id INTO chunkid;
END $$;

-- The chunks of an attachment's data in their order (none when its data were deleted); an attachment that no
-- longer exists is refused.
CREATE FUNCTION dbo.GetAttachmentInfo(sessionid bytea, attachmentid integer)
RETURNS TABLE ("ChunkNum" integer, "ChunkID" uuid)
LANGUAGE plpgsql AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM dbo.attachments WHERE attachment_id = attachmentid) THEN
        RAISE EXCEPTION 'AttachmentDoesNotExist';
    END IF;
    RETURN QUERY SELECT chunk_num, chunk_id FROM dbo.attachmentchunks WHERE attachment_id = attachmentid
                 ORDER BY chunk_num;
END $$;

CREATE FUNCTION dbo.GetAttachmentChunk(sessionid bytea, attachmentid integer, chunknum integer)
RETURNS TABLE ("Data" bytea)
LANGUAGE sql AS $$
    SELECT data FROM dbo.attachmentchunks WHERE attachment_id = attachmentid AND chunk_num = chunknum
$$;

CREATE FUNCTION dbo.DeleteAttachmentData(sessionid bytea, attachmentid integer)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM dbo.attachments WHERE attachment_id = attachmentid) THEN
        RAISE EXCEPTION 'AttachmentDoesNotExist';
    END IF;
    DELETE FROM dbo.attachmentchunks WHERE attachment_id = attachmentid;
END $$;

-- CPR data -----------------------------------------------------------------------------------------------------

CREATE FUNCTION dbo.AddOrUpdateCPRData(sessionid bytea, reportid integer, arecprperiodsannotated boolean,
                                       areautocreatedeventsaltered boolean, bycprperiodcomment text DEFAULT NULL)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM dbo.reports WHERE report_id = reportid) THEN
        RAISE EXCEPTION 'ReportDoesNotExist';
    END IF;
    INSERT INTO dbo.cprdata (report_id, are_cpr_periods_annotated, are_auto_created_events_altered,
                             by_cpr_period_comment)
    VALUES (reportid, arecprperiodsannotated, areautocreatedeventsaltered, bycprperiodcomment)
    ON CONFLICT (report_id) DO UPDATE
    SET are_cpr_periods_annotated = EXCLUDED.are_cpr_periods_annotated,
        are_auto_created_events_altered = EXCLUDED.are_auto_created_events_altered,
        by_cpr_period_comment = EXCLUDED.by_cpr_period_comment;
END $$;

CREATE FUNCTION dbo.GetCPRData(sessionid bytea, reportid integer)
RETURNS TABLE ("AreCPRPeriodsAnnotated" boolean, "AreAutoCreatedEventsAltered" boolean, "ByCPRPeriodComment" text)
LANGUAGE sql AS $$
    SELECT are_cpr_periods_annotated, are_auto_created_events_altered, by_cpr_period_comment
    FROM dbo.cprdata WHERE report_id = reportid
$$;

CREATE FUNCTION dbo.AddOrUpdateCVDACResult(sessionid bytea, reportid integer, cdacversion integer,
                                           cdacprocessingstatus integer, vdacversion integer,
                                           vdacprocessingstatus integer, sampleratehz double precision,
                                           samplepoints bytea, samplezerodevicetime timestamp)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM dbo.cprdata WHERE report_id = reportid) THEN
        RAISE EXCEPTION 'CPRDataDoesNotExist';
    END IF;
    INSERT INTO dbo.cvdacresults (report_id, cdac_version, cdac_processing_status, vdac_version,
                                  vdac_processing_status, sample_rate_hz, sample_points, sample_zero_device_time)
    VALUES (reportid, cdacversion, cdacprocessingstatus, vdacversion, vdacprocessingstatus, sampleratehz,
            samplepoints, samplezerodevicetime)
    ON CONFLICT (report_id) DO UPDATE
    SET cdac_version = EXCLUDED.cdac_version, cdac_processing_status = EXCLUDED.cdac_processing_status,
        vdac_version = EXCLUDED.vdac_version, vdac_processing_status = EXCLUDED.vdac_processing_status,
        sample_rate_hz = EXCLUDED.sample_rate_hz, sample_points = EXCLUDED.sample_points,
        sample_zero_device_time = EXCLUDED.sample_zero_device_time;
END $$;

CREATE FUNCTION dbo.GetCVDACResult(sessionid bytea, reportid integer)
RETURNS TABLE ("CDACVersion" integer, "VDACVersion" integer, "CDACProcessingStatus" integer,
               "VDACProcessingStatus" integer, "SampleZeroDeviceTime" timestamp, "SampleRateHz" double precision)
LANGUAGE sql AS $$
    SELECT cdac_version, vdac_version, cdac_processing_status, vdac_processing_status, sample_zero_device_time,
           sample_rate_hz
    FROM dbo.cvdacresults WHERE report_id = reportid
$$;

-- The serialized sample points: their length first, then the bytes (the reader takes them in this order).
CREATE FUNCTION dbo.GetCPRSamplePoints(sessionid bytea, reportid integer)
RETURNS TABLE ("SamplePointsLength" bigint, "SamplePoints" bytea)
LANGUAGE sql AS $$
    SELECT octet_length(sample_points)::bigint, sample_points FROM dbo.cvdacresults WHERE report_id = reportid
$$;

-- TrueCPR compressions -----------------------------------------------------------------------------------------

CREATE FUNCTION dbo.AddTrueCPRCompression(sessionid bytea, reportid integer, devicetime timestamp, depth smallint,
                                          force smallint, chestheighthmethod smallint,
                                          chestheightxdimension smallint, goodrecoil boolean,
                                          rate double precision, deletedbyuser boolean,
                                          OUT truecprcompressionid integer)
LANGUAGE plpgsql AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM dbo.cprdata WHERE report_id = reportid) THEN
        RAISE EXCEPTION 'CPRDataDoesNotExist';
    END IF;
    INSERT INTO dbo.truecprcompressions (report_id, device_time, depth, force, chest_height_h_method,
                                         chest_height_x_dimension, good_recoil, rate, deleted_by_user)
    VALUES (reportid, devicetime, AddTrueCPRCompression.depth, AddTrueCPRCompression.force, chestheighthmethod,
            chestheightxdimension, goodrecoil, AddTrueCPRCompression.rate, deletedbyuser)
    RETURNING true_cpr_compression_id INTO truecprcompressionid;
END $$;

CREATE FUNCTION dbo.UpdateTrueCPRCompression(sessionid bytea, truecprcompressionid integer, reportid integer,
                                             devicetime timestamp, depth smallint, force smallint,
                                             chestheighthmethod smallint, chestheightxdimension smallint,
                                             goodrecoil boolean, rate double precision, deletedbyuser boolean)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE dbo.truecprcompressions
    SET device_time = devicetime, depth = UpdateTrueCPRCompression.depth, force = UpdateTrueCPRCompression.force,
        chest_height_h_method = chestheighthmethod, chest_height_x_dimension = chestheightxdimension,
        good_recoil = goodrecoil, rate = UpdateTrueCPRCompression.rate, deleted_by_user = deletedbyuser
    WHERE true_cpr_compression_id = truecprcompressionid AND report_id = reportid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'TrueCPRCompressionDoesNotExist';
    END IF;
END $$;

CREATE FUNCTION dbo.DeleteTrueCPRCompression(sessionid bytea, truecprcompressionid integer)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM dbo.truecprcompressions WHERE true_cpr_compression_id = truecprcompressionid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'TrueCPRCompressionDoesNotExist';
    END IF;
END $$;

CREATE FUNCTION dbo.ListTrueCPRCompressions(sessionid bytea, reportid integer)
RETURNS TABLE ("TrueCPRCompressionID" integer, "DeviceTime" timestamp, "Depth" smallint, "Force" smallint,
               "ChestHeightHMethod" smallint, "ChestHeightXDimension" smallint, "GoodRecoil" boolean,
               "Rate" double precision, "DeletedByUser" boolean)
LANGUAGE sql AS $$
    SELECT t.true_cpr_compression_id, t.device_time, t.depth, t.force, t.chest_height_h_method,
           t.chest_height_x_dimension, t.good_recoil, t.rate, t.deleted_by_user
    FROM dbo.truecprcompressions t WHERE t.report_id = reportid ORDER BY t.device_time, t.true_cpr_compression_id
$$;
