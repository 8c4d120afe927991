/*
 * Produces the summary and case-list report data for one database session by handing the caller's
 * case list and filter to DatabaseHelper over a new SQL connection. Each public report method goes
 * through two layers. First, GetSummaryReportData or GetCaseListReportData prepares the case list.
 * Then LoadData opens the connection, runs the query and logs a patient data access event through
 * the owning DatabaseRepositorySession. LoadData also maps failures to
 * ReportsDataRepositoryException or to whatever DatabaseHelper.ProcessSqlException returns. Logon
 * session id, organization, database name and storage type are read from the owning session on
 * each call, not stored here.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ObroRo.CodeStatDataAccess.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataAccess.Helpers;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.CodeStatDataAccess.Reporting
{
    internal class ReportsDataRepositorySession : IReportsDataRepositorySession
    {
        /// <summary>
        /// Used to open a new SqlConnection in every LoadData call; never null or empty after
        /// construction.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// The session this object was created from. It is read for user, configuration and
        /// database details on each report call, and it writes the access log events.
        /// </summary>
        private readonly DatabaseRepositorySession _repositorySession;

        public ReportsDataRepositorySession(DatabaseRepositorySession repositorySession, string connectionString)
        {
            if (repositorySession == null)
            {
                throw new ArgumentNullException("repositorySession");
            }
            // An empty connection string is rejected with the same ArgumentNullException as a null
            // one.
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException("connectionString");
            }

            _repositorySession = repositorySession;
            _connectionString = connectionString;
        }


        /// <summary>
        /// Runs getReportData on the cases that do not need assistance, together with the number of
        /// cases that do. For 10 cases of which 3 have NeedsAssistance set, getReportData receives
        /// 7 cases and the count 3. A null allCases throws before any database work.
        /// </summary>
        private static T GetSummaryReportData<T>(IEnumerable<ICaseSummaryEntity> allCases,
            Func<IList<ICaseSummaryEntity>, int, T> getReportData)
        {
            if (allCases == null)
            {
                throw new ArgumentNullException("allCases");
            }

            int needsAssistanceCaseCount;
            var selectedCases = SelectCasesForSummaryReport(allCases, e => !e.NeedsAssistance,
                out needsAssistanceCaseCount);

            return getReportData(selectedCases, needsAssistanceCaseCount);
        }

        /// <summary>
        /// Unlike the summary path, this passes every case through, including those needing
        /// assistance, as a list materialized once. It supplies no needs-assistance count.
        /// </summary>
        private static ICaseListReportData GetCaseListReportData(IEnumerable<ICaseSummaryEntity> allCases,
            Func<IList<ICaseSummaryEntity>, ICaseListReportData> getReportData)
        {
            if (allCases == null)
            {
                throw new ArgumentNullException("allCases");
            }

            return getReportData(allCases.ToList());
        }

        public IPatientsSummaryReportData GetPatientSummaryReportData(IEnumerable<ICaseSummaryEntity> allCases, 
            ObroRo.CodeStatDataModel.Abstract.ICaseFilter caseFilter, int totalDatabaseCaseCount)
        {
            // The patient summary query is the only one here that also receives the owning session
            // object itself.
            return GetSummaryReportData(allCases, (selectedCases, needsAssistanceCaseCount) =>
                LoadData(sqlConn => DatabaseHelper.GetPatientSummaryReportData(_repositorySession, sqlConn,
                                                                               _repositorySession.LoggedUser.SessionId,
                                                                               selectedCases, caseFilter,
                                                                               _repositorySession.ConfigurationAccessor.Settings.Organization,
                                                                               totalDatabaseCaseCount,
                                                                               needsAssistanceCaseCount),
                         LocalizableStrings.PatientSummaryDataObtainedEventLogMessage)
                );
        }

        /// <summary>
        /// The out count is the number of cases the predicate rejects. With the predicate
        /// GetSummaryReportData passes, those are the cases needing assistance.
        /// </summary>
        private static IList<ICaseSummaryEntity> SelectCasesForSummaryReport(IEnumerable<ICaseSummaryEntity> allCases,
            Func<ICaseSummaryEntity, bool> predicate, out int needsAssistanceCaseCount)
        {
            // Exclude the cases that need assistance from the list

            var allCasesArray = allCases.ToArray();

            // The input is copied to an array first, so it is enumerated once and the filter and
            // the count see the same snapshot. The result is a read-only wrapper over the selected
            // list.
            var selectedCases = allCasesArray.Where(predicate).ToList().AsReadOnly();

            // Derived rather than counted: total minus selected, for example 10 - 7 = 3.
            needsAssistanceCaseCount = allCasesArray.Length - selectedCases.Count;

            return selectedCases;
        }

        /// <summary>
        /// Opens a new connection per report, and the using block disposes it on every path. The
        /// log event is requested only after loader returns, so a failed query logs nothing. The
        /// message is passed as a delegate that formats logMessageFormatString with the user logon
        /// name as {0} and the database name as {1}.
        /// </summary>
        private TResult LoadData<TResult>(Func<SqlConnection, TResult> loader, 
            string logMessageFormatString)
        {
            try
            {
                using (var sqlConn = new SqlConnection(_connectionString))
                {
                    sqlConn.Open();
                    var result = loader(sqlConn);

                    _repositorySession.LogPatientDataAccessEvent(
                        () => string.Format(logMessageFormatString, _repositorySession.UserLogonName,
                                            _repositorySession.DatabaseName));

                    return result;
                }
            }
            catch (ReportsDataRepositoryException)
            {
                // Report exceptions already of the expected type, including any thrown inside
                // loader, pass through unchanged.
                throw;
            }
            catch (SqlException e)
            {
                // SQL errors are translated by DatabaseHelper.ProcessSqlException, and the
                // exception it returns is thrown here.
                throw DatabaseHelper.ProcessSqlException(e);
            }
            catch (Exception e)
            {
                // Anything else is wrapped with the generic unexpected-error message, keeping the
                // original as inner exception. This includes a failure while requesting the log
                // event, since that call sits inside the try.
                throw new ReportsDataRepositoryException(
                    LocalizableStrings.UnexpectedError, e);
            }
        }

        public IResponseSummaryReportData CreateResponseSummaryReportData(IEnumerable<ICaseSummaryEntity> allCases, 
            ObroRo.CodeStatDataModel.Abstract.ICaseFilter caseFilter, int totalDatabaseCaseCount, 
            TimeSpan callReceiptToArriveSceneGoal, TimeSpan vehicleDispatchToArriveSceneGoal)
        {
            // Besides the shared arguments, the response summary passes the two caller-supplied
            // arrival goals and the session's storage type.
            return GetSummaryReportData(allCases, 
                (selectedCases, needsAssistanceCaseCount) => LoadData(sqlConn =>
                    DatabaseHelper.GetResponseSummaryReportData(sqlConn, _repositorySession.LoggedUser.SessionId,
                                                                selectedCases, caseFilter,
                                                                _repositorySession.ConfigurationAccessor.Settings.Organization,
                                                                _repositorySession.DatabaseName, totalDatabaseCaseCount,
                                                                needsAssistanceCaseCount, callReceiptToArriveSceneGoal, vehicleDispatchToArriveSceneGoal, _repositorySession.StorageType),
                         LocalizableStrings.ResponseSummaryDataObtainedEventLogMessage)
                );
        }

        public ICardiacArrestFlowReportData GetCardiacArrestFlowReportData(IEnumerable<ICaseSummaryEntity> allCases, 
            ObroRo.CodeStatDataModel.Abstract.ICaseFilter caseFilter, int totalDatabaseCaseCount, 
            InitialRhythmType initialRhythm, CardiacBystanderCPR bystanderCPR)
        {
            // Cardiac arrest flow also reads the configured population served and forwards the
            // rhythm and bystander CPR choices unchanged.
            return GetSummaryReportData(allCases, (selectedCases, needsAssistanceCaseCount) =>
    LoadData(sqlConn => DatabaseHelper.GetCardiacArrestFlowReportData(sqlConn,
                                                                      _repositorySession.LoggedUser.SessionId,
                                                                      selectedCases, caseFilter,
                                                                      _repositorySession.ConfigurationAccessor.Settings.Organization,
                                                                      _repositorySession.DatabaseName,
                                                                      totalDatabaseCaseCount,
                                                                      needsAssistanceCaseCount,
                                                                      _repositorySession.ConfigurationAccessor.Settings.PopulationServed,
                                                                      initialRhythm, bystanderCPR, _repositorySession.StorageType),
                 LocalizableStrings.CardiacDataObtainedEventLogMessage)
                );
        }

        public ICardiacSurvivalVsResponseTimeReportData GetCardiacSurvivalVsResponseTimeReportData(
            IEnumerable<ICaseSummaryEntity> allCases, 
            ObroRo.CodeStatDataModel.Abstract.ICaseFilter caseFilter, int totalDatabaseCaseCount, 
            SurvivedTo survivedTo, ResponseTimePoint startPoint, ResponseTimePoint endPoint)
        {
            // survivedTo, startPoint and endPoint are forwarded unchanged. Case selection and the
            // needs-assistance count work as in the other summary reports.
            return GetSummaryReportData(allCases, (selectedCases, needsAssistanceCaseCount) =>
    LoadData(sqlConn => DatabaseHelper.GetCardiacSurvivalVsResponseTimeReportData(
                            sqlConn, _repositorySession.LoggedUser.SessionId,
                            selectedCases, caseFilter, _repositorySession.ConfigurationAccessor.Settings.Organization,
                            _repositorySession.DatabaseName,
                            totalDatabaseCaseCount, needsAssistanceCaseCount, survivedTo, startPoint, 
                            endPoint, _repositorySession.StorageType),
                 LocalizableStrings.CardiacDataObtainedEventLogMessage));
        }

        public ICaseListReportData GetCaseListReportData(IEnumerable<ICaseSummaryEntity> allCases, 
            ObroRo.CodeStatDataModel.Abstract.ICaseFilter caseFilter, int totalDatabaseCaseCount)
        {
            // Uses the unfiltered path, so the case list report includes cases needing assistance
            // and gets no count of them.
            return GetCaseListReportData(allCases, (selectedCases) =>
                LoadData(sqlConn => DatabaseHelper.GetCaseListReportData(sqlConn, _repositorySession.LoggedUser.SessionId,
                                                                         selectedCases, caseFilter,
                                                                         _repositorySession.ConfigurationAccessor.Settings.Organization,
                                                                         _repositorySession.DatabaseName,
                                                                         totalDatabaseCaseCount),
                         LocalizableStrings.CaseListObtainedEventLogMessage)
                );
        }

        public ICardiacMyocardialInfarctionReportData GetCardiacMyocardialInfarctionReportData(IEnumerable<ICaseSummaryEntity> allCases, 
            ObroRo.CodeStatDataModel.Abstract.ICaseFilter caseFilter, int totalDatabaseCaseCount, 
            ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract.ISelectionItemEntity interventionItem, CardiacSTElevation cardiacStElevation)
        {
            // Myocardial infarction data also uses the population served and forwards the chosen
            // intervention item and ST elevation value unchanged. It shares the cardiac data log
            // message with the other two cardiac reports.
            return GetSummaryReportData(allCases, (selectedCases, needsAssistanceCaseCount) =>
    LoadData(sqlConn => DatabaseHelper.GetCardiacMyocardialInfarctionReportData(sqlConn,
                     _repositorySession.LoggedUser.SessionId, selectedCases, caseFilter,
                     _repositorySession.ConfigurationAccessor.Settings.Organization,
                     _repositorySession.DatabaseName,
                     _repositorySession.ConfigurationAccessor.Settings.PopulationServed,
                     totalDatabaseCaseCount, needsAssistanceCaseCount, interventionItem, 
                                  cardiacStElevation,
                                  _repositorySession.StorageType),
                 LocalizableStrings.CardiacDataObtainedEventLogMessage));
        }
    }


}
