/*
 * Runs stored procedures for configuration data (event providers, selection items, custom and
 * predefined field definitions) and for summary report data. Every command is built by
 * SqlCommandBuilder.CreateStoredProcedureCommand with the caller's session id as a parameter.
 * Write methods attach the caller's transaction when one is given. Delete and update methods send
 * the entity's Revision timestamp, and add and update methods copy the revision the procedure
 * returns back onto the entity. List methods turn each reader row into an entity or hand the
 * reader to a list object. Report methods send the selected case ids as a table-valued CaseList
 * parameter, use a configured timeout and fill a report data object from the rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ReportsDataModel.Entities;
using ObroRo.ReportsDataModel.ReportData;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

using ObroRo.CodeStatDataAccess.Abstract;
using CSEntity = ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataAccess.Resources;
using LifenetInterfaceDefs = ObroRo.Interop.LifenetInterfaceDefs;

using System.Collections;
using ObroRo.CodeStatDataAccess.Reporting;


namespace ObroRo.CodeStatDataAccess.Helpers
{
    internal static partial class DatabaseHelper
    {
        /// <summary>
        /// Sends the provider's persistent id and its current Revision as an input-only timestamp.
        /// Nothing is read back, so the entity object is left exactly as it was after the call.
        /// </summary>
        public static void DeleteEventProvider(SqlConnection connection, SqlTransaction transaction,
                               IPermanentId sessionId, IEventProviderEntity eventProvider)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.DeleteEventProvider", SessionIdParameter(sessionId)))
            {
                // A null transaction leaves the command outside any transaction, so the delete
                // runs on its own on the connection; the same check appears in every write method
                // below.
                if (transaction != null) command.Transaction = transaction;
                command.Parameters.Add(new SqlParameter("@EventProviderID", eventProvider.Id.Persistent));
                SqlParameter revision = new SqlParameter("@Revision", SqlDbType.Timestamp)
                {
                    Value = eventProvider.Revision
                };
                command.Parameters.Add(revision);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts a new item, then stamps the entity with the id and revision the procedure hands
        /// back through output parameters. The entity's own Id and Revision are not sent, only its
        /// category, NonRemovableItemId and text.
        /// </summary>
        public static void AddSelectionItem(SqlConnection connection, SqlTransaction transaction,
                            IPermanentId sessionId, ISelectionItemEntity item)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.AddSelectionItem", SessionIdParameter(sessionId)))
            {
                if (transaction != null) command.Transaction = transaction;
                // Output-only. Its value is read after ExecuteNonQuery and cast to int, and the
                // cast throws if the procedure leaves it as DBNull.
                SqlParameter id = new SqlParameter("@SelectionItemID", SqlDbType.Int)
                {
                    Direction = ParameterDirection.Output
                };
                command.Parameters.Add(id);
                // The (int) cast sends the enum's underlying number rather than its name.
                command.Parameters.Add(new SqlParameter("@SelectionItemCategoryID", (int)item.Category));
                command.Parameters.Add(new SqlParameter("@NonRemovableItemID", item.NonRemovableItemId));
                // Only the value sent is trimmed; item.Text itself keeps any leading or trailing
                // whitespace, and a null Text throws here before the command runs.
                command.Parameters.Add(new SqlParameter("@Text", item.Text.Trim()));
                SqlParameter revision = new SqlParameter("@Revision", SqlDbType.Timestamp)
                {
                    Direction = ParameterDirection.Output
                };
                command.Parameters.Add(revision);

                command.ExecuteNonQuery();

                // Both output values can only be read after the command has executed. Before that,
                // the parameters still hold their unset values.
                item.SetPersistentId((int)id.Value);
                item.Revision = (byte[])revision.Value;
            }
        }

        public static void UpdateSelectionItem(SqlConnection connection, SqlTransaction transaction,
                               IPermanentId sessionId, ISelectionItemEntity item)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.UpdateSelectionItem", SessionIdParameter(sessionId)))
            {
                if (transaction != null) command.Transaction = transaction;
                command.Parameters.Add(new SqlParameter("@SelectionItemID", item.Id.Persistent));
                command.Parameters.Add(new SqlParameter("@Text", item.Text.Trim()));
                SqlParameter revision = new SqlParameter("@Revision", SqlDbType.Timestamp)
                {
                    Direction = ParameterDirection.InputOutput,
                    Value = item.Revision
                };
                command.Parameters.Add(revision);

                command.ExecuteNonQuery();

                // Must follow ExecuteNonQuery. It replaces the revision the entity sent with the
                // one the procedure returned, and any later update or delete of this item sends
                // this new value.
                item.Revision = (byte[])revision.Value;
            }
        }

        /// <summary>
        /// Returns the items of one category. The reader is disposed when the using block ends, so
        /// SelectionItemList has to take every row it needs inside its constructor.
        /// </summary>
        public static SelectionItemList ListSelectionItems(SqlConnection connection, IPermanentId sessionId, IEntityTreeManager entityTreeManager, SelectionItemCategory category)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.ListSelectionItems", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@SelectionItemCategoryID", (int)category));
                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
                {
                    return new SelectionItemList(entityTreeManager, category, reader);
                }
            }
        }

        /// <summary>
        /// Uses the same procedure and parameter as ListSelectionItems but refills an existing list
        /// in place. The category comes from the list itself, and there is no transaction
        /// parameter, so the read runs outside any transaction.
        /// </summary>
        public static void ReloadSelectionItems(SqlConnection connection, IPermanentId sessionId, SelectionItemList list)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.ListSelectionItems", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@SelectionItemCategoryID", (int)list.Category));
                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
                {
                    list.Reload(reader);
                }
            }
        }

        /// <summary>
        /// Same pattern as DeleteEventProvider: the id and current Revision go in as inputs, and
        /// the entity is not updated afterwards.
        /// </summary>
        public static void DeleteSelectionItem(SqlConnection connection, SqlTransaction transaction,
                               IPermanentId sessionId, ISelectionItemEntity item)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.DeleteSelectionItem", SessionIdParameter(sessionId)))
            {
                if (transaction != null) command.Transaction = transaction;
                command.Parameters.Add(new SqlParameter("@SelectionItemID", item.Id.Persistent));
                SqlParameter revision = new SqlParameter("@Revision", SqlDbType.Timestamp)
                {
                    Value = item.Revision
                };
                command.Parameters.Add(revision);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Builds one CustomFieldDefinitionEntity per row of the single result set and returns them
        /// in reader order. The list is fully filled before the reader closes, so the caller can
        /// enumerate it later. No rows gives an empty list, not null.
        /// </summary>
        public static IEnumerable<ICustomFieldDefinitionEntity> ListCustomFieldDefinitions(SqlConnection connection, IPermanentId sessionId, IEntityTreeManager entityTreeManager)
        {
            List<ICustomFieldDefinitionEntity> definitions = new List<ICustomFieldDefinitionEntity>();
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.ListCustomFieldDefinitions", SessionIdParameter(sessionId)))
            {
                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        ICustomFieldDefinitionEntity definition = new CustomFieldDefinitionEntity(entityTreeManager, reader);
                        definitions.Add(definition);
                    }
                }
            }

            return definitions;
        }

        /// <summary>
        /// Same shape as ListCustomFieldDefinitions, producing PredefinedFieldDefinitionEntity
        /// objects from dbo.ListPredefinedFieldDefinitions.
        /// </summary>
        public static IEnumerable<IPredefinedFieldDefinitionEntity> ListPredefinedFieldDefinitions(SqlConnection connection, IPermanentId sessionId, IEntityTreeManager entityTreeManager)
        {
            List<IPredefinedFieldDefinitionEntity> definitions = new List<IPredefinedFieldDefinitionEntity>();
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.ListPredefinedFieldDefinitions", SessionIdParameter(sessionId)))
            {
                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        IPredefinedFieldDefinitionEntity definition = new PredefinedFieldDefinitionEntity(entityTreeManager, reader);
                        definitions.Add(definition);
                    }
                }
            }

            return definitions;
        }

        public static void UpdateCustomFieldDefinition(SqlConnection connection, SqlTransaction transaction,
                                        IPermanentId sessionId, ICustomFieldDefinitionEntity definition)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.UpdateCustomFieldDefinition", SessionIdParameter(sessionId)))
            {
                if (transaction != null) command.Transaction = transaction;
                command.Parameters.Add(new SqlParameter("@FieldDefinitionID", definition.FieldId));
                command.Parameters.Add(new SqlParameter("@IsHidden", definition.IsHidden));
                AddOptionalStringParameter(command.Parameters, "@Label", definition.Label);
                // The data type is sent as the enum's numeric value.
                command.Parameters.Add(new SqlParameter("@CustomFieldDataTypeID", (int)definition.DataType));
                AddOptionalStringParameter(command.Parameters, "@DefaultValue", definition.DefaultValue);
                SqlParameter revision = new SqlParameter("@Revision", SqlDbType.Timestamp)
                {
                    Direction = ParameterDirection.InputOutput,
                    Value = definition.Revision
                };
                command.Parameters.Add(revision);

                command.ExecuteNonQuery();

                definition.Revision = (byte[])revision.Value;
            }
        }

        /// <summary>
        /// Unlike the custom field update, no data type or default value text is sent. The default
        /// is given as the persistent id of a selection item.
        /// </summary>
        public static void UpdatePredefinedFieldDefinition(SqlConnection connection, SqlTransaction transaction,
             IPermanentId sessionId, IPredefinedFieldDefinitionEntity definition)
        {
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.UpdatePredefinedFieldDefinition", SessionIdParameter(sessionId)))
            {
                if (transaction != null) command.Transaction = transaction;
                command.Parameters.Add(new SqlParameter("@FieldDefinitionID", definition.FieldId));
                command.Parameters.Add(new SqlParameter("@IsHidden", definition.IsHidden));
                AddOptionalStringParameter(command.Parameters, "@Label", definition.Label);
                ISelectionItemEntity defaultSelectionItem = definition.GetDefaultSelectionItem();
                // With no default item, @DefaultSelectionItemID is left out of the command
                // entirely rather than sent as DBNull.
                if (defaultSelectionItem != null)
                {
                    command.Parameters.Add(new SqlParameter("@DefaultSelectionItemID", defaultSelectionItem.Id.Persistent));
                }

                SqlParameter revision = new SqlParameter("@Revision", SqlDbType.Timestamp)
                {
                    Direction = ParameterDirection.InputOutput,
                    Value = definition.Revision
                };
                command.Parameters.Add(revision);

                command.ExecuteNonQuery();

                definition.Revision = (byte[])revision.Value;
            }
        }

        /// <summary>
        /// Gathers age, gender and, when Race is not hidden, race distributions for the selected
        /// cases into one PatientsSummaryReportData. Up to three procedures run on a single reused
        /// command against the same CaseList.
        /// </summary>
        public static IPatientsSummaryReportData GetPatientSummaryReportData
                                (IDatabaseRepositorySession repositorySession, SqlConnection connection, IPermanentId sessionId,
                                 IList<ICaseSummaryEntity> selectedCases, ICaseFilter caseFilter, string organizationName,
                                 int totalDatabaseCaseCount, int needsAssistanceCaseCount)
        {
            // isRaceHidden holds the IsHidden flag of the Race field definition, and it also
            // decides below whether race data is queried.
            bool isRaceHidden = repositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.Race).IsHidden;
            string database = repositorySession.DatabaseName;
            // selectedCases.Count is the number of ids sent in CaseList, while
            // totalDatabaseCaseCount and needsAssistanceCaseCount are passed through from the
            // caller unchanged.
            PatientsSummaryReportData reportData = new PatientsSummaryReportData(isRaceHidden, false, false, caseFilter,
                                                                    organizationName, database, totalDatabaseCaseCount,
                                                                    selectedCases.Count, needsAssistanceCaseCount);

            // The timeout is read from configuration through the application-wide service locator.
            // Because the command is reused, it applies to every procedure run below.
            int commandTimeout = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.MasterDatabase.SummaryReportDataExecutionTimeoutInSec;

            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetAgeStatistics", commandTimeout, SessionIdParameter(sessionId)))
            {
                // Only each case's persistent id goes into the table-valued CaseList parameter.
                // That parameter and the session id stay on the command for all three procedures.
                IEnumerable<int> caseList = selectedCases.Select(c => c.CasePersistentId);

                command.Parameters.Add(PrepareTableValueParameter("CaseList", caseList));

                // Get get age distribution
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // Each reader is disposed before the next ExecuteReader on this command.
                    // SqlConnection allows only one open reader at a time unless multiple active
                    // result sets are enabled.
                    while (reader.Read())
                    {
                        reportData.Add(new PatientsByAgeEntity(reader));
                    }
                }

                // Get gender distribution
                command.CommandText = "dbo.GetGenderStatistics";
                // Changing only CommandText keeps the session id, CaseList and timeout, so the
                // gender procedure gets exactly the same inputs as the age one.
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        reportData.Add(new PatientsByGenderEntity(reader));
                    }
                }

                // Race rows are fetched only when isRaceHidden is false, which is when the
                // Race field definition is not hidden.
                if (!isRaceHidden)
                {
                    // Get race distribution
                    command.CommandText = "dbo.GetRaceStatistics";
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            reportData.Add(new PatientsByRaceEntity(reader));
                        }
                    }
                }


                // Runs after the last reader is closed, so the report object has every age, gender
                // and, if fetched, race row when it completes its distributions.
                reportData.CompleteDistribution();
            }

            return reportData;
        }

        /// <summary>
        /// Runs a single procedure and adds each row as raw data. The two goal times and the
        /// storage type go only to the report object, not to the database.
        /// </summary>
        public static IResponseSummaryReportData GetResponseSummaryReportData
            (SqlConnection connection, IPermanentId sessionId, IList<ICaseSummaryEntity> selectedCases, ICaseFilter caseFilter,
            string organizationName, string databaseName, int totalDatabaseCaseCount, int needsAssistanceCaseCount,
            TimeSpan callReceiptToArriveSceneGoal, TimeSpan vehicleDispatchToArriveSceneGoal,
            CaseStorageType caseStorageType)
        {
            // build return type
            ResponseSummaryReportData reportData = new ResponseSummaryReportData(caseFilter, organizationName,
                                                                                 databaseName, totalDatabaseCaseCount,
                                                                                 selectedCases.Count,
                                                                                 needsAssistanceCaseCount,
                                                                                 callReceiptToArriveSceneGoal,
                                                                                 vehicleDispatchToArriveSceneGoal,
                                                                                 caseStorageType);

            // Uses the same configured timeout setting as the patient summary report.
            int commandTimeout = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.MasterDatabase.SummaryReportDataExecutionTimeoutInSec;

            // get the data
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetResponseSummaryReportData", commandTimeout, SessionIdParameter(sessionId)))
            {

                IEnumerable<int> caseList = selectedCases.Select(c => c.CasePersistentId);

                command.Parameters.Add(PrepareTableValueParameter("CaseList", caseList));

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Rows are added one by one in reader order, each wrapped in a
                        // ResponseSummaryRawEnitity built from the current row.
                        reportData.AddRawData(new ResponseSummaryRawEnitity(reader));
                    }
                }
            }

            return reportData;
        }

        /// <summary>
        /// Expects the procedure to return two result sets: rows for complete cases first and rows
        /// for incomplete cases second. The population served, intervention item and ST elevation
        /// choice go only to the report object.
        /// </summary>
        internal static ICardiacMyocardialInfarctionReportData GetCardiacMyocardialInfarctionReportData
                                    (SqlConnection connection, IPermanentId sessionId, IList<ICaseSummaryEntity> selectedCases, ICaseFilter caseFilter,
                                     string organizationName, string databaseName, int populationServed,
                                     int totalDatabaseCaseCount, int needsAssistanceCaseCount, ISelectionItemEntity interventionItem,
                                     CardiacSTElevation stElevation, CaseStorageType storageType)
        {
            int commandTimeout = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.MasterDatabase.SummaryReportDataExecutionTimeoutInSec;

            // build container
            CardiacMyocardialInfarctionReportData reportData = new CardiacMyocardialInfarctionReportData(caseFilter, organizationName,
                                                                                                     databaseName, populationServed,
                                                                                                     totalDatabaseCaseCount,
                                                                                                     selectedCases.Count,
                                                                                                     needsAssistanceCaseCount,
                                                                                                     storageType,
                                                                                                     interventionItem,
                                                                                                     stElevation);

            // get the flow data
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetCardiacMyocardialInfarctionFlowReportData", commandTimeout, SessionIdParameter(sessionId)))
            {

                IEnumerable<int> caseList = selectedCases.Select(c => c.CasePersistentId);

                command.Parameters.Add(PrepareTableValueParameter("CaseList", caseList));

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The reader itself is passed, so AddCompleteEntity must read the current
                        // row's columns before the next Read moves on.
                        reportData.AddCompleteEntity(reader);
                    }

                    // A missing second result set is an error, and the message names the procedure
                    // through command.CommandText. An empty second set is not an error; it just
                    // adds no incomplete rows.
                    if (reader.NextResult() == false) throw new ReportsDataRepositoryException(String.Format(NonLocalizableStrings.InvalidResultSet, command.CommandText));

                    while (reader.Read())
                    {
                        reportData.AddIncompleteEntity(reader);
                    }
                }
            }

            return reportData;
        }

        /// <summary>
        /// Follows the same two-result-set pattern as the myocardial infarction report. The first
        /// set is read directly by the report object, and each row of the second is wrapped in a
        /// CardiacArrestIncompleteCaseEntity. Initial rhythm and bystander CPR go only to the
        /// report object.
        /// </summary>
        internal static ICardiacArrestFlowReportData GetCardiacArrestFlowReportData(SqlConnection connection, IPermanentId sessionId,
                                        IList<ICaseSummaryEntity> selectedCases, ICaseFilter caseFilter,
                                        string organizationName, string databaseName, int totalDatabaseCaseCount,
                                        int needsAssistanceCaseCount, int populationServed,
                                        InitialRhythmType initialRhythm, CardiacBystanderCPR bystanderCPR, CaseStorageType storageType)
        {
            int commandTimeout = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.MasterDatabase.SummaryReportDataExecutionTimeoutInSec;

            CardiacArrestFlowReportData summaryReportData = new CardiacArrestFlowReportData(caseFilter, organizationName,
                                                                                            databaseName, totalDatabaseCaseCount,
                                                                                            selectedCases.Count, needsAssistanceCaseCount,
                                                                                            populationServed, initialRhythm,
                                                                                            bystanderCPR, storageType);

            // get the data
            using (SqlCommand command = SqlCommandBuilder.CreateStoredProcedureCommand(connection, "dbo.GetCardiacArrestFlowReportData", commandTimeout, SessionIdParameter(sessionId)))
            {

                IEnumerable<int> caseList = selectedCases.Select(c => c.CasePersistentId);

                command.Parameters.Add(PrepareTableValueParameter("CaseList", caseList));

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        summaryReportData.AddCompleteDataRecord(reader);
                    }

                    // Same rule as the myocardial infarction report: throws only when the second
                    // result set is absent, not when it is empty.
                    if (reader.NextResult() == false) throw new ReportsDataRepositoryException(String.Format(NonLocalizableStrings.InvalidResultSet, command.CommandText));

                    while (reader.Read())
                    {
                        summaryReportData.AddIncompleteDataRecord(new CardiacArrestIncompleteCaseEntity(reader));
                    }
                }
            }

            // The returned object holds both complete and incomplete records, and the reader and
            // command are already disposed by this point.
            return summaryReportData;
        }
    }
}
