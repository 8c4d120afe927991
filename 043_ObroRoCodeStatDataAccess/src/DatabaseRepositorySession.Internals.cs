/*
 * Session-side helpers of the repository that talk to the case database and the master database,
 * each through its own short-lived SqlConnection. Public work is routed through
 * RunWithWrappingErrors, which checks that a user is logged on, opens a connection and turns
 * failures into DataModelException-family errors. Case saving commits the header in one
 * transaction and then updates the needs-assistance flag and revision afterwards. Session start-up
 * uses LoadAndCheckRuntimeInfo, which refuses any database whose version is not an exact match and
 * otherwise records its storage type.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataAccess.Exceptions;
using ObroRo.CodeStatDataAccess.Helpers;
using ObroRo.CodeStatDataAccess.Helpers.Transaction;
using ObroRo.CodeStatDataAccess.Reporting;
using ObroRo.CodeStatDataAccess.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CSS.ToolBox.FileCache;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Database.Abstract;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStatDataAccess
{
    /// <summary>
    /// Provides session-specific repository access.
    /// </summary>
    internal partial class DatabaseRepositorySession : IDatabaseRepositorySession, IRepositorySession,
                                                       IDatabaseRepositorySessionEvents, ICaseDataAccessor,
                                                       IConfigurationAccessor
    {
        /// <summary>
        /// Reads a user record from the master database, not the case database, using the master
        /// connection string.
        /// </summary>
        private IDatabaseUser GetUser(int userId)
        {
            // Sits outside the try, so the authentication error reaches the caller without being
            // wrapped.
            CheckAuthentication();

            try
            {
                // The connection is closed when the using block ends, after GetUser has returned
                // its result.
                using (var connection = new SqlConnection(_masterConnection.MasterConnectionString))
                {
                    connection.Open();

                    return MasterDatabaseHelper.GetUser(connection, LoggedUser.SessionId, userId);
                }
            }
            catch (DataModelException)
            {
                // Rethrows already-translated errors unchanged, so the general catch below does
                // not wrap them a second time.
                throw;
            }
            catch (SqlException ex)
            {
                // Throws whatever ProcessSqlException builds from the SQL error, in place of the
                // raw SqlException.
                throw DatabaseHelper.ProcessSqlException(ex);
            }
            catch (Exception ex)
            {
                // Any other failure becomes a DataModelException with the generic message and the
                // original as inner exception.
                throw new DataModelException(LocalizableStrings.UnexpectedError, ex);
            }
        }

        /// <summary>
        /// Does no authentication check and no exception translation; a SqlException reaches the
        /// caller as is.
        /// </summary>
        private bool InternalTryLockCase(int persistentCaseId, int userId)
        {
            using (var connection = new SqlConnection(_connectionString))
            {
                connection.Open();

                return DatabaseHelper.TryLockCase(connection, LoggedUser.SessionId, persistentCaseId, userId);
            }
        }

        private bool UnlockCase(int persistentCaseId, int userId, bool isForeign)
        {
            try
            {
                CheckAuthentication();

                // A foreign unlock ignores userId. It reads the current lock holder and unlocks
                // the case in that user's name.
                if (isForeign)
                {
                    using (var connection = new SqlConnection(_connectionString))
                    {
                        connection.Open();

                        var currentUserId = DatabaseHelper.GetCaseLockUserId(connection, LoggedUser.SessionId, persistentCaseId);

                        // An unlocked case returns false without sending an unlock request.
                        if (!currentUserId.HasValue)
                        {
                            // case is not locked, so return false
                            return false;
                        }

                        return DatabaseHelper.UnlockCase(connection, LoggedUser.SessionId, persistentCaseId, currentUserId.Value);
                    }
                }

                // A normal unlock releases the lock in the given user's name; the result comes
                // from DatabaseHelper.UnlockCase.
                using (var connection = new SqlConnection(_connectionString))
                {
                    connection.Open();

                    return DatabaseHelper.UnlockCase(connection, LoggedUser.SessionId, persistentCaseId, userId);
                }
            }
            catch (DataModelException)
            {
                throw;
            }
            catch (SqlException ex)
            {
                throw DatabaseHelper.ProcessSqlException(ex);
            }
            catch (Exception ex)
            {
                throw new DataModelException(LocalizableStrings.UnexpectedError, ex);
            }
        }

        /// <summary>
        /// Returns true when the case header was added or updated. An existing case with no changes
        /// is left untouched and returns false.
        /// </summary>
        private bool InternalSaveCase(ICaseEntity @case)
        {
            using (var connection = new SqlConnection(_connectionString))
            {
                var caseSaveRequired = false;

                connection.Open();

                // begin transaction for contained case first
                // NOTE: additional validation is disabled for SaveCaseAsContained function
                using (var transactionContext = new TransactionContext())
                {
                    // Commits happen only on the success path. An exception before them disposes
                    // the transaction and context without committing.
                    using (var transaction = connection.BeginTransaction())
                    {
                        // suspend tree initialization to avoid internal cloning - case was
                        // loaded before
                        using (@case.EntityTreeManager.SuspendRuntimeInitialization())
                        {
                            // save case header
                            if (@case.Id.IsPersistentIdEmpty())
                            {
                                // A case with an empty persistent id is treated as new and
                                // inserted.
                                AddCase(@case, transaction, transactionContext); // for new ones, validation is done
                                caseSaveRequired = true;
                            }
                            else if (@case.IsChanged())
                            {
                                // The stored revision is checked before an existing case is
                                // updated. New cases skip this check because they have no stored
                                // revision yet.
                                DatabaseHelper.ValidateCaseRevision(transaction, LoggedUser.SessionId, @case); // only when saving existing one
                                UpdateCase(@case, transaction, transactionContext);
                                caseSaveRequired = true;
                            }
                        }

                        // The database transaction commits before transactionContext.Commit, so
                        // the context is only committed after the database has accepted the
                        // changes.
                        transaction.Commit(); // case always should be first one
                        transactionContext.Commit();
                    }
                }

                // NOTE: separate transaction is started to avoid deadlock during parallel
                // retrieval of the data and attachment files for save
                if (caseSaveRequired)
                {
                    // Runs on the same open connection after the first transaction is closed, and
                    // only when something was saved.
                    DatabaseHelper.UpdateNeedsAssistanceFlagAndRevision(connection, LoggedUser.SessionId, @case);
                }

                return caseSaveRequired;
            }
        }

        #region `LoadEntity` function family

        /// <summary>
        /// Example: LoadCVDACResult(cprData) calls RunWithWrappingErrors(cprData, 0, ...). That
        /// calls GetCVDACResult(connection, LoggedUser.SessionId, cprData) on a fresh connection.
        /// </summary>
        ICVDACResultEntity ICaseDataAccessor.LoadCVDACResult(ICPRDataEntity cprData)
        {
            return LoadEntity<ICPRDataEntity, ICVDACResultEntity>(cprData, DatabaseHelper.GetCVDACResult);
        }

        private TEntity LoadEntity<TArgument1, TEntity>(TArgument1 arg1,
                                                        Func<SqlConnection, IPermanentId, TArgument1, TEntity> action)
        {
            // The 0 fills the unused second argument, and the lambda ignores both it and the id it
            // receives. It reads LoggedUser.SessionId itself, which is the same value the core
            // overload passes in.
            return RunWithWrappingErrors(arg1, 0,
                (c, id, a1, dummy) =>
                action(c, LoggedUser.SessionId, a1));
        }

        private TEntity LoadEntity<TArgument1, TArgument2, TEntity>(TArgument1 arg1,
                                                                    TArgument2 arg2,
                                                                    Func<SqlConnection, IPermanentId, TArgument1,
                                                                        TArgument2, TEntity> action)
        {
            return RunWithWrappingErrors(arg1, arg2, action);
        }

        #endregion

        #region `RunWithWrappingErrors` function family

        /// <summary>
        /// The two void overloads wrap the action in a function that returns 0, so every variant
        /// shares the one core implementation and its error handling.
        /// </summary>
        private void RunWithWrappingErrors<TArgument1>(TArgument1 arg1,
                                                       Action<SqlConnection, IPermanentId, TArgument1> action)
        {
            RunWithWrappingErrors(arg1, 0,
                (c, id, a1, dummy) =>
                    {
                        action(c, id, a1);
                        return 0;
                    });
        }

        private void RunWithWrappingErrors<TArgument1, TArgument2>(TArgument1 arg1, TArgument2 arg2,
                                                                   Action<SqlConnection, IPermanentId, TArgument1, TArgument2> action)
        {
            RunWithWrappingErrors(arg1, arg2,
                (c, id, a1, a2) =>
                    {
                        action(c, id, a1, a2);
                        return 0;
                    });
        }

        private TResult RunWithWrappingErrors<TArgument1, TArgument2, TResult>(
            TArgument1 arg1,
            TArgument2 arg2,
            Func<SqlConnection, IPermanentId, TArgument1, TArgument2, TResult> action)
        {
            // Checked before the try, so callers see the authentication error itself rather than a
            // wrapped DataModelException.
            CheckAuthentication();

            try
            {
                // Each call opens its own connection and closes it on return, so the action's
                // result must not rely on the connection staying open.
                using (var connection = new SqlConnection(_connectionString))
                {
                    connection.Open();

                    return action(connection, LoggedUser.SessionId, arg1, arg2);
                }
            }
            catch (DataModelException)
            {
                throw;
            }
            catch (SqlException ex)
            {
                throw DatabaseHelper.ProcessSqlException(ex);
            }
            catch (Exception ex)
            {
                throw new DataModelException(LocalizableStrings.UnexpectedError, ex);
            }
        }
        #endregion

        /// <summary>
        /// Reads the logged-on user from the master connection, and treats a null user as not
        /// logged on.
        /// </summary>
        private void CheckAuthentication()
        {
            if (_masterConnection.LoggedUser == null)
            {
                throw new AuthenticationErrorException(LocalizableStrings.UserNotLoggedOnError);
            }
        }

        /// <summary>
        /// Throws DatabaseVersionException, which derives from DataModelException, so the first
        /// catch rethrows it unwrapped.
        /// </summary>
        private void LoadAndCheckRuntimeInfo()
        {
            try
            {
                using (var connection = new SqlConnection(_connectionString))
                {
                    connection.Open();

                    var info = DatabaseHelper.GetRuntimeInfo(connection);
                    EnsureDatabaseVersionSupported(info.Version);
                    // Assigned only after the version check passes. On a mismatch StorageType
                    // keeps its previous value.
                    StorageType = info.StorageType;
                }
            }
            catch (DataModelException)
            {
                throw;
            }
            catch (SqlException ex)
            {
                throw DatabaseHelper.ProcessSqlException(ex);
            }
            catch (Exception ex)
            {
                throw new DataModelException(LocalizableStrings.UnexpectedError, ex);
            }
        }

        private static void EnsureDatabaseVersionSupported(Version databaseVersion)
        {
            var version = SupportedDatabaseVersion;

            if (databaseVersion != version)
            {
                var applicationName =
                    ApplicationWideServices.Lookup<IApplicationNameService>().ApplicationName;

                // The format arguments are the application name, the database's version and the
                // supported version, in that order.
                throw new DatabaseVersionException(
                    string.Format(LocalizableStrings.UnsupportedDatabaseVersion,
                                  applicationName, databaseVersion, version));
            }
        }

        #region Implementation of Abstract.IDatabaseRepositorySession and ICaseDataAccessor

        #region IDatabaseRepositorySession implementation

        public string DatabaseName
        {
            get
            {
                return _databaseName;
            }
        }

        /// <summary>
        /// Returns Unknown when no user is logged on or when the user's database list has no entry
        /// for this database.
        /// </summary>
        private DatabaseAccessLevel DatabaseAccessLevel
        {
            get
            {
                var user = _masterConnection.LoggedUser;

                if (user == null)
                {
                    return DatabaseAccessLevel.Unknown;
                }

                // Matches the name with ordinal, case-sensitive string equality and takes the
                // first match.
                var database =
                    user.Databases.Cast<IDatabaseEntity>()
                        .FirstOrDefault(db => db.DatabaseName == _databaseName);

                if (database == null)
                {
                    return DatabaseAccessLevel.Unknown;
                }

                return database.AccessLevel;
            }
        }

        /// <summary>
        /// Returns an empty string, not null, when no user is logged on; UserLogonName does the
        /// same.
        /// </summary>
        public string UserFullName
        {
            get
            {
                var user = _masterConnection.LoggedUser;

                if (user == null)
                {
                    return string.Empty;
                }

                return user.GetFullName();
            }
        }

        public string UserLogonName
        {
            get
            {
                var user = _masterConnection.LoggedUser;

                if (user == null)
                {
                    return string.Empty;
                }

                return user.LogonName;
            }
        }

        public Dispatcher SessionDispatcher
        {
            get
            {
                return _sessionDispatcher;
            }
        }

        public CaseStorageType StorageType
        {
            get;
            private set;
        }

        /// <summary>
        /// True when the record id is not empty. A null dpr throws NullReferenceException.
        /// </summary>
        private static bool HasRecordId(IDevicePatientRecordEntity dpr)
        {
            return !dpr.RecordId.IsEmpty;
        }
        #endregion

        #endregion
    }
}
