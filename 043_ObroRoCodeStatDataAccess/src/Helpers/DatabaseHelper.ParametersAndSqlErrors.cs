namespace ObroRo.CodeStatDataAccess.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Linq;
    using ObroRo.CodeStatDataModel.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities;
    using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
    using ObroRo.CodeStatDataModel.Utils.Exceptions;
    using ObroRo.CodeStatDataAccess.Exceptions;
    using ObroRo.Interop.LifenetInterfaceDefs;
    using ObroRo.ReportsDataModel.Entities;
    using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
    using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
    using ObroRo.ReportsDataModel.Enumerations;
    using ObroRo.ReportsDataModel.ReportData;
    using ObroRo.ReportsDataModel.ReportData.Abstract;

    /// <summary>
    /// This internal class contains methods responsible for constructing and executing stored procedures.
    /// </summary>
    internal static partial class DatabaseHelper
    {
        #region ReportsData

        /// <summary>
        /// Gets the survival report data.
        /// </summary>
        /// <param name="connection">The SQL connection.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="selectedCases">The selected cases.</param>
        /// <param name="caseFilter">The case filter.</param>
        /// <param name="organizationName">Name of the organization.</param>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="totalDatabaseCaseCount">Total number of cases in the case database.</param>
        /// <param name="needsAssistanceCaseCount">The needs assistance case count.</param>
        /// <param name="survivedTo">The survived to.</param>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        /// <param name="storageType">Type of the storage.</param>
        /// <returns>
        /// The <see cref="ICardiacSurvivalVsResponseTimeReportData"/> instance.
        /// </returns>
        internal static ICardiacSurvivalVsResponseTimeReportData GetCardiacSurvivalVsResponseTimeReportData(SqlConnection connection, IPermanentId sessionId, IList<ICaseSummaryEntity> selectedCases, ICaseFilter caseFilter, String organizationName, String databaseName, Int32 totalDatabaseCaseCount, Int32 needsAssistanceCaseCount, SurvivedTo survivedTo, ResponseTimePoint startPoint, ResponseTimePoint endPoint, CaseStorageType storageType)
        {
            // The timeout is in seconds and is looked up from configuration on every call.
            Int32 timeout = CSS.ToolBox.ServiceLocator.ApplicationWideServices.Lookup<CSS.ToolBox.ServiceLocator.Abstract.IConfigurationService>().Configuration.FeatureSpecificSettings.MasterDatabase.SummaryReportDataExecutionTimeoutInSec;
            // The report's selected-case count is selectedCases.Count, independent of how many
            // rows the procedure returns. A null list fails here before any query runs.
            CardiacSurvivalVsResponseTimeReportData reportData = new CardiacSurvivalVsResponseTimeReportData(caseFilter, organizationName, databaseName, totalDatabaseCaseCount, selectedCases.Count, needsAssistanceCaseCount, survivedTo, startPoint, endPoint, storageType);
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetCardiacSurvivalVsResponseTimeReportData", timeout, SessionIdParameter(sessionId)))
{
                // The projection is deferred, so the ids are read only when the table parameter is
                // built on the next line. Duplicate ids are passed through as they are.
                IEnumerable<Int32> caseIds = selectedCases.Select(c => c.CasePersistentId);
                command.Parameters.Add(PrepareTableValueParameter("CaseList", caseIds));
                // These names must match the procedure's parameter names exactly, spelling
                // included. The enum values go out as their underlying integers.
                command.Parameters.Add(new SqlParameter("@ResponceStartPoint", startPoint));
                command.Parameters.Add(new SqlParameter("@ResponceEndPoint", endPoint));
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Every returned row is added in reader order. With no rows, the report
                        // keeps its counts but has no records.
                        reportData.AddDataRecord(reader);
                    }
                }
            }
            return reportData;
        }

        /// <summary>
        /// Gets the case list report data.
        /// </summary>
        /// <param name="connection">The SQL connection.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="selectedCases">The selected cases.</param>
        /// <param name="caseFilter">The case filter.</param>
        /// <param name="organizationName">Name of the organization.</param>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="totalDatabaseCaseCount">Total number of cases in the case database.</param>
        /// <returns>
        /// The <see cref="ICaseListReportData"/> instance.
        /// </returns>
        internal static ICaseListReportData GetCaseListReportData(SqlConnection connection, IPermanentId sessionId, IList<ICaseSummaryEntity> selectedCases, ICaseFilter caseFilter, String organizationName, String databaseName, Int32 totalDatabaseCaseCount)
        {
            // The timeout is in seconds and is looked up from configuration on every call.
            Int32 timeout = CSS.ToolBox.ServiceLocator.ApplicationWideServices.Lookup<CSS.ToolBox.ServiceLocator.Abstract.IConfigurationService>().Configuration.FeatureSpecificSettings.MasterDatabase.SummaryReportDataExecutionTimeoutInSec;
            CaseListReportData reportData = new CaseListReportData(caseFilter, organizationName, databaseName, totalDatabaseCaseCount, selectedCases.Count);
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetCaseListReportData", timeout, SessionIdParameter(sessionId)))
{
                IEnumerable<Int32> caseIds = selectedCases.Select(c => c.CasePersistentId);
                // An empty selection sends an empty table rather than no parameter.
                command.Parameters.Add(PrepareTableValueParameter("CaseList", caseIds));
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // One entity is built per row in reader order. With no rows, the report
                        // keeps its counts but has no entries.
                        reportData.Add(new CaseListReportEntity(reader));
                    }
                }
            }
            return reportData;
        }

        #endregion

        #region Configuration

        /// <summary>
        /// Retrieves the settings.
        /// </summary>
        /// <param name="connection">The SQL connection.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="entityTreeManager">The entity tree manager.</param>
        /// <returns>
        /// The settings.
        /// </returns>
        public static ISettingsEntity GetSettings(SqlConnection connection, IPermanentId sessionId, IEntityTreeManager entityTreeManager)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetSettings", SessionIdParameter(sessionId)))
{
                // SingleRow reads at most the first row, and any further rows are ignored.
                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        return new SettingsEntity(entityTreeManager, reader);
                    }
                }
                // This line is reached only when the procedure returns no row. The reader is
                // already closed here, and the command is disposed as the exception leaves the
                // using block.
                throw new DataModelException(Resources.NonLocalizableStrings.SettingsDoesNotExist);
            }
        }

        /// <summary>
        /// Clears the custom field values.
        /// </summary>
        /// <param name="connection">The SQL connection.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="customField">The custom field ID.</param>
        public static void ClearCustomFieldValues(SqlConnection connection, IPermanentId sessionId, DataEntryField customField)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.ClearCustomFieldValues", SessionIdParameter(sessionId)))
{
                // The field is sent as its underlying integer value.
                command.Parameters.Add(new SqlParameter("@DataEntryField", customField));
                // The affected-row count is ignored, so a field with no stored values clears
                // without error.
                command.ExecuteNonQuery();
            }
        }

        #endregion

        /// <summary>
        /// Uploads the binary data.
        /// </summary>
        /// <param name="transaction">The transaction for the new record.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="parentEntityId">The parent entity identifier.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="uploadDelegate">The upload delegate.</param>
        /// <returns>
        /// The reference to the binary data.
        /// </returns>
        private static BinaryDataInfo UploadBinaryData(SqlTransaction transaction, IPermanentId sessionId, int parentEntityId, string filePath, ChunkUploadDelegate uploadDelegate)
        {
            List<DataChunkInfo> list = new List<DataChunkInfo>();
            // The buffer holds 4,180,800 bytes and is reused for every chunk. Each upload call
            // sees only the bytes read in that round and must finish with them before the next
            // read overwrites them.
            byte[] buffer = new byte[4255200 - 74400];
            // FileShare.Read lets other readers open the file during the upload but refuses
            // handles that want to write.
            using (FileStream fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Chunk numbers start at 1 and rise by one per uploaded chunk. The list keeps them
                // in that order.
                int chunkNum = 1;
                int length;
                // The loop continues only while a read fills the whole buffer. A 9,000,000-byte
                // file gives chunks of 4,180,800, 4,180,800 and 638,400 bytes, numbered 1 to 3. A
                // file of exactly 4,180,800 bytes ends on a zero-length second read and stays one
                // chunk.
                do
                {
                    length = fileStream.Read(buffer, 0, buffer.Length);
                    // An empty file still gets one call, chunk 1 with length 0, so the result
                    // always holds at least one chunk. After the first chunk, a zero-length read
                    // uploads nothing.
                    if ((length > 0) || ((length == 0) && (chunkNum == 1)))
                    {
                        // Every chunk is sent with the caller's transaction. This method neither
                        // commits nor rolls it back. A parameter of size 0 would send the whole
                        // buffer, so the empty chunk goes as an empty array.
                        Guid transferId = uploadDelegate(transaction, sessionId, parentEntityId, chunkNum, length > 0 ? buffer : new byte[0], length);
                        list.Add(new DataChunkInfo(chunkNum, transferId));
                        chunkNum++;
                    }
                }
                while (length == buffer.Length);
            }
            return new BinaryDataInfo(list);
        }

        /// <summary>
        /// Contract for a chunk uploader. It receives the shared buffer with only the first length
        /// bytes valid, or an empty array when length is 0 (chunk 1 of an empty file). It returns
        /// the transfer id recorded for that chunk.
        /// </summary>
        private delegate Guid ChunkUploadDelegate(SqlTransaction transaction, IPermanentId sessionId, int parentEntityId, int chunkNum, byte[] buffer, int length);

        #region Parameter builders

        /// <summary>
        /// Creates the session identifier parameter.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>
        /// The session ID parameter instance.
        /// </returns>
        private static SqlParameter SessionIdParameter(IPermanentId sessionId)
        {
            // This runs as an argument to CreateStoredProcedureCommand, so a missing session fails
            // before any command is built.
            if (sessionId == null)
            {
                throw new ArgumentNullException("sessionId");
            }
            return new SqlParameter("@SessionID", sessionId.Bytes.ToArray());
        }

        /// <summary>
        /// Creates an optional parameter.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        private static void AddOptionalStringParameter(this SqlParameterCollection parameters, string name, string value)
        {
            // Null and empty strings both leave the parameter out entirely rather than sending
            // DBNull or an empty string.
            if (!String.IsNullOrEmpty(value))
            {
                parameters.Add(new SqlParameter(name, value));
            }
        }

        /// <summary>
        /// Creates the optional date time2 parameter.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        private static void AddOptionalDateTime2Parameter(this SqlParameterCollection parameters, string name, DateTime? value)
        {
            // Without a value no parameter is added at all.
            if (value.HasValue)
            {
                // The type is set explicitly because a DateTime value alone would be inferred as
                // SQL datetime, which has a narrower range and precision.
                parameters.Add(new SqlParameter(name, SqlDbType.DateTime2) { Value = value });
            }
        }

        /// <summary>
        /// Adds the optional time span total days parameter.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        private static void AddOptionalTimeSpanTotalDaysParameter(this SqlParameterCollection parameters, string name, TimeSpan? value)
        {
            // Without a value no parameter is added at all.
            if (value.HasValue)
            {
                // The value is sent as fractional days: 36 hours becomes 1.5 and 90 minutes
                // becomes 0.0625.
                parameters.Add(new SqlParameter(name, SqlDbType.Float) { Value = value.Value.TotalDays });
            }
        }

        /// <summary>
        /// Prepares the table value parameter.
        /// </summary>
        /// <typeparam name="T">The type of item elements.</typeparam>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="list">The list of items.</param>
        /// <returns>
        /// The table value parameter instance.
        /// </returns>
        private static SqlParameter PrepareTableValueParameter<T>(string name, IEnumerable<T> list)
        {
            // This builds a one-column table with a column named "value" of type T. Rows follow
            // enumeration order, duplicates are kept, and an empty list sends an empty table. The
            // list is enumerated exactly once here.
            DataTable parameterTable = new DataTable(name);
            parameterTable.Columns.Add("value", typeof(T));
            foreach (T i in list)
            {
                parameterTable.Rows.Add(i);
            }
            // A DataTable value makes SqlClient send a table-valued parameter. The name is used as
            // given, without an @ prefix.
            return new SqlParameter(name, parameterTable);
        }

        #endregion

        #region SQL exception processing

        /// <summary>
        /// Processes the SQL exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>
        /// The data model exception associated with the SQL exception.
        /// </returns>
        public static DataModelException ProcessSqlException(SqlException exception)
        {
            // Error numbers are checked first. The split at 2812 only divides the lookup into two
            // ranges and changes no result. Any number not listed falls through to matching the
            // message text.
            int errorNumber = exception.Number;
            if (errorNumber <= 2812)
            {
                switch (errorNumber)
                {
                    // -2 is the number SqlClient reports when a command times out, so it maps to
                    // the timeout message.
                    case -2:
                        return new DatabaseConnectionException(Resources.LocalizableStrings.TimeoutExpiredError, exception);

                    case -1:
                    case 2:
                        return new DatabaseConnectionException(Resources.LocalizableStrings.UnableToConnectToTheServerError, exception);

                    case 2812:
                        return new DatabaseConnectionException(Resources.LocalizableStrings.ProblemWithDatabaseError, exception);

                    case 233:
                        return new DatabaseConnectionException(Resources.LocalizableStrings.TransportLevelError, exception);

                    default:
                        break;
                }
            }
            else
            {
                switch (errorNumber)
                {
                    case 18456:
                    case 4060:
                        return new DatabaseConnectionException(Resources.LocalizableStrings.UnableToOpenTheDatabaseError, exception);

                    case 17142:
                        return new DatabaseConnectionException(Resources.LocalizableStrings.UnableToConnectToTheServerError, exception);

                    default:
                        break;
                }
            }
            // The first error's message must equal a key exactly, including case and with no extra
            // text (Mono's SqlException.Message repeats the errors after it). Only then does an error
            // raised by a stored procedure map to a typed exception. Every mapped case sets HideInner.
            switch (exception.Errors[0].Message)
            {
                case "AddressDoesNotExist":
                    return new EntityDoesNotExistException(Resources.NonLocalizableStrings.AddressDoesNotExist, exception) { HideInner = true };

                case "AttachmentDoesNotExist":
                    return new EntityDoesNotExistException(Resources.NonLocalizableStrings.AttachmentDoesNotExist, exception) { HideInner = true };

                case "AuthenticationError":
                    return new AuthenticationErrorException(Resources.LocalizableStrings.AuthenticationError, exception) { HideInner = true };

                case "AuthorizationError":
                    return new AuthorizationErrorException(Resources.LocalizableStrings.AuthorizationError, exception) { HideInner = true };

                case "SessionExpired":
                    return new AuthorizationErrorException(Resources.NonLocalizableStrings.SessionExpired, exception) { HideInner = true };

                case "CannotBindAllReports":
                    return new BusinessLogicException(Resources.NonLocalizableStrings.CannotBindAllReports, exception) { HideInner = true };

                case "CannotBindAllReportsToReport":
                    return new BusinessLogicException(Resources.NonLocalizableStrings.CannotBindAllReportsToReport, exception) { HideInner = true };

                case "CaseCommentDoesNotExist":
                    return new EntityDoesNotExistException(Resources.NonLocalizableStrings.CaseCommentDoesNotExist, exception) { HideInner = true };

                case "CaseDoesNotExist":
                    return new EntityDoesNotExistException(Resources.NonLocalizableStrings.CaseDoesNotExist, exception) { HideInner = true };

                case "CaseEventDoesNotExist":
                    return new EntityDoesNotExistException(Resources.NonLocalizableStrings.CaseEventDoesNotExist, exception) { HideInner = true };

                case "CaseEventIsNotLinkedToDPR":
                    return new BusinessLogicException(Resources.NonLocalizableStrings.CaseEventIsNotLinkedToDPR, exception) { HideInner = true };

                case "CPRDataDoesNotExist":
                    return new EntityDoesNotExistException(Resources.NonLocalizableStrings.CPRDataDoesNotExist, exception) { HideInner = true };

                case "CaseIsLocked":
                    return new EntityIsLockedException(Resources.LocalizableStrings.CaseIsLocked, exception) { HideInner = true };

                case "FieldDefinitionDoesNotExist":
                    return new EntityDoesNotExistException(Resources.LocalizableStrings.FieldDefinitionDoesNotExist, exception) { HideInner = true };

                case "DevicePatientRecordIsReferencedByCaseEvent":
                    return new BusinessLogicException(Resources.NonLocalizableStrings.DPRIsReferencedByCaseEvent, exception) { HideInner = true };

                case "DevicePatientRecordIsReferencedByReport":
                    return new BusinessLogicException(Resources.NonLocalizableStrings.DPRIsReferencedByReport, exception) { HideInner = true };

                case "EventValueDoesNotExist":
                    return new EntityDoesNotExistException(Resources.NonLocalizableStrings.EventValueDoesNotExist, exception) { HideInner = true };

                case "EventProviderAlreadyExists":
                    return new EntityAlreadyExistsException(Resources.LocalizableStrings.EventProviderAlreadyExists, exception) { HideInner = true };

                case "EventProviderDoesNotExist":
                    return new EntityDoesNotExistException(Resources.LocalizableStrings.EventProviderDoesNotExist, exception) { HideInner = true };

                case "EventProviderIsReferenced":
                    return new BusinessLogicException(Resources.LocalizableStrings.EventProviderIsReferenced, exception) { HideInner = true };

                case "IncidentEventDoesNotExist":
                    return new EntityDoesNotExistException(Resources.NonLocalizableStrings.IncidentEventDoesNotExist, exception) { HideInner = true };

                case "IncidentResponderDoesNotExist":
                    return new EntityDoesNotExistException(Resources.NonLocalizableStrings.IncidentResponderDoesNotExist, exception) { HideInner = true };

                case "InvalidPrimaryEventDPR":
                    return new BusinessLogicException(Resources.NonLocalizableStrings.InvalidPrimaryEventDPR, exception) { HideInner = true };

                case "PredefinedSelectionItemCannotBeDeleted":
                    return new BusinessLogicException(Resources.LocalizableStrings.PredefinedSelectionItemCannotBeDeleted, exception) { HideInner = true };

                case "RecordHasBeenModifiedSinceLastRead":
                    return new ConcurrencyErrorException(Resources.NonLocalizableStrings.ConcurrencyError, exception) { HideInner = true };

                case "ReportPrimaryEventCannotBeDeleted":
                    return new BusinessLogicException(Resources.NonLocalizableStrings.ReportPrimaryEventCannotBeDeleted, exception) { HideInner = true };

                case "ReportPrimaryEventDoesNotExist":
                    return new EntityDoesNotExistException(Resources.NonLocalizableStrings.ReportPrimaryEventDoesNotExist, exception) { HideInner = true };

                case "ReportDoesNotExist":
                    return new EntityDoesNotExistException(Resources.NonLocalizableStrings.ReportDoesNotExist, exception) { HideInner = true };

                case "ResponderDoesNotExist":
                    return new EntityDoesNotExistException(Resources.NonLocalizableStrings.ResponderDoesNotExist, exception) { HideInner = true };

                case "RuntimeInfoDoesNotExist":
                    return new EntityDoesNotExistException(Resources.NonLocalizableStrings.RuntimeInfoDoesNotExist, exception) { HideInner = true };

                case "UserDoesNotExist":
                    return new EntityDoesNotExistException(Resources.NonLocalizableStrings.UserDoesNotExist, exception) { HideInner = true };

                case "SettingsDoesNotExist":
                    return new EntityDoesNotExistException(Resources.NonLocalizableStrings.SettingsDoesNotExist, exception) { HideInner = true };

                case "SelectionItemAlreadyExists":
                    return new EntityAlreadyExistsException(Resources.LocalizableStrings.SelectionItemAlreadyExists, exception) { HideInner = true };

                case "SelectionItemDoesNotExist":
                    return new EntityAlreadyExistsException(Resources.LocalizableStrings.SelectionItemDoesNotExist, exception) { HideInner = true };

                case "SelectionItemCannotBeDeleted":
                    return new BusinessLogicException(Resources.LocalizableStrings.SelectionItemCannotBeDeleted, exception) { HideInner = true };

                case "SelectionItemCategoryDoesNotExist":
                    return new BusinessLogicException(Resources.NonLocalizableStrings.SelectionItemCategoryDoesNotExist, exception) { HideInner = true };

                case "TrueCPRCompressionDoesNotExist":
                    return new BusinessLogicException(Resources.NonLocalizableStrings.TrueCPRCompressionDoesNotExist, exception) { HideInner = true };

                case "InvalidDataEntryField":
                    return new BusinessLogicException(Resources.NonLocalizableStrings.InvalidDataEntryField, exception) { HideInner = true };

                case "DatabaseInformationNotFound":
                    return new EntityDoesNotExistException(Resources.NonLocalizableStrings.DatabaseInformationNotFound, exception) { HideInner = true };

                default:
                    // Anything unrecognised becomes a generic unexpected error, and HideInner is
                    // not set here.
                    return new DataModelException(Resources.LocalizableStrings.UnexpectedError, exception);
            }
        }

        #endregion
    }
}
