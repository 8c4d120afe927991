/*
 * Static stored-procedure wrappers that add, update, list and delete case events, their values and
 * vitals, event-to-report bindings, reports and device-episode binary data. Writes run on a
 * caller-supplied transaction, while reads run on a bare connection. Each call is scoped by a
 * session id parameter. Add methods return the new row id through an output parameter and write it
 * back with SetPersistentId. Later calls read that id as Id.Persistent, so a parent must be added
 * before its children, bindings or updates. Episode data goes up through a per-chunk uploader
 * delegate and comes back by streaming one varbinary column into a destination stream in
 * 1,048,576-byte pieces.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Globalization;
using System.Xml;

using ObroRo.CodeStatDataAccess.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.Exceptions;

#endregion

namespace ObroRo.CodeStatDataAccess.Helpers
{
    /// <summary>
    /// Database Helper class.
    /// </summary>
    internal static partial class DatabaseHelper
    {
        #region DPR data access methods
        
        /// <summary>
        /// Gets the record id of the specified entity.
        /// </summary>
        /// <param name="connection">The connection on which to execute.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dprId">The DPR id to search for.</param>
        /// <returns>The record id, if found.</returns>
        public static string GetRecordIdByDprId(SqlConnection connection, IPermanentId sessionId, string dprId)
        {
            // The command is built on the plain connection with no transaction, so the lookup sees
            // only what is visible to that connection.
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(
                connection,
                "dbo.GetRecordIdByDprId",
                SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@DPRID", dprId));

                // ExecuteScalar yields the first column of the first row, and the as-cast turns a
                // missing row, a DBNull or a non-string value into null, so null means no match
                // rather than an exception.
                return command.ExecuteScalar() as string;
            }
        }

        /// <summary>
        /// Lists the record Ids within the specified case.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="persistentCaseId">The persistent case id.</param>
        /// <returns>The list of record id's contained within the specified case.</returns>
        public static IPermanentId[] ListRecordIds(SqlConnection connection, IPermanentId sessionId, int persistentCaseId)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(
                connection,
                "dbo.ListRecordIDs",
                SessionIdParameter(sessionId)))
            {
                // The case is identified by its integer persistent id, not by an IPermanentId like
                // the session.
                command.Parameters.Add(new SqlParameter("@CaseID", persistentCaseId));
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // The ordinal is resolved once before the loop; GetOrdinal throws if the
                    // result set has no RecordID column, before any row is read.
                    int ordinal = reader.GetOrdinal("RecordID");
                    List<IPermanentId> recordIds = new List<IPermanentId>(1);
                    while (reader.Read())
                    {
                        // Each row's value is cast to string and parsed with
                        // PermanentId.FromString; a DBNull in that column would fail the cast and
                        // abort the whole listing.
                        recordIds.Add(PermanentId.FromString((string)reader[ordinal]));
                    }
                    // A case with no records yields an empty array, never null.
                    return recordIds.ToArray();
                }
            }
        }
        #endregion

        #region Case Event data access methods
        /// <summary>
        /// Adds the case event.
        /// </summary>
        /// <param name="transaction">The database transaction to user for the operation.</param>
        /// <param name="caseEvent">The case event.</param>
        public static void AddCaseEvent(
            SqlTransaction transaction,
            IPermanentId sessionId,
            ICaseEventEntity caseEvent)
        {
            // Binding the command to the caller's transaction means the insert commits or rolls
            // back together with the rest of that unit of work.
            using (SqlCommand command =
                SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddCaseEvent", SessionIdParameter(sessionId)))
            {
                // The procedure returns the newly created case event id through this output
                // parameter, which is read back after execution.
                SqlParameter idParameter = new SqlParameter("@CaseEventID", SqlDbType.Int);
                idParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(idParameter);

                // The parent case must already hold a persistent id, so the case has to be added
                // before any of its events.
                command.Parameters.Add(new SqlParameter("@CaseID", caseEvent.ParentCase.Id.Persistent));
                // The event type enum is sent as its underlying integer value.
                command.Parameters.Add(new SqlParameter("@EventTypeID", (int)caseEvent.Type));

                // Note may be absent on an event, so it goes through the optional-string helper
                // instead of a direct parameter.
                AddOptionalStringParameter(command.Parameters, "@Note", caseEvent.Note);

                // The device patient record reference is resolved to a database id through the
                // entity tree manager rather than read from the event itself.
                int devicePatientRecordId = caseEvent.EntityTreeManager.GetPersistentId(caseEvent.DevicePatientRecordId, true);
                // When the resolved id equals the empty sentinel, @DevicePatientRecordID is left
                // off the call entirely instead of being sent with the sentinel value.
                if (devicePatientRecordId != Constants.EmptyPersistentEntityId)
                {
                    command.Parameters.Add(new SqlParameter("@DevicePatientRecordID", devicePatientRecordId));
                }

                AddOptionalDateTime2Parameter(command.Parameters, "@DeviceTime", caseEvent.DeviceTime);

                // DeviceEventId is compared with the same sentinel directly, without the
                // tree-manager lookup used for the record id, and is omitted the same way when
                // empty.
                if (caseEvent.DeviceEventId != Constants.EmptyPersistentEntityId)
                {
                    command.Parameters.Add(new SqlParameter("@DeviceEventID", caseEvent.DeviceEventId));
                }

                // IncludeWaveform is always sent, whatever its value.
                command.Parameters.Add(new SqlParameter("@IncludeWaveform", caseEvent.IncludeWaveform));

                AddOptionalStringParameter(command.Parameters, "@ProviderID", caseEvent.ProviderId);

                command.ExecuteNonQuery();

                // The output value is only available after execution; the int cast throws if the
                // procedure left it as DBNull, and setting it here lets bindings, values and
                // vitals reference this event afterwards.
                caseEvent.SetPersistentId((int)idParameter.Value);
            }
        }

        /// <summary>
        /// Lists the case events.
        /// </summary>
        /// <param name="connection">The connection on which to execute.</param>
        /// <param name="case"></param>
        /// <returns>
        /// The list of all case events.
        /// </returns>
        public static ICaseEventList ListCaseEvents(
            SqlConnection connection,
            IPermanentId sessionId,
            ICaseEntity @case)
        {
            // Listing runs on the bare connection, outside any write transaction.
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(
                connection,
                "dbo.ListCaseEvents",
                SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", @case.Id.Persistent));

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // The reader is disposed as soon as this returns, so the CaseEventList
                    // constructor has to take everything it needs from the reader before it
                    // returns.
                    return new CaseEventList(@case, reader);
                }
            }
        }

        /// <summary>
        /// Updates the specified case event.
        /// </summary>
        /// <param name="transaction">The database transaction to user for the operation.</param>
        /// <param name="caseEvent">The case event.</param>
        public static void UpdateCaseEvent(
            SqlTransaction transaction,
            IPermanentId sessionId,
            ICaseEventEntity caseEvent)
        {
            // Update sends neither the case id nor the event type, so this call cannot move an
            // event to another case or change its type.
            using (SqlCommand command =
                SqlCommandBuilder.CreateStoredProcedureCommand(
                    transaction,
                    "dbo.UpdateCaseEvent",
                    SessionIdParameter(sessionId)))
            {
                // The event must already have been added, since it is addressed by the persistent
                // id that AddCaseEvent wrote back.
                command.Parameters.Add(new SqlParameter("@CaseEventID", caseEvent.Id.Persistent));

                AddOptionalStringParameter(command.Parameters, "@Note", caseEvent.Note);

                // The record reference is resolved and omitted on the empty sentinel exactly as in
                // AddCaseEvent, so the two calls send the same optional fields.
                int devicePatientRecordId = caseEvent.EntityTreeManager.GetPersistentId(caseEvent.DevicePatientRecordId, true);
                if (devicePatientRecordId != Constants.EmptyPersistentEntityId)
                {
                    command.Parameters.Add(new SqlParameter("@DevicePatientRecordID", devicePatientRecordId));
                }

                AddOptionalDateTime2Parameter(command.Parameters, "@DeviceTime", caseEvent.DeviceTime);

                if (caseEvent.DeviceEventId != Constants.EmptyPersistentEntityId)
                {
                    command.Parameters.Add(new SqlParameter("@DeviceEventID", caseEvent.DeviceEventId));
                }

                command.Parameters.Add(new SqlParameter("@IncludeWaveform", caseEvent.IncludeWaveform));

                AddOptionalStringParameter(command.Parameters, "@ProviderID", caseEvent.ProviderId);

                // Only the number of affected rows is returned, and it is discarded, so updating a
                // missing id is not reported here.
                command.ExecuteNonQuery();
            }
        }
        #endregion

        #region Event to report binding access methods
        /// <summary>
        /// Stores the whole set of report bindings for one case event in a single call by passing
        /// the report ids as one XML value.
        /// </summary>
        public static void AddEvent2ReportBindings(
            SqlTransaction transaction,
            IPermanentId sessionId,
            ICaseEventEntity caseEvent)
        {
            // The binding list is read from the event before the command is built; the event must
            // already carry a persistent id for the @CaseEventID parameter below.
            IReportBindingList reportBindings = caseEvent.ReportBindings;

            using (SqlCommand command =
                SqlCommandBuilder.CreateStoredProcedureCommand(
                    transaction,
                    "dbo.AddEvent2ReportBindings",
                    SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseEventID", caseEvent.Id.Persistent));

                // Parameters.Add returns the added parameter, which lets its Value be assigned
                // inline with the serialized report-id XML.
                command.Parameters.Add(new SqlParameter("@ReportIDs", SqlDbType.Xml))
                    .Value = SerializationHelper.SerializeReportIds(reportBindings);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Identical to AddEvent2ReportBindings except for the procedure name; the full current
        /// binding list is serialized again and sent as one XML value.
        /// </summary>
        public static void UpdateEvent2ReportBindings(
            SqlTransaction transaction,
            IPermanentId sessionId,
            ICaseEventEntity caseEvent)
        {
            IReportBindingList reportBindings = caseEvent.ReportBindings;

            using (SqlCommand command =
                SqlCommandBuilder.CreateStoredProcedureCommand(
                    transaction,
                    "dbo.UpdateEvent2ReportBindings",
                    SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseEventID", caseEvent.Id.Persistent));

                // The complete binding list is sent each time, not a delta of added or removed
                // reports.
                command.Parameters.Add(new SqlParameter("@ReportIDs", SqlDbType.Xml))
                    .Value = SerializationHelper.SerializeReportIds(reportBindings);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Lists the report bindings for the specified case event.
        /// </summary>
        /// <param name="connection">The connection on which to execute.</param>
        /// <param name="sessionId">Session id.</param>
        /// <param name="caseEvent">Parent case event.</param>
        /// <returns>
        /// The list of all report bindings for the specified case event .
        /// </returns>
        public static IReportBindingList ListEventReportBindings(
            SqlConnection connection,
            IPermanentId sessionId,
            ICaseEventEntity caseEvent)
        {
            // Listing bindings needs only the event's persistent id plus the session parameter.
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(
                connection,
                "dbo.ListEvent2ReportBindings",
                SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseEventID", caseEvent.Id.Persistent));

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // As with the other list methods, the ReportBindingList constructor must
                    // finish reading before the reader is disposed on return.
                    return new ReportBindingList(caseEvent, reader);
                }
            }
        }
        #endregion

        #region Event deletion methods
        /// <summary>
        /// Deletes the specified CaseEvent.
        /// </summary>
        /// <param name="transaction">The database transaction to user for the operation.</param>
        /// <param name="caseId">The case id.</param>
        /// <param name="caseEventId">The id of the CaseEvent.</param>
        public static void DeleteCaseEvent(
            SqlTransaction transaction,
            IPermanentId sessionId,
            int caseId,
            int caseEventId)
        {
            // Only @CaseEventID is passed to the procedure; the caseId argument is not sent.
            using (SqlCommand command =
                SqlCommandBuilder.CreateStoredProcedureCommand(
                    transaction,
                    "dbo.DeleteCaseEvent",
                    SessionIdParameter(sessionId)))
            {
                // The event is addressed by the raw integer id the caller supplies, not by an
                // entity object.
                command.Parameters.Add(new SqlParameter("@CaseEventID", caseEventId));

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the specified EventValue.
        /// </summary>
        /// <param name="transaction">The database transaction to user for the operation.</param>
        /// <param name="eventValueId">The id of the EventValue.</param>
        public static void DeleteCaseEventValue(
            SqlTransaction transaction,
            IPermanentId sessionId,
            int eventValueId)
        {
            using (SqlCommand command =
                SqlCommandBuilder.CreateStoredProcedureCommand(
                    transaction,
                    "dbo.DeleteCaseEventValue",
                    SessionIdParameter(sessionId)))
            {
                // Event values are deleted one at a time by their persistent id.
                command.Parameters.Add(new SqlParameter("@EventValueID", eventValueId));

                command.ExecuteNonQuery();
            }
        }
        #endregion

        #region Event Value data access methods
        /// <summary>
        /// Adds the event value.
        /// </summary>
        /// <param name="transaction">The database transaction to user for the operation.</param>
        /// <param name="eventValue">The EventValue.</param>
        public static void AddEventValue(
            SqlTransaction transaction,
            IPermanentId sessionId,
            IEventValueEntity eventValue)
        {
            // The procedure name given here is a placeholder; the switch below sets the real name
            // before execution.
            using (SqlCommand command =
                SqlCommandBuilder.CreateStoredProcedureCommand(
                    transaction,
                    "dbo.AddEventValueInt",
                    SessionIdParameter(sessionId)))
            {
                // Receives the id of the new event value, read back after execution.
                SqlParameter idParameter = new SqlParameter("@EventValueID", SqlDbType.Int);
                idParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(idParameter);

                // The owning case event must already be persisted, because its persistent id is
                // sent as the foreign key.
                command.Parameters.Add(new SqlParameter("@CaseEventID", eventValue.ParentEvent.Id.Persistent));
                command.Parameters.Add(new SqlParameter("@EventValueTypeID", (int)eventValue.Type));

                // The template's data type picks both the procedure and the typed @Value; for
                // example a Boolean template calls dbo.AddEventValueBool with ValueBoolean, while
                // an Int32 template sends ValueInt32Raw to dbo.AddEventValueInt.
                switch (eventValue.Template.DataType)
                {
                    case EventValueDataType.Int32:
                        command.CommandText = "dbo.AddEventValueInt";
                        command.Parameters.Add(new SqlParameter("@Value", eventValue.ValueInt32Raw));
                        break;
                    case EventValueDataType.Boolean:
                        command.CommandText = "dbo.AddEventValueBool";
                        command.Parameters.Add(new SqlParameter("@Value", eventValue.ValueBoolean));
                        break;
                    case EventValueDataType.String:
                        command.CommandText = "dbo.AddEventValueString";
                        command.Parameters.Add(new SqlParameter("@Value", eventValue.ValueString));
                        break;
                    default:
                        // Any other data type throws before ExecuteNonQuery, so nothing is
                        // written; the message is formatted with the invariant culture.
                        throw new ArgumentException(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                NonLocalizableStrings.UnknownEventValueDataType,
                                eventValue.Template.DataType),
                            "eventValue");
                }

                command.ExecuteNonQuery();

                // The int cast requires the procedure to have set the output id; the id is stored
                // on the entity for later update or delete calls.
                eventValue.SetPersistentId((int)idParameter.Value);
            }
        }

        /// <summary>
        /// Updates the specified EventValue.
        /// </summary>
        /// <param name="transaction">The database transaction to user for the operation.</param>
        /// <param name="eventValue">The EventValue.</param>
        public static void UpdateEventValue(
            SqlTransaction transaction,
            IPermanentId sessionId,
            IEventValueEntity eventValue)
        {
            using (SqlCommand command =
                SqlCommandBuilder.CreateStoredProcedureCommand(
                    transaction,
                    "dbo.UpdateEventValueInt",
                    SessionIdParameter(sessionId)))
            {
                // Update sends only the id and the new value, so the value type and parent event
                // stay as stored.
                command.Parameters.Add(new SqlParameter("@EventValueID", eventValue.Id.Persistent));

                // Uses the same type-to-procedure mapping as AddEventValue, and an unknown data
                // type again throws before anything runs.
                switch (eventValue.Template.DataType)
                {
                    case EventValueDataType.Int32:
                        command.CommandText = "dbo.UpdateEventValueInt";
                        command.Parameters.Add(new SqlParameter("@Value", eventValue.ValueInt32Raw));
                        break;
                    case EventValueDataType.Boolean:
                        command.CommandText = "dbo.UpdateEventValueBool";
                        command.Parameters.Add(new SqlParameter("@Value", eventValue.ValueBoolean));
                        break;
                    case EventValueDataType.String:
                        command.CommandText = "dbo.UpdateEventValueString";
                        command.Parameters.Add(new SqlParameter("@Value", eventValue.ValueString));
                        break;
                    default:
                        throw new ArgumentException(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                NonLocalizableStrings.UnknownEventValueDataType,
                                eventValue.Template.DataType),
                            "eventValue");
                }

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Lists the event values.
        /// </summary>
        /// <param name="connection">The connection on which to execute.</param>
        /// <param name="sessionId">Session id.</param>
        /// <param name="event"></param>
        /// <returns>
        /// The list of all event values.
        /// </returns>
        public static IEventValueList ListEventValues(
            SqlConnection connection,
            IPermanentId sessionId,
            ICaseEventEntity @event)
        {
            // The event values of one case event are fetched by that event's persistent id.
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(
                connection,
                "dbo.ListEventValues",
                SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseEventID", @event.Id.Persistent));

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // EventValueList is built from the open reader and must consume it before the
                    // using block disposes it.
                    return new EventValueList(@event, reader);
                }
            }
        }
        #endregion

        #region Event Vital data access methods
        /// <summary>
        /// Adds the event Vital.
        /// </summary>
        /// <param name="transaction">The database transaction to user for the operation.</param>
        /// <param name="eventVital">The EventVital.</param>
        public static void AddEventVital(
            SqlTransaction transaction,
            IPermanentId sessionId,
            IEventVitalEntity eventVital)
        {
            // Vitals follow the same pattern as case events: output id, parent event foreign key,
            // then write the id back.
            using (SqlCommand command =
                SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddEventVital", SessionIdParameter(sessionId)))
            {
                SqlParameter idParameter = new SqlParameter("@EventVitalID", SqlDbType.Int);
                idParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(idParameter);

                command.Parameters.Add(new SqlParameter("@CaseEventID", eventVital.ParentEvent.Id.Persistent));
                command.Parameters.Add(new SqlParameter("@EventVitalTypeID", (int)eventVital.Type));

                // @RawValue is sent only when the vital reports itself valid; an invalid vital is
                // inserted without that parameter.
                if (eventVital.IsValid)
                {
                    command.Parameters.Add(new SqlParameter("@RawValue", eventVital.RawValue));
                }
                
                command.ExecuteNonQuery();

                // Writes the new id back so the vital can later be updated or deleted by
                // persistent id.
                eventVital.SetPersistentId((int)idParameter.Value);
            }
        }

        /// <summary>
        /// Lists the event vitals.
        /// </summary>
        /// <param name="connection">The connection on which to execute.</param>
        /// <param name="sessionId">Session id.</param>
        /// <param name="caseEvent">Parent case event.</param>
        /// <returns>
        /// The list of all event vitals.
        /// </returns>
        public static IEventVitalList ListEventVitals(
            SqlConnection connection,
            IPermanentId sessionId,
            ICaseEventEntity caseEvent)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(
                connection,
                "dbo.ListEventVitals",
                SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseEventID", caseEvent.Id.Persistent));

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // The EventVitalList constructor has to read all rows before the reader is
                    // disposed on return.
                    return new EventVitalList(caseEvent, reader);
                }
            }
        }

        /// <summary>
        /// Updates the specified EventVital.
        /// </summary>
        /// <param name="transaction">The database transaction to user for the operation.</param>
        /// <param name="sessionId">Session id.</param>
        /// <param name="eventVital">The EventVital.</param>
        public static void UpdateEventVital(SqlTransaction transaction, IPermanentId sessionId, IEventVitalEntity eventVital)
        {
            using (SqlCommand command =
                SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.UpdateEventVital", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@EventVitalID", eventVital.Id.Persistent));

                // As in AddEventVital, an invalid vital sends no @RawValue at all rather than some
                // placeholder value.
                if (eventVital.IsValid)
                {
                    command.Parameters.Add(new SqlParameter("@RawValue", eventVital.RawValue));
                }

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the specified EventVital.
        /// </summary>
        /// <param name="transaction">The database transaction to user for the operation.</param>
        /// <param name="eventVitalId">The id of the EventVital.</param>
        public static void DeleteEventVital(
            SqlTransaction transaction,
            IPermanentId sessionId,
            int eventVitalId)
        {
            using (SqlCommand command =
                SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.DeleteEventVital", SessionIdParameter(sessionId)))
            {
                // Vitals are deleted individually by their persistent id.
                command.Parameters.Add(new SqlParameter("@EventVitalID", eventVitalId));

                command.ExecuteNonQuery();
            }
        }
        #endregion

        #region Report data access methods
        /// <summary>
        /// Adds the report.
        /// </summary>
        /// <param name="transaction">The database transaction to user for the operation.</param>
        /// <param name="sessionId">Session id.</param>
        /// <param name="report">The report.</param>
        /// <param name="waveformInterpretations">Waveform interpretations as XML.</param>
        public static void AddReport(
            SqlTransaction transaction,
            IPermanentId sessionId,
            IReportEntity report,
            string waveformInterpretations)
        {
            // Reports hang off a device patient record rather than a case, and get their new id
            // through the @ReportID output parameter.
            using (SqlCommand command =
                SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddReport", SessionIdParameter(sessionId)))
            {
                SqlParameter idParameter = new SqlParameter("@ReportID", SqlDbType.Int);
                idParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(idParameter);

                command.Parameters.Add(new SqlParameter("@ReportTypeID", (int)report.Type));
                // The parent device patient record must already be persisted, since its persistent
                // id is sent directly.
                command.Parameters.Add(new SqlParameter("@DevicePatientRecordID", report.ParentDevicePatientRecord.Id.Persistent));
                // Report type and status enums are both sent as their integer values.
                command.Parameters.Add(new SqlParameter("@ReportStatusID", (int)report.Status));

                // The primary event reference is resolved through the entity tree manager and left
                // off when it resolves to the empty sentinel.
                int primaryEventId = report.EntityTreeManager.GetPersistentId(report.PrimaryEventId, true);
                if (primaryEventId != Constants.EmptyPersistentEntityId)
                {
                    command.Parameters.Add(new SqlParameter("@PrimaryEventID", primaryEventId));
                }

                command.Parameters.Add(new SqlParameter("@HasAudio", report.HasAudio));

                // The origin report reference is resolved and omitted the same way as the primary
                // event.
                int originReportId = report.EntityTreeManager.GetPersistentId(report.OriginReportId, true);
                if (originReportId != Constants.EmptyPersistentEntityId)
                {
                    command.Parameters.Add(new SqlParameter("@OriginReportID", originReportId));
                }

                // The waveform interpretations arrive already serialized to an XML string and are
                // passed through the optional-string helper unchanged.
                AddOptionalStringParameter(command.Parameters, "@WaveformInterpretations", waveformInterpretations);
                
                command.ExecuteNonQuery();

                // The new report id is stored on the entity; AddDeviceEpisode and
                // DeleteDeviceEpisode key episode data by that id.
                report.SetPersistentId((int)idParameter.Value);
            }
        }
        #endregion

        #region Device Episode data access methods
        /// <summary>
        /// Adds the device episode.
        /// </summary>
        /// <param name="transaction">The database transaction to user for the operation.</param>
        /// <param name="sessionId">Session id.</param>
        /// <param name="reportId">The report id.</param>
        /// <param name="filePath">The source file path. Episode data will be read from this file.</param>
        /// <returns>BinaryDataInfo structure describing the uploaded data.</returns>
        public static BinaryDataInfo AddDeviceEpisode(
            SqlTransaction transaction,
            IPermanentId sessionId,
            int reportId,
            string filePath)
        {
            // The generic UploadBinaryData receives UploadDeviceEpisodeChunk as its per-chunk
            // uploader, which binds the transfer to the episode-chunk procedure.
            return
                UploadBinaryData(transaction, sessionId, reportId, filePath, UploadDeviceEpisodeChunk);
        }
        
        /// <summary>
        /// Provides equivalent functionality to AddDeviceEpisode stored proc.
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="reportId">The report id.</param>
        /// <param name="chunkNum"></param>
        /// <param name="data"></param>
        /// <param name="length"></param>
        private static Guid UploadDeviceEpisodeChunk(SqlTransaction transaction, IPermanentId sessionId, int reportId, int chunkNum, byte[] data, int length)
        {
            // Each call stores one numbered chunk for a report within the caller's transaction and
            // returns the chunk's new GUID.
            using (SqlCommand command =
                SqlCommandBuilder.CreateStoredProcedureCommand(
                    transaction,
                    "dbo.AddDeviceEpisodeChunk",
                    SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@ReportID", reportId));
                command.Parameters.Add(new SqlParameter("@ChunkNum", chunkNum));
                // Giving the varbinary parameter a Size of length sends only the first length
                // bytes of data, so a reused 1,048,576-byte buffer holding 300 valid bytes uploads
                // just those 300.
                command.Parameters.Add(new SqlParameter("@Data", SqlDbType.VarBinary, length)).Value = data;

                // The procedure returns the chunk's GUID through this output parameter.
                SqlParameter chunkIdParameter = new SqlParameter("@ChunkID", SqlDbType.UniqueIdentifier);
                chunkIdParameter.Direction = ParameterDirection.Output;

                command.Parameters.Add(chunkIdParameter);
                command.ExecuteNonQuery();

                // The unboxing cast requires the procedure to set a GUID; a DBNull output would
                // throw here.
                return (Guid)chunkIdParameter.Value;
            }
        }

        /// <summary>
        /// Deletes the device episode.
        /// </summary>
        /// <param name="transaction">The database transaction to user for the operation.</param>
        /// <param name="sessionId">Session id.</param>
        /// <param name="reportId">The report id.</param>
        public static void DeleteDeviceEpisode(
            SqlTransaction transaction,
            IPermanentId sessionId,
            int reportId)
        {
            using (SqlCommand command =
                SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.DeleteDeviceEpisode", SessionIdParameter(sessionId)))
            {
                // Episode data is removed by report id only, so every chunk stored for that report
                // is addressed by the one call.
                command.Parameters.Add(new SqlParameter("@ReportID", reportId));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Download and save episode chunk to the destination stream.
        /// </summary>
        /// <param name="connection">Database connection.</param>
        /// <param name="sessionId">Session id.</param>
        /// <param name="reportId">The report id.</param>
        /// <param name="chunk">The chunk to get.</param>
        /// <param name="stream">Destination stream.</param>
        private static void DownloadDeviceEpisodeChunk(SqlConnection connection, IPermanentId sessionId, int reportId, DataChunkInfo chunk, System.IO.Stream stream)
        {
            // Fetches the single stored chunk identified by report id and chunk number and copies
            // its bytes into the stream.
            using (SqlCommand command =
                SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetDeviceEpisodeChunk", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@ReportID", reportId));
                command.Parameters.Add(new SqlParameter("@ChunkNum", chunk.ChunkNum));

                // SequentialAccess streams column values instead of buffering the whole row, which
                // requires reading columns in order with increasing offsets, as ReadBinaryData
                // does on column 0.
                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SingleRow | CommandBehavior.SequentialAccess))
                {
                    // The copy is delegated so the reader is positioned and consumed while the
                    // command and reader are still open.
                    ReadBinaryData(reader, stream);
                }
            }
        }

        /// <summary>
        /// Reads binary data from the reader to the destination stream.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="destination"></param>
        private static void ReadBinaryData(SqlDataReader reader, System.IO.Stream destination)
        {
            // A missing row means the requested chunk does not exist, which is reported as a
            // data-model exception rather than writing nothing.
            if (!reader.Read())
            {
                throw new DataModelException(NonLocalizableStrings.DataChunkReadError);
            }

            // Data is copied through this fixed buffer of 1,048,576 bytes, so memory use does not
            // grow with the chunk size.
            byte[] tempBuffer = new byte[1048576];
            long offset = 0;
            // GetBytes reads column 0 from the given offset and returns how many bytes it actually
            // copied into the buffer.
            long bytesRead = reader.GetBytes(0, offset, tempBuffer, 0, tempBuffer.Length);
            // A full buffer means more data may follow, so the loop writes it and advances the
            // offset; for a 2,621,440-byte value it writes two full buffers and exits when the
            // third read returns 524,288.
            while (bytesRead == tempBuffer.Length)
            {
                destination.Write(tempBuffer, 0, tempBuffer.Length);
                offset += tempBuffer.Length;
                bytesRead = reader.GetBytes(0, offset, tempBuffer, 0, tempBuffer.Length);
            }

            // The final partial read is written last; when the length is an exact multiple of the
            // buffer size, the last read returns zero and this writes nothing.
            destination.Write(tempBuffer, 0, (int)bytesRead);
        }
        #endregion
    }
}
