/*
 * Wraps a set of SQL Server stored procedures in static methods that read and write cases,
 * addresses, case counts and case locks. Each method builds a command through
 * SqlCommandBuilder.CreateStoredProcedureCommand, usually with the session id parameter, adds
 * inputs taken from entities or filters, runs the command, and maps the result back. Results come
 * back either through output parameters (new ids, revisions, lock flags) or as reader rows handed
 * to entity constructors that read the columns themselves. Insert calls take the caller's
 * SqlTransaction, so their work commits or rolls back with it, while reads and lock calls run on a
 * plain SqlConnection. Most single-row lookups throw when no row comes back; the address lookups
 * instead return an empty address.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;

// ReSharper disable AssignNullToNotNullAttribute
namespace ObroRo.CodeStatDataAccess.Helpers
{
    /// <summary>
    /// Database access through stored procedures, implemented using ADO.NET.
    /// </summary>
    internal static partial class DatabaseHelper
    {
        #region GetRuntimeInfo

        /// <summary>
        /// Gets the runtime information for this database.
        /// </summary>
        /// <exception cref="DataModelException">if the database is empty</exception>
        public static DatabaseRuntimeInfo GetRuntimeInfo(SqlConnection connection)
        {
            // This is the only command here built without a session id parameter; only the
            // connection and procedure name are passed.
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetRuntimeInfo"))
            {
                // SingleRow is used because only the first row is read; any further rows are
                // ignored.
                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        return new DatabaseRuntimeInfo(reader);
                    }
                }
            }

            // Reached only when the procedure returns no row; the using blocks have already
            // disposed the reader and command before the exception is thrown.
            throw new DataModelException(Resources.NonLocalizableStrings.RuntimeInfoDoesNotExist);
        }

        #endregion

        #region Address CRUD

        /// <summary>
        /// Inserts the address inside the caller's transaction and writes the database-assigned id
        /// back onto the entity, so the entity has a persistent id once this returns.
        /// </summary>
        public static void AddAddress(SqlTransaction transaction, IPermanentId sessionId, IAddressEntity addressEntity)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddAddress", SessionIdParameter(sessionId)))
            {
                // The output parameter needs an explicit SqlDbType because it has no value from
                // which the type could be inferred; its Value is read only after ExecuteNonQuery.
                SqlParameter id = new SqlParameter("@AddressID", SqlDbType.Int) { Direction = ParameterDirection.Output };
                command.Parameters.Add(id);
                command.Parameters.Add(new SqlParameter("@PostalCode", addressEntity.PostalCode));
                command.Parameters.Add(new SqlParameter("@Line1", addressEntity.Line1));
                command.Parameters.Add(new SqlParameter("@Line2", addressEntity.Line2));
                command.Parameters.Add(new SqlParameter("@Country", addressEntity.Country));
                command.Parameters.Add(new SqlParameter("@CountyOrRegion", addressEntity.CountyOrRegion));
                command.Parameters.Add(new SqlParameter("@StateOrProvince", addressEntity.StateOrProvince));
                command.Parameters.Add(new SqlParameter("@City", addressEntity.City));
                command.ExecuteNonQuery();
                // The unboxing cast needs the procedure to set @AddressID to an int; a DBNull
                // output would raise InvalidCastException before SetPersistentId is called.
                addressEntity.SetPersistentId((int)id.Value);
            }
        }

        /// <summary>
        /// Identifies the row by the entity's persistent id, so the address must already have been
        /// added; nothing is read back after the update.
        /// </summary>
        public static void UpdateAddress(SqlTransaction transaction, IPermanentId sessionId, IAddressEntity addressEntity)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.UpdateAddress", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@AddressID", addressEntity.Id.Persistent));
                command.Parameters.Add(new SqlParameter("@PostalCode", addressEntity.PostalCode));
                command.Parameters.Add(new SqlParameter("@Line1", addressEntity.Line1));
                command.Parameters.Add(new SqlParameter("@Line2", addressEntity.Line2));
                command.Parameters.Add(new SqlParameter("@Country", addressEntity.Country));
                command.Parameters.Add(new SqlParameter("@CountyOrRegion", addressEntity.CountyOrRegion));
                command.Parameters.Add(new SqlParameter("@StateOrProvince", addressEntity.StateOrProvince));
                command.Parameters.Add(new SqlParameter("@City", addressEntity.City));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Looks the address up by the case's persistent id and ties the result to the case's
        /// patient, whether or not a row is found.
        /// </summary>
        public static IAddressEntity GetPatientAddress(SqlConnection connection, IPermanentId sessionId, ICaseEntity @case)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetPatientAddress", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", @case.Id.Persistent));

                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        // The reader is positioned on the first row, and the AddressEntity
                        // constructor reads its columns from there.
                        return new AddressEntity(@case.Patient, reader);
                    }
                }

                // With no stored row the caller still gets a non-null address bound to the
                // patient, unlike GetCase, which throws.
                return new AddressEntity(@case.Patient);
            }
        }

        /// <summary>
        /// Same pattern as GetPatientAddress, but the address is tied to the case's incident.
        /// </summary>
        public static IAddressEntity GetIncidentAddress(SqlConnection connection, IPermanentId sessionId, ICaseEntity @case)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetIncidentAddress", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", @case.Id.Persistent));

                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        return new AddressEntity(@case.Incident, reader);
                    }
                }

                return new AddressEntity(@case.Incident);
            }
        }

        #endregion

        #region Case Counting

        /// <summary>
        /// The three counts come from the first row's named columns and are handed back through the
        /// out parameters.
        /// </summary>
        public static void GetCaseCountByStatus(SqlConnection connection, IPermanentId sessionId, out int totalCaseCount, out int newCaseCount, out int needsAssistanceCaseCount)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetCaseCountByStatus", SessionIdParameter(sessionId)))
            {
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // Each unboxing cast requires the column to be a non-null SQL int; a
                        // bigint or NULL column would raise InvalidCastException.
                        totalCaseCount = (int)(reader["TotalCaseCount"]);
                        newCaseCount = (int)(reader["NewCaseCount"]);
                        needsAssistanceCaseCount = (int)(reader["NeedsAssistanceCaseCount"]);
                        return;
                    }
                }
            }

            // Throwing here lets the out parameters stay unassigned on this path, which the
            // compiler accepts.
            throw new DataModelException(Resources.NonLocalizableStrings.CannotGetCaseCount);
        }

        #endregion

        #region Listing cases

        /// <summary>
        /// Sends the case's DPR identifiers as XML plus its optional incident and patient ids, and
        /// returns one summary per row; with no matches the result is an empty list.
        /// </summary>
        public static IEnumerable<ICognateCaseSummary> FindCognateCases(SqlConnection connection, IPermanentId sessionId, ICaseEntity @case)
        {
            List<ICognateCaseSummary> cognateCaseSummaries = new List<ICognateCaseSummary>();

            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.FindCognateCases", SessionIdParameter(sessionId)))
            {
                // SqlDbType.Xml is set explicitly because the serialized value would otherwise be
                // inferred as a plain string type.
                command.Parameters.Add(new SqlParameter("@DPRIdentifiers", SqlDbType.Xml)
                    { Value = SerializationHelper.SerializeDprIdentifiers(@case.DevicePatientRecords) });
                AddOptionalStringParameter(command.Parameters, "@IncidentID", @case.Incident.UserEnteredIncidentId);
                AddOptionalStringParameter(command.Parameters, "@PatientID", @case.Patient.UserEnteredPatientId);
                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        cognateCaseSummaries.Add(new CognateCaseSummary(reader));
                    }
                }
            }

            // The list is built fully while the reader is open, so callers can enumerate it after
            // the command and reader are disposed.
            return cognateCaseSummaries;
        }

        /// <summary>
        /// Builds filter parameters from an optional ICaseFilter, runs the listing with a timeout
        /// read from configuration on every call, and wraps each row in a CaseSummaryEntity bound
        /// to repositorySession.
        /// </summary>
        public static ICaseSummaryList ListCases(SqlConnection connection, IPermanentId sessionId, IRepositorySession repositorySession, ICaseFilter filter)
        {
            CaseSummaryList caseSummaries = new CaseSummaryList();
            int timeoutInSec = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.MasterDatabase.CaseListRefreshTimeoutInSec;
            using (var command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.ListCases", timeoutInSec, SessionIdParameter(sessionId)))
            {
                // A null filter adds no filter parameters at all; only the session id is sent.
                if (filter != null)
                {
                    // @PrimaryFilter is added only when the chosen type has usable criteria. For
                    // example, ByStatus with CaseStatus.Unspecified adds nothing, so the request
                    // carries no primary filter.
                    if (filter.PrimaryFilterType != PrimaryFilterType.Undefined)
                    {
                        switch (filter.PrimaryFilterType)
                        {
                            case PrimaryFilterType.ByStatus:
                            case PrimaryFilterType.WithStatusOtherThanSpecified:
                                if (filter.CaseStatus != CaseStatus.Unspecified)
                                {
                                    command.Parameters.Add(new SqlParameter("@PrimaryFilter", (int)filter.PrimaryFilterType));
                                    command.Parameters.Add(new SqlParameter("@CaseStatus", (int)filter.CaseStatus));
                                }
                                break;
                            case PrimaryFilterType.ByStartTime:
                                // Either bound is enough; a missing one is passed to the optional
                                // helper as null.
                                if (filter.StartedAfter.HasValue || filter.StartedBefore.HasValue)
                                {
                                    command.Parameters.Add(new SqlParameter("@PrimaryFilter", (int)filter.PrimaryFilterType));
                                    AddOptionalDateTime2Parameter(command.Parameters, "@StartedAfter", filter.StartedAfter);
                                    AddOptionalDateTime2Parameter(command.Parameters, "@StartedBefore", filter.StartedBefore);
                                }
                                break;
                            case PrimaryFilterType.RecentCases:
                                // A CaseCount of zero or less drops the filter. With CaseCount 10,
                                // the procedure gets the RecentCases code and @NumberOfRecentCases
                                // = 10.
                                if (filter.CaseCount > 0)
                                {
                                    command.Parameters.Add(new SqlParameter("@PrimaryFilter", (int)filter.PrimaryFilterType));
                                    command.Parameters.Add(new SqlParameter("@NumberOfRecentCases", filter.CaseCount));
                                }
                                break;
                            // This filter type has no further criteria, so only its code is sent.
                            case PrimaryFilterType.NeedsAssistance:
                                command.Parameters.Add(new SqlParameter("@PrimaryFilter", (int)filter.PrimaryFilterType));
                                break;
                            case PrimaryFilterType.ByDprDuration:
                                if (filter.DprLongerThan.HasValue || filter.DprShorterThan.HasValue)
                                {
                                    command.Parameters.Add(new SqlParameter("@PrimaryFilter", (int)filter.PrimaryFilterType));
                                    // The optional durations are handed to the helper, which adds
                                    // the day-based parameters; an unset bound is passed as null.
                                    AddOptionalTimeSpanTotalDaysParameter(command.Parameters, "@DprLongerThanInDays", (TimeSpan?)filter.DprLongerThan);
                                    AddOptionalTimeSpanTotalDaysParameter(command.Parameters, "@DprShorterThanInDays", (TimeSpan?)filter.DprShorterThan);
                                }
                                break;
                            default:
                                // Any value outside the listed cases, such as an int cast to the
                                // enum, raises ArgumentOutOfRangeException naming the filter
                                // argument.
                                throw new ArgumentOutOfRangeException(nameof(filter), string.Format(CultureInfo.InvariantCulture, Resources.NonLocalizableStrings.InvalidTypeOfPrimaryFilter, filter.PrimaryFilterType));
                        }
                    }

                    // The secondary filter is evaluated independently of the primary one, so both
                    // can be sent in one call.
                    if (filter.SecondaryFilterType != SecondaryFilterType.Undefined)
                    {
                        switch (filter.SecondaryFilterType)
                        {
                            case SecondaryFilterType.ContainsReports:
                            case SecondaryFilterType.DoesNotContainReports:
                                // The count is taken before ReportType.None entries are removed,
                                // so a list holding only None still adds @SecondaryFilter together
                                // with an empty table.
                                if (filter.ReportTypes.Count > 0)
                                {
                                    command.Parameters.Add(new SqlParameter("@SecondaryFilter", (int)filter.SecondaryFilterType));
                                    // ReportType.None entries are dropped and the remaining report
                                    // types are converted to their int codes for the table-valued
                                    // parameter.
                                    var reportTypes = filter.ReportTypes.Where(reportType => reportType != ReportType.None).Select(reportType => (int)reportType);
                                    command.Parameters.Add(PrepareTableValueParameter("ReportTypes", reportTypes));
                                }
                                break;
                            case SecondaryFilterType.ContainsEvents:
                                if (filter.EventTypes.Count > 0)
                                {
                                    command.Parameters.Add(new SqlParameter("@SecondaryFilter", (int)filter.SecondaryFilterType));
                                    // EventType.ObroRo_TotalImpact entries are always left out
                                    // of the event types sent to the procedure.
                                    var eventTypes = filter.EventTypes.Where(eventType => eventType != EventType.ObroRo_TotalImpact).Select(eventType => (int)eventType);
                                    command.Parameters.Add(PrepareTableValueParameter("EventTypes", eventTypes));
                                }
                                break;
                            case SecondaryFilterType.ContainsAudio:
                            case SecondaryFilterType.DoesNotContainAudio:
                            case SecondaryFilterType.CasesFromLNRS:
                            case SecondaryFilterType.CasesWithOnlyKnownDevices:
                            case SecondaryFilterType.CasesWithStartedStopEvents:
                            case SecondaryFilterType.CPRCases:
                            case SecondaryFilterType.CasesWithShockEvents:
                                // These filter types carry no extra data; the type code alone
                                // selects them.
                                command.Parameters.Add(new SqlParameter("@SecondaryFilter", (int)filter.SecondaryFilterType));
                                break;
                            default:
                                throw new ArgumentOutOfRangeException(nameof(filter), string.Format(CultureInfo.InvariantCulture, Resources.NonLocalizableStrings.InvalidTypeOfSecondaryFilter, filter.SecondaryFilterType));
                        }
                    }

                    // The text search is added regardless of which filter types are set.
                    AddOptionalStringParameter(command.Parameters, "@TextSearchCriteria", filter.TextSearchCriteria);
                }

                // SingleResult restricts reading to the first result set, and every row in it
                // becomes one summary.
                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        CaseSummaryEntity caseSummary = new CaseSummaryEntity(repositorySession, reader);
                        caseSummaries.Add(caseSummary);
                    }
                }
            }

            return caseSummaries;
        }

        /// <summary>
        /// Fetches one summary by raw case id and throws EntityDoesNotExistException when the
        /// procedure returns no row.
        /// </summary>
        public static ICaseSummaryEntity GetCaseSummary(SqlConnection connection, IPermanentId sessionId, IRepositorySession repositorySession, int caseId)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetCaseSummary", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", caseId));

                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        return new CaseSummaryEntity(repositorySession, reader);
                    }
                }
            }

            throw new EntityDoesNotExistException(Resources.NonLocalizableStrings.CaseDoesNotExist);
        }

        #endregion

        #region Case CRUD

        /// <summary>
        /// Inserts the case in the caller's transaction, then writes the new id and revision back
        /// onto the entity. Optional values go through helpers, so an unset value only reaches the
        /// helper as null or empty.
        /// </summary>
        public static void AddCase(SqlTransaction transaction, IPermanentId sessionId, ICaseEntity caseEntity)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.AddCase", SessionIdParameter(sessionId)))
            {
                SqlParameter idParameter = new SqlParameter("@CaseID", SqlDbType.Int) { Direction = ParameterDirection.Output };
                command.Parameters.Add(idParameter);
                command.Parameters.Add(new SqlParameter("@IsFromLNRS", caseEntity.IsFromLNRS));
                command.Parameters.Add(new SqlParameter("@IsCPR", caseEntity.IsCPR));
                command.Parameters.Add(new SqlParameter("@HasCPRReport", caseEntity.HasCPRReport));
                command.Parameters.Add(new SqlParameter("@CaseStatusID", (int)caseEntity.Status));
                // DeviceModel.None stands for no model, so @DeviceModelID is omitted in that case
                // rather than sent as the None code.
                if (caseEntity.DeviceModel != DeviceModel.None)
                {
                    command.Parameters.Add(new SqlParameter("@DeviceModelID", (int)caseEntity.DeviceModel));
                }

                AddOptionalStringParameter(command.Parameters, "@DeviceID", caseEntity.DeviceId);
                AddOptionalStringParameter(command.Parameters, "@Site", caseEntity.Site);
                AddOptionalStringParameter(command.Parameters, "@Notes", caseEntity.Notes);
                AddOptionalDateTime2Parameter(command.Parameters, "@FirstPowerOnAdjustedTime", caseEntity.FirstPowerOnAdjustedTime);
                AddOptionalDateTime2Parameter(command.Parameters, "@FirstCallReceiptTime", caseEntity.FirstCallReceiptTime);
                // The Timestamp output comes back as a byte array and is stored on the entity as
                // its revision.
                SqlParameter revisionParameter = new SqlParameter("@Revision", SqlDbType.Timestamp) { Direction = ParameterDirection.Output };
                command.Parameters.Add(revisionParameter);
                command.ExecuteNonQuery();
                // Both output values are available only after ExecuteNonQuery; the id is set
                // first, then the revision.
                caseEntity.SetPersistentId((int)idParameter.Value);
                caseEntity.Revision = (byte[])revisionParameter.Value;
            }
        }

        /// <returns>The IDs and Revisions of cases that this delete operation affected.</returns>
        public static CaseInfo DeleteCase(SqlTransaction transaction, IPermanentId sessionId, int caseId)
        {
            // The procedure's first row becomes the returned CaseInfo; no row means the case did
            // not exist, and the method throws inside the caller's transaction.
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(transaction, "dbo.DeleteCase", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", caseId));

                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        return new CaseInfo(reader);
                    }
                }
            }

            throw new EntityDoesNotExistException(Resources.NonLocalizableStrings.CaseDoesNotExist);
        }

        /// <summary>
        /// Loads one case by id and builds it with the given entity tree manager; an unknown id
        /// throws EntityDoesNotExistException.
        /// </summary>
        public static ICaseEntity GetCase(SqlConnection connection, IPermanentId sessionId, IEntityTreeManager entityTreeManager, int caseId)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetCase", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", caseId));

                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        return new CaseEntity(entityTreeManager, reader);
                    }
                }
            }

            throw new EntityDoesNotExistException(Resources.NonLocalizableStrings.CaseDoesNotExist);
        }

        #endregion

        #region Case locking

        public static bool TryLockCase(SqlConnection connection, IPermanentId sessionId, int caseId, int userId)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.TryLockCase", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", caseId));
                command.Parameters.Add(new SqlParameter("@UserID", userId));
                // Parameters.Add returns the parameter it added, so the output can be read from
                // that reference after execution.
                SqlParameter wasLocked = command.Parameters.Add(new SqlParameter("@WasLocked", SqlDbType.Bit) { Direction = ParameterDirection.Output });
                command.ExecuteNonQuery();
                // The cast to bool requires the procedure to assign the output; a DBNull value
                // would raise InvalidCastException.
                return (bool)wasLocked.Value;
            }
        }

        public static bool UnlockCase(SqlConnection connection, IPermanentId sessionId, int caseId, int userId)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.UnlockCase", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@CaseID", caseId));
                command.Parameters.Add(new SqlParameter("@UserID", userId));
                SqlParameter wasUnlocked = command.Parameters.Add(new SqlParameter("@WasUnlocked", SqlDbType.Bit) { Direction = ParameterDirection.Output });
                command.ExecuteNonQuery();
                return (bool)wasUnlocked.Value;
            }
        }

        #endregion
    }
}
