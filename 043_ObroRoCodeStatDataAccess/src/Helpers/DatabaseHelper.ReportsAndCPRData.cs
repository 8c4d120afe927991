/*
 * Wraps the stored procedures for reports, report-to-report bindings, CPR data, CDAC/VDAC results
 * and their sample points, TrueCPRCompression rows, event providers and settings. Each method gets
 * a stored-procedure command from SqlCommandBuilder with the session id parameter, adds entity
 * values as parameters, then either runs ExecuteNonQuery or passes a data reader to an entity or
 * list constructor. Reads run on a plain SqlConnection and most writes on a SqlTransaction; the
 * event provider methods accept both and attach the transaction only when one is given. Inserts
 * with an output id write that id back through SetPersistentId, and revision-tracked entities get
 * the new rowversion copied back so the next update sends it. GetDeviceEpisode needs the chunk
 * list that GetDeviceEpisodeInfo returns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStatDataAccess.Helpers {
    internal static partial class DatabaseHelper {

        #region "Helper methods (public):"
        /// <summary>
        /// Updates the given report.
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="sessionId"></param>
        /// <param name="report"></param>
        public static void UpdateReport(SqlTransaction transaction, IPermanentId sessionId, IReportEntity report, bool updateWaveformInterpretations, string waveformInterpretations) {
            // The command is built on the transaction rather than a connection, so the update
            // commits or rolls back with the caller's other work in that transaction.
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.UpdateReport", SessionIdParameter(sessionId))) {
                command.Parameters.Add(new SqlParameter("@ReportID", report.Id.Persistent));
                command.Parameters.Add(new SqlParameter("@ReportStatusID", (int)report.Status));

                // GetPersistentId maps the in-memory primary event id to its database id. When the
                // result equals Constants.EmptyPersistentEntityId, @PrimaryEventID is left off the
                // command entirely, so the procedure gets no value for it rather than the empty
                // id.
                int primaryEventPersistentId = report.EntityTreeManager.GetPersistentId(report.PrimaryEventId, true);
                if (primaryEventPersistentId != Constants.EmptyPersistentEntityId) {
                    command.Parameters.Add(new SqlParameter("@PrimaryEventID", primaryEventPersistentId));
                }

                command.Parameters.Add(new SqlParameter("@HasAudio", report.HasAudio));

                // Same pattern as the primary event: @OriginReportID is sent only when the origin
                // report maps to a persistent id other than Constants.EmptyPersistentEntityId.
                int originReportPersistentId = report.EntityTreeManager.GetPersistentId(report.OriginReportId, true);
                if (originReportPersistentId != Constants.EmptyPersistentEntityId) {
                    command.Parameters.Add(new SqlParameter("@OriginReportID", originReportPersistentId));
                }

                // The flag and the interpretation text are both added on every call, whatever the
                // flag's value; it is up to the procedure to use the flag to decide whether the
                // text is applied.
                command.Parameters.Add(new SqlParameter("@UpdateWaveformInterpretations", updateWaveformInterpretations));
                AddOptionalStringParameter(command.Parameters, "@WaveformInterpretations", waveformInterpretations);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Lists the reports of the given session.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="sessionId"></param>
        /// <param name="dpr"></param>
        /// <returns></returns>
        public static IReportList ListReports(SqlConnection connection, IPermanentId sessionId, IDevicePatientRecordEntity dpr) {
            // Reports are selected by the persistent id of the device patient record, not by the
            // session alone.
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.ListReports", SessionIdParameter(sessionId))) {
                command.Parameters.Add(new SqlParameter("@DevicePatientRecordID", dpr.Id.Persistent));
                using (var reader = command.ExecuteReader()) {
                    // ReportList must read all the rows it needs inside its constructor, because
                    // the using block disposes the reader as soon as the constructor returns.
                    return new ReportList(dpr, reader);
                }
            }
        }

        /// <summary>
        /// Deletes the given report.
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="sessionId"></param>
        /// <param name="reportId"></param>
        public static void DeleteReport(SqlTransaction transaction, IPermanentId sessionId, int reportId) {
            // The report is identified only by its raw persistent id, so the caller must resolve
            // the entity to that id first.
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.DeleteReport", SessionIdParameter(sessionId))) {
                command.Parameters.Add(new SqlParameter("@ReportID", reportId));

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the information about the device episode of the given report.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="sessionId"></param>
        /// <param name="reportId"></param>
        /// <returns></returns>
        public static BinaryDataInfo GetDeviceEpisodeInfo(SqlConnection connection, IPermanentId sessionId, int reportId) {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetDeviceEpisodeInfo", SessionIdParameter(sessionId))) {
                command.Parameters.Add(new SqlParameter("@ReportID", reportId));

                using (SqlDataReader reader = command.ExecuteReader()) {
                    // The BinaryDataInfo built here holds the Chunks list that GetDeviceEpisode
                    // walks, so this call has to come before the download.
                    return new BinaryDataInfo(reader);
                }
            }

        }

        /// <summary>
        /// Downloads the device episode data for a report.
        /// </summary>
        /// <param name="chunksInfo"></param>
        /// <param name="file"></param>
        public static void GetDeviceEpisode(SqlConnection connection, IPermanentId sessionId, int reportId, BinaryDataInfo chunksInfo, System.IO.Stream file) {
            // The chunks are handled in the order the list gives, and every call gets the same
            // connection, report id and stream. An empty chunk list leaves the stream untouched,
            // and the stream is neither rewound nor closed here.
            foreach(var chunkInfo in chunksInfo.Chunks) {
                DownloadDeviceEpisodeChunk(connection, sessionId, reportId, chunkInfo, file);
            }
        }

        /// <summary>
        /// Adds the report-report bindings to the database.
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="sessionId"></param>
        /// <param name="primaryReport"></param>
        public static void AddReport2ReportBindings(SqlTransaction transaction, IPermanentId sessionId, IReportEntity primaryReport) {
            // All secondary bindings are serialized into a single XML value of report/DPR id
            // pairs, so the whole set goes to the database in one procedure call instead of one
            // call per binding.
            var secondaryReportBindings = primaryReport.SecondaryReportBindings;
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddReport2ReportBindings", SessionIdParameter(sessionId))) {
                command.Parameters.Add(new SqlParameter("@PrimaryReportID", primaryReport.Id.Persistent));
                command.Parameters.Add(new SqlParameter("@ReportIDs", SqlDbType.Xml) { Value = SerializationHelper.SerializeReportDPRIdPairs(secondaryReportBindings) });

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Updates the set of bindings between the primary and secondary reports.
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="sessionId"></param>
        /// <param name="primaryReport"></param>
        public static void UpdateReport2ReportBindings(SqlTransaction transaction, IPermanentId sessionId, IReportEntity primaryReport) {
            // The parameters and serialization match AddReport2ReportBindings exactly; the two
            // methods differ only in the stored procedure they run.
            IReport2ReportBindingList secondaryReportBindings = primaryReport.SecondaryReportBindings;
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.UpdateReport2ReportBindings", SessionIdParameter(sessionId))) {
                command.Parameters.Add(new SqlParameter("@PrimaryReportID", primaryReport.Id.Persistent));
                command.Parameters.Add(new SqlParameter("@ReportIDs", SqlDbType.Xml) { Value = SerializationHelper.SerializeReportDPRIdPairs(secondaryReportBindings) });

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Lists the report-report bindings of the given report.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="sessionId"></param>
        /// <param name="primaryReport"></param>
        /// <returns></returns>
        public static IReport2ReportBindingList ListReport2ReportBindings(SqlConnection connection, IPermanentId sessionId, IReportEntity primaryReport) {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.ListReport2ReportBindings", SessionIdParameter(sessionId))) {
                command.Parameters.Add(new SqlParameter("@ReportID", primaryReport.Id.Persistent));
                using (var reader = command.ExecuteReader()) {
                    // The binding list takes the primary report as its owner and reads its rows
                    // from the reader before it is disposed.
                    return new Report2ReportBindingList(primaryReport, reader);
                }
            }
        }

        /// <summary>
        /// Adds or updates the CPR data for the given report.
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="sessionId"></param>
        /// <param name="cprData"></param>
        public static void AddOrUpdateCPRData(SqlTransaction transaction, IPermanentId sessionId, ICPRDataEntity cprData) {
            using(SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddOrUpdateCPRData", SessionIdParameter(sessionId))) {
                // CPR data is keyed only by the persistent id of its parent report, so there is at
                // most one such record per report as far as this call is concerned.
                command.Parameters.Add(new SqlParameter("@ReportID", cprData.ParentReport.Id.Persistent));
                command.Parameters.Add(new SqlParameter("@AreCPRPeriodsAnnotated", cprData.AreCPRPeriodsAnnotated));
                command.Parameters.Add(new SqlParameter("@AreAutoCreatedEventsAltered", cprData.AreAutoCreatedEventsAltered));
                AddOptionalStringParameter(command.Parameters, "@ByCPRPeriodComment", cprData.ByCPRPeriodComment);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Lists the cpr data of the given report.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="sessionId"></param>
        /// <param name="report"></param>
        /// <returns></returns>
        public static ICPRDataEntity GetCPRData(SqlConnection connection, IPermanentId sessionId, IReportEntity report) {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetCPRData", SessionIdParameter(sessionId))) {
                command.Parameters.Add(new SqlParameter("@ReportID", report.Id.Persistent));
                // SingleRow tells the provider only the first row is wanted; any further rows are
                // not read.
                using(var reader = command.ExecuteReader(CommandBehavior.SingleRow)) {
                    if(reader.Read()) {
                        return new CPRDataEntity(report, reader);
                    }
                }
                // When the report has no stored CPR data, a fresh CPRDataEntity tied to the report
                // is returned, so callers always get a non-null entity.
                return new CPRDataEntity(report);
            } 
        }

        /// <summary>
        /// Adds or updates the CDAC/VDAC results on the given CPR data package.
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="sessionId"></param>
        /// <param name="cvdacResult"></param>
        public static void AddOrUpdateCVDACResult(SqlTransaction transaction, IPermanentId sessionId, ICVDACResultEntity cvdacResult) {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddOrUpdateCVDACResult", SessionIdParameter(sessionId))) {
                // The result is keyed by the report id reached through the CPR data's parent
                // report, not by an id of its own.
                command.Parameters.Add(new SqlParameter("@ReportID", cvdacResult.ParentCPRData.ParentReport.Id.Persistent));
                command.Parameters.Add(new SqlParameter("@CDACVersion", cvdacResult.CDACAlgorithmVersion));
                command.Parameters.Add(new SqlParameter("@CDACProcessingStatus", cvdacResult.CDACProcessingStatus));
                command.Parameters.Add(new SqlParameter("@VDACVersion", cvdacResult.VDACAlgorithmVersion));
                command.Parameters.Add(new SqlParameter("@VDACProcessingStatus", cvdacResult.VDACProcessingStatus));
                command.Parameters.Add(new SqlParameter("@SampleRateHz", cvdacResult.SampleRateHz));
                // The sample points are serialized and sent in the same call as the algorithm
                // versions and statuses, so saving a result always rewrites its samples as well.
                command.Parameters.Add(new SqlParameter("@SamplePoints", cvdacResult.CPRSamplePoints.Serialize()));
                command.Parameters.Add(new SqlParameter("@SampleZeroDeviceTime", cvdacResult.SampleZeroDeviceTime));

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Gets the CDAC/VDAC result for the given CPR data.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="sessionId"></param>
        /// <param name="cprData"></param>
        /// <returns></returns>
        public static ICVDACResultEntity GetCVDACResult(SqlConnection connection, IPermanentId sessionId, ICPRDataEntity cprData) {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetCVDACResult", SessionIdParameter(sessionId))) {
                command.Parameters.Add(new SqlParameter("@ReportID", cprData.ParentReport.Id.Persistent));
                // Same pattern as GetCPRData: the first row fills the entity, and an empty result
                // gives a new CVDACResultEntity bound to the given CPR data.
                using (var reader = command.ExecuteReader(CommandBehavior.SingleRow)) {
                    if (reader.Read()) {
                        return new CVDACResultEntity(cprData, reader);
                    }
                }
                return new CVDACResultEntity(cprData);
            }
        }

        /// <summary>
        ///  Gets the CPR samples for the given report.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="sessionId"></param>
        /// <param name="parentCVDACResult"></param>
        /// <returns></returns>
        public static ICPRSamplePointsEntity GetCPRSamplePoints(SqlConnection connection, IPermanentId sessionId, ICVDACResultEntity parentCVDACResult) {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetCPRSamplePoints", SessionIdParameter(sessionId))) {
                command.Parameters.Add(new SqlParameter("@ReportID", parentCVDACResult.ParentCPRData.ParentReport.Id.Persistent));
                // SequentialAccess streams the row, so columns must be read in order; column 0
                // supplies the byte length before column 1 supplies the bytes.
                using (var reader = command.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SingleRow | CommandBehavior.SequentialAccess)) {
                    if (reader.Read()) {
                        // The buffer is sized from column 0. For example, a length of 4096
                        // allocates 4096 bytes, and GetBytes then copies from offset 0 of column 1
                        // into the buffer for up to 4096 bytes.
                        byte[] cprSamplePoints = new byte[reader.GetInt64(0)];
                        reader.GetBytes(1, 0, cprSamplePoints, 0, cprSamplePoints.Length);
                        return new CPRSamplePointsEntity(parentCVDACResult, cprSamplePoints);
                    }
                }
                // With no row, an empty sample-point entity bound to the parent result is returned
                // instead of null.
                return new CPRSamplePointsEntity(parentCVDACResult);
            }
        }

        /// <summary>
        /// Adds the TrueCPRCompression entity to the given report.
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="sessionId"></param>
        /// <param name="reportId"></param>
        /// <param name="trueCPRCompression"></param>
        public static void AddTrueCPRCompression(SqlTransaction transaction, IPermanentId sessionId, int reportId, ITrueCPRCompressionEntity trueCPRCompression) {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddTrueCPRCompression", SessionIdParameter(sessionId))) {
                // The output parameter receives the id generated for the new row. It is read after
                // ExecuteNonQuery, and the int cast requires the procedure to have set it.
                var trueCPRCompressionId = new SqlParameter("@TrueCPRCompressionID", SqlDbType.Int) { Direction = ParameterDirection.Output };
                command.Parameters.Add(trueCPRCompressionId);
                // The report id comes in as an argument rather than from the entity's parent, so
                // the caller decides which report the compression belongs to.
                command.Parameters.Add(new SqlParameter("@ReportID", reportId));
                // The type is set to DateTime2 explicitly; a DateTime value would otherwise be
                // sent as SQL datetime, which rounds to about 3 ms and cannot hold dates before
                // 1753.
                command.Parameters.Add(new SqlParameter("@DeviceTime", SqlDbType.DateTime2) { Value = trueCPRCompression.DeviceTime });
                command.Parameters.Add(new SqlParameter("@Depth", trueCPRCompression.Depth));
                command.Parameters.Add(new SqlParameter("@Force", trueCPRCompression.Force));
                command.Parameters.Add(new SqlParameter("@ChestHeightHMethod", trueCPRCompression.ChestHeightHMethod));
                command.Parameters.Add(new SqlParameter("@ChestHeightXDimension", trueCPRCompression.ChestHeightXDimension));
                command.Parameters.Add(new SqlParameter("@GoodRecoil", trueCPRCompression.GoodRecoil));
                command.Parameters.Add(new SqlParameter("@Rate", trueCPRCompression.Rate));
                command.Parameters.Add(new SqlParameter("@DeletedByUser", trueCPRCompression.DeletedByUser));

                command.ExecuteNonQuery();
                // Writing the generated id back lets later UpdateTrueCPRCompression calls find
                // this row through Id.Persistent.
                trueCPRCompression.SetPersistentId((int)trueCPRCompressionId.Value);
            }
        }

        /// <summary>
        /// Gets the list of TrueCPRCompression entities for the given report.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="sessionId"></param>
        /// <param name="report"></param>
        /// <returns></returns>
        public static ITrueCPRCompressionList ListTrueCPRCompressions(SqlConnection connection, IPermanentId sessionId, IReportEntity report) {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.ListTrueCPRCompressions", SessionIdParameter(sessionId))) {
                command.Parameters.Add(new SqlParameter("@ReportID", report.Id.Persistent));
                using(var reader = command.ExecuteReader()) {
                    // The list's owner is the report's CPRData, not the report itself, so each
                    // compression read hangs under the CPR data entity.
                    return new TrueCPRCompressionList(report.CPRData, reader);
                }
            }
        }

        /// <summary>
        /// Updates the TrueCPRCompression entity in the database.
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="sessionId"></param>
        /// <param name="trueCPRCompression"></param>
        public static void UpdateTrueCPRCompression(SqlTransaction transaction, IPermanentId sessionId, ITrueCPRCompressionEntity trueCPRCompression) {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.UpdateTrueCPRCompression", SessionIdParameter(sessionId))) {
                // The row is identified by the compression's persistent id, so it must already
                // have been added or loaded; the report id is taken from the parent CPR data's
                // report.
                command.Parameters.Add(new SqlParameter("@TrueCPRCompressionID", trueCPRCompression.Id.Persistent));
                command.Parameters.Add(new SqlParameter("@ReportID", trueCPRCompression.ParentCPRData.ParentReport.Id.Persistent));
                command.Parameters.Add(new SqlParameter("@DeviceTime", SqlDbType.DateTime2) { Value = trueCPRCompression.DeviceTime });
                command.Parameters.Add(new SqlParameter("@Depth", trueCPRCompression.Depth));
                command.Parameters.Add(new SqlParameter("@Force", trueCPRCompression.Force));
                command.Parameters.Add(new SqlParameter("@ChestHeightHMethod", trueCPRCompression.ChestHeightHMethod));
                command.Parameters.Add(new SqlParameter("@ChestHeightXDimension", trueCPRCompression.ChestHeightXDimension));
                command.Parameters.Add(new SqlParameter("@GoodRecoil", trueCPRCompression.GoodRecoil));
                command.Parameters.Add(new SqlParameter("@Rate", trueCPRCompression.Rate));
                command.Parameters.Add(new SqlParameter("@DeletedByUser", trueCPRCompression.DeletedByUser));

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the given TrueCPRCompression entity from the database.
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="sessionId"></param>
        /// <param name="trueCPRCompressionId"></param>
        public static void DeleteTrueCPRCompression(SqlTransaction transaction, IPermanentId sessionId, int trueCPRCompressionId) {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.DeleteTrueCPRCompression", SessionIdParameter(sessionId))) {
                // Deletion goes by the compression's persistent id alone, with no report id.
                command.Parameters.Add(new SqlParameter("@TrueCPRCompressionID", trueCPRCompressionId));

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Adds a new event provider.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <param name="sessionId"></param>
        /// <param name="eventProvider"></param>
        public static void AddEventProvider(SqlConnection connection, SqlTransaction transaction, IPermanentId sessionId, IEventProviderEntity eventProvider) {
            // The command is created on the connection, and the transaction is attached only when
            // one is given, so a provider can be added with or without a transaction. A given
            // transaction must belong to this connection, as SqlClient requires.
            using(SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.AddEventProvider", SessionIdParameter(sessionId))) {
                if(transaction != null) {
                    command.Transaction = transaction;
                }

                // The output parameter returns the new provider's database id, which
                // SetPersistentId then stores on the entity.
                var eventProviderId = new SqlParameter("@EventProviderID", SqlDbType.Int) { Direction = ParameterDirection.Output };
                command.Parameters.Add(eventProviderId);
                command.Parameters.Add(new SqlParameter("@ProviderID", eventProvider.ProviderId));
                AddOptionalStringParameter(command.Parameters, "@ProviderType", eventProvider.Type);
                AddOptionalStringParameter(command.Parameters, "@FirstName", eventProvider.Name.FirstName);
                AddOptionalStringParameter(command.Parameters, "@LastName", eventProvider.Name.LastName);
                AddOptionalStringParameter(command.Parameters, "@MiddleName", eventProvider.Name.MiddleName);
                // The Timestamp output parameter returns the row's new rowversion as a byte array.
                // It is kept on the entity so a later UpdateEventProvider can send it back.
                var newRevision = new SqlParameter("@Revision", SqlDbType.Timestamp) { Direction = ParameterDirection.Output };
                command.Parameters.Add(newRevision);

                command.ExecuteNonQuery();
                eventProvider.SetPersistentId((int)eventProviderId.Value);
                eventProvider.Revision = (byte[])newRevision.Value;
            }
        }

        /// <summary>
        /// Updates the existing event provider.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <param name="sessionId"></param>
        /// <param name="eventProvider"></param>
        public static void UpdateEventProvider(SqlConnection connection, SqlTransaction transaction, IPermanentId sessionId, IEventProviderEntity eventProvider) {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.UpdateEventProvider", SessionIdParameter(sessionId))) {
                if (transaction != null) {
                    command.Transaction = transaction;
                }

                // ProviderId is not sent on update, so only the type and the name parts can change
                // through this method.
                command.Parameters.Add(new SqlParameter("@EventProviderID", eventProvider.Id.Persistent));
                AddOptionalStringParameter(command.Parameters, "@ProviderType", eventProvider.Type);
                AddOptionalStringParameter(command.Parameters, "@FirstName", eventProvider.Name.FirstName);
                AddOptionalStringParameter(command.Parameters, "@LastName", eventProvider.Name.LastName);
                AddOptionalStringParameter(command.Parameters, "@MiddleName", eventProvider.Name.MiddleName);
                // InputOutput sends the revision the entity last read or wrote and receives the
                // replacement, so the stored revision must come from the latest add, update or
                // list.
                var newRevision = new SqlParameter("@Revision", SqlDbType.Timestamp) { Direction = ParameterDirection.InputOutput, Value = eventProvider.Revision };
                command.Parameters.Add(newRevision);

                command.ExecuteNonQuery();
                // The returned rowversion overwrites the entity's revision, so the next update
                // sends the current value rather than the one just replaced.
                eventProvider.Revision = (byte[])newRevision.Value;
            }
        }

        /// <summary>
        /// Updates the settings.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="settings"></param>
        public static void UpdateSettings(SqlConnection connection, IPermanentId sessionId, ISettingsEntity settings) {
            // Unlike the other writes here, settings are updated on the connection with no
            // transaction, so this call commits on its own.
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.UpdateSettings", SessionIdParameter(sessionId))) {
                command.Parameters.Add(new SqlParameter("@PopulationServed", settings.PopulationServed));
                command.Parameters.Add(new SqlParameter("@SiteID", settings.SiteId));
                command.Parameters.Add(new SqlParameter("@Organization", settings.Organization));
                // Same revision round trip as UpdateEventProvider: the current rowversion goes in
                // and the new one comes back and is stored on the settings entity.
                var newRevision = new SqlParameter("@Revision", SqlDbType.Timestamp) { Direction = ParameterDirection.InputOutput, Value = settings.Revision };
                command.Parameters.Add(newRevision);

                command.ExecuteNonQuery();
                settings.Revision = (byte[])newRevision.Value;
            }
        }

        /// <summary>
        /// Lists all event providers.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="sessionId"></param>
        /// <param name="entityTreeManager"></param>
        /// <returns></returns>
        public static IEventProviderList ListEventProviders(SqlConnection connection, IPermanentId sessionId, IEntityTreeManager entityTreeManager) {
            // Only the session id is passed, so the procedure's full provider list is returned.
            // Each entry is built against the given entity tree manager, and the reader is
            // consumed inside the EventProviderList constructor.
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.ListEventProviders", SessionIdParameter(sessionId))) {
                using (var reader = command.ExecuteReader()) {
                    return new EventProviderList(entityTreeManager, reader);
                }
            }
        }
        #endregion

    }

}
