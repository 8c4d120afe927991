using System;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Threading;

using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataAccess.Exceptions;
using ObroRo.CodeStatDataAccess.Helpers;
using ObroRo.CodeStatDataAccess.Resources;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.Events;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataAccess
{
    /// <summary>
    /// Provides access to a repository of database holding test results and cases.
    /// </summary>
    public class DatabaseRepository : IDatabaseRepository, IDatabaseRepositoryEvents, IMasterDatabaseConnection
    {
        #region Fields.

        /// <summary>
        /// ADO.NET connection string used when connecting to the underlying master database.
        /// </summary>
        /// <remarks>
        /// This connection string cannot contain the "Initial Catalog" parameter and its value must be set for the user to either "guest" or some other account which provides read-only access.
        /// </remarks>
        private readonly string _masterConnectionString;

        /// <summary>
        /// ADO.NET connection string used when connecting to the underlying case database.
        /// </summary>
        private string _dataConnectionString;

        /// <summary>
        /// Describes the logging policy used when generating the audit log.
        /// </summary>
        /// <remarks>
        /// This particular property is not exposed as public because otherwise the master reports designer, which logs on as guest to the master database, would have to be aware of the logging policy.
        /// As such, consumers of the class cannot affect the log as only the underlying repository entity services have access to this property.
        /// </remarks>
        private readonly EventLoggingPolicy _loggingPolicy;

        /// <summary>
        /// Describes the user logged on to this database repository.
        /// </summary>
        private ILoggedUser _loggedUser;

        #endregion

        #region Properties.

        /// <summary>
        /// Gets the value of ADO.NET connection string used when connecting to the underlying master database.
        /// </summary>
        string IMasterDatabaseConnection.MasterConnectionString
        {
            // The explicit implementation keeps the master connection string off the class's
            // public surface. It is reachable only through the interface.
            get { return _masterConnectionString; }
        }

        /// <summary>
        /// EnsureDatabaseVersionSupported compares against this by exact equality, so a master
        /// database of any other version is refused.
        /// </summary>
        private static Version SupportedMasterVersion
        {
            get { return MasterDatabase.SupportedVersion; }
        }

        #endregion

        #region Construction.

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseRepository"/> class.
        /// </summary>
        /// <param name="masterConnectionString">The value of ADO.NET connection string used when connecting to the underlying master database.</param>
        /// <param name="loggingPolicy">Describes the logging policy used when generating the audit log.</param>
        /// <exception cref="ArgumentNullException"><paramref name="masterConnectionString"/> is <see langword="null"/>.</exception>
        public DatabaseRepository(string masterConnectionString, EventLoggingPolicy loggingPolicy)
        {
            // An empty string is rejected as well as null, and both raise ArgumentNullException.
            if (String.IsNullOrEmpty(masterConnectionString))
            {
                throw new ArgumentNullException("masterConnectionString");
            }

            _masterConnectionString = masterConnectionString;
            // Treated as a bit mask: LogAuditEvent writes only when the mask shares a bit with it.
            // A zero policy therefore turns all audit logging off.
            _loggingPolicy = loggingPolicy;
        }

        #endregion

        #region IDatabaseRepository members.

        /// <summary>
        /// Occurs when <see cref="LoggedUser"/> changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<ILoggedUser>> LoggedUserChanged;

        /// <summary>
        /// Raises <see cref="LoggedUserChanged"/> event.
        /// </summary>
        /// <param name="oldValue">Value of <see cref="LoggedUser"/> prior to the change.</param>
        /// <param name="newValue">New value of <see cref="LoggedUser"/>.</param>
        private void InvokeLoggedUserChanged(ILoggedUser oldValue, ILoggedUser newValue)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a NullReferenceException.
            var temp = LoggedUserChanged;
            if (temp != null)
            {
                temp(this, new PropertyChangedEventArgs<ILoggedUser>(oldValue, newValue));
            }
        }

        /// <summary>
        /// Gets the logged user information.
        /// </summary>
        /// <value>The information about the currently logged user.</value>
        /// <remarks><see langword="null"/> if no user has been logged-in.</remarks>
        public ILoggedUser LoggedUser
        {
            get { return _loggedUser; }

            private set
            {
                // Assigning the same instance raises no event. It fires only on a real reference
                // change, including to or from null.
                if (ReferenceEquals(_loggedUser, value))
                {
                    return;
                }

                ILoggedUser oldValue = _loggedUser;
                _loggedUser = value;
                InvokeLoggedUserChanged(oldValue, _loggedUser);
            }
        }

        /// <summary>
        /// Logs the user on to the master database and obtains a valid session ID necessary
        /// to authorize to a particular case database.
        /// </summary>
        /// <param name="userName">The name of the user.</param>
        /// <param name="password">The clear text password of the user. Can be <see langword="null"/> or <see cref="String.Empty"/>.</param>
        /// <exception cref="AuthenticationErrorException">
        /// User <paramref name="userName"/> has been successfully determined not to be a member of the master database because invalid credentials have been used.
        /// </exception>
        /// <exception cref="AuthorizationErrorException">
        /// User <paramref name="userName"/> has been successfully determined by the CodeStat server not to have any access rights
        /// to any of the available databases.
        /// </exception>  
        /// <exception cref="ArgumentNullException"><paramref name="userName"/> was <see langword="null"/> or it was <see cref="String.Empty"/>.</exception>
        /// <exception cref="DataModelException">Logging failed for reasons other than mentioned in the description of exceptions.</exception>
        public void LogOn(string userName, string password)
        {
            if (String.IsNullOrEmpty(userName))
            {
                throw new ArgumentNullException("userName");
            }

            // If user has already logged in to a database log off first.
            if (LoggedUser != null)
            {
                // A second LogOn ends the current session first. If that LogOff throws, the new
                // logon is never attempted.
                LogOff();
            }

            try
            {
                ILoggedUser loggedUser;
                // This connection lives only for the version check and the logon call. A null
                // password is sent as an empty string.
                using (SqlConnection connection = new SqlConnection(_masterConnectionString))
                {
                    connection.Open();

                    // Retrieve information about the master database and ensure the version is compatible.
                    MasterDatabaseInformation masterInfo = Helpers.MasterDatabaseHelper.GetDatabaseInformation(connection);
                    // Runs before the logon call, so an incompatible master database stops the
                    // attempt before any session is requested.
                    EnsureDatabaseVersionSupported(masterInfo.DatabaseVersion);

                    // Create logged user object.
                    loggedUser = Helpers.MasterDatabaseHelper.LogOn(connection, userName, password ?? String.Empty);
                }

                // A null result means the credentials were not accepted. LoggedUser has not been
                // assigned yet and stays null.
                if (loggedUser == null)
                {
                    throw new AuthenticationErrorException(LocalizableStrings.AuthenticationError);
                }

                // Valid credentials with no database rights are refused here, and LoggedUser still
                // stays null.
                if (loggedUser.Databases.Count == 0)
                {
                    throw new AuthorizationErrorException(String.Format(CultureInfo.CurrentUICulture, LocalizableStrings.NoDatabaseAccessError, userName));
                }

                // Must precede BuildConnectionString, which reads LoggedUser.CurrentDatabase.
                // LoggedUserChanged fires here, before the data connection string is built.
                LoggedUser = loggedUser;

                // Build case database connection string.
                BuildConnectionString();

                // Subscribe for events.
                LoggedUser.CurrentDatabaseChanged += OnCurrentDatabaseChanged;

                // Log audit event.
                LogAuditEvent(EventLoggingPolicy.LogLogonLogoff, AppEventLoggerTypes.ET_AUDIT_SUCCESS, LocalizableStrings.LoggedOnEventLogMessage, loggedUser.LogonName);
                // Logs the initial database only when one is current. Later switches are logged
                // from OnCurrentDatabaseChanged.
                LogDatabaseSelection(loggedUser);
            }
            catch (SqlException sqlException)
            {
                // The SQL error is translated first. The invalid-credentials audit entry is
                // written only when the translation is an AuthenticationErrorException.
                DataModelException exception = Helpers.DatabaseHelper.ProcessSqlException(sqlException);
                if (exception is AuthenticationErrorException)
                {
                    LogAuditEvent(EventLoggingPolicy.LogInvalidCredentials, AppEventLoggerTypes.ET_AUDIT_FAILURE, LocalizableStrings.LoginFailedDueToInvalidCredentialsEventLogMessage);
                }
                throw exception;
            }
            catch (DataModelException)
            {
                // Throw the exception as-is.
                throw;
            }
            catch (Exception e)
            {
                // Anything not already a DataModelException is wrapped with the UnexpectedError
                // text, keeping the original as the inner exception.
                throw new DataModelException(LocalizableStrings.UnexpectedError, e);
            }
        }

        /// <summary>
        /// Logs the user off and discards the session data.
        /// </summary>
        /// <exception cref="DataModelException">Logging failed.</exception>
        public void LogOff()
        {
            // With nobody logged on this returns at once, makes no server call and writes no audit
            // entry.
            if (LoggedUser == null)
            {
                return;
            }

            // Captured up front so the finally block can still log the name after LoggedUser has
            // been cleared.
            string logonName = String.Empty;
            try
            {
                logonName = LoggedUser.LogonName;
                using (SqlConnection connection = new SqlConnection(_masterConnectionString))
                {
                    connection.Open();
                    Helpers.MasterDatabaseHelper.LogOff(connection, LoggedUser.UserId, LoggedUser.SessionId);
                }
            }
            catch (SqlException sqlException)
            {
                throw Helpers.DatabaseHelper.ProcessSqlException(sqlException);
            }
            catch (Exception e)
            {
                throw new DataModelException(LocalizableStrings.UnexpectedError, e);
            }
            finally
            {
                // Runs even if the server-side logoff fails, so the handler is always detached and
                // local state cleared. It must come before LoggedUser is set to null, since the
                // user object is reached through that property.
                LoggedUser.CurrentDatabaseChanged -= OnCurrentDatabaseChanged;
                LoggedUser = null;
                // Uses the captured name because LoggedUser is already null here. Any exception
                // from the try block still propagates after this entry.
                LogAuditEvent(EventLoggingPolicy.LogLogonLogoff, AppEventLoggerTypes.ET_AUDIT_SUCCESS, LocalizableStrings.LoggedOffEventLogMessage, logonName);
            }
        }

        /// <summary>
        /// Creates an open connection to the underlying repository represented by this object.
        /// </summary>
        /// <param name="sessionDispatcher"><see cref="Dispatcher"/> used to schedule asynchronous calls to the session.</param>
        /// <returns>A session object representing the underlying repository.</returns>
        /// <exception cref="AuthenticationErrorException">User has not been logged on to this database repository.</exception>
        /// <exception cref="AuthorizationErrorException">User is not authorized to access this data.</exception>
        public IDatabaseRepositorySession CreateSession(Dispatcher sessionDispatcher)
        {
            // Guarantees LoggedUser and CurrentDatabase are non-null before they are dereferenced
            // below. _dataConnectionString was built for that database at logon or on the last
            // switch.
            CheckAuthentication();
            return new DatabaseRepositorySession(sessionDispatcher, this, _dataConnectionString, LoggedUser.CurrentDatabase.DatabaseName, _loggingPolicy);
        }

        #endregion

        #region IDatabaseRepositoryEvents members

        /// <summary>
        /// Indicates whether current database repository connection represents a valid link to the underlying data.
        /// </summary>
        public bool IsDatabaseSelected()
        {
            return (LoggedUser != null) && (LoggedUser.CurrentDatabase != null);
        }

        /// <summary>
        /// Indicates whether the currently selected repository is write-enabled.
        /// </summary>
        public bool IsSelectedDatabaseWritable()
        {
            // The short-circuit ensures CurrentDatabase is non-null before IsReadOnly is read.
            return IsDatabaseSelected() && !LoggedUser.CurrentDatabase.IsReadOnly;
        }

        #endregion

        #region Implementation.

        /// <summary>
        /// Handles the event announcing that the data connection string has been changed after the user
        /// logged on successfully to a particular database.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void OnCurrentDatabaseChanged(object sender, EventArgs e)
        {
            // Rebuilt on every switch, so sessions created afterwards open the new catalog.
            // Sessions created earlier keep the string they were given.
            BuildConnectionString();
            // This handler is subscribed only on the logged user object, so sender is that
            // ILoggedUser.
            LogDatabaseSelection((ILoggedUser)sender);
        }

        /// <summary>
        /// Creates the log entry for database selection by the user.
        /// </summary>
        private void LogDatabaseSelection(ILoggedUser user)
        {
            // A null current database writes no entry.
            IDatabaseEntity database = user.CurrentDatabase;
			if ( database != null )
			{
				this.LogAuditEvent(EventLoggingPolicy.LogDatabaseSelection,
								   AppEventLoggerTypes.ET_AUDIT_SUCCESS,
								   LocalizableStrings.DatabaseChangedEventLogMessage,
								   user.LogonName,
								   database.DatabaseName,
								   database.AccessLevel.ToLocalizedString());
			}
        }

        /// <summary>
        /// Logs audit event <paramref name="mask"/> using <paramref name="logType"/>, formatting string <paramref name="format"/> and message arguments <paramref name="args"/>.
        /// </summary>
        /// <param name="mask">One of <see cref="EventLoggingPolicy"/> bit flags.</param>
        /// <param name="logType">Logging event type.</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">Object array containing zero or more objects to format.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Reviewed.")]
        private void LogAuditEvent(EventLoggingPolicy mask, AppEventLoggerTypes logType, string format, params string[] args)
        {
            // The policy check comes first, so with the flag off the logging service is never
            // looked up.
            if ((_loggingPolicy & mask) != 0)
            {
                IEventLoggingService eventLoggingService = ApplicationWideServices.Lookup<IEventLoggingService>();
                string message = String.Format(format, args);
                eventLoggingService.EventLogger.LogMessage(logType, LogCategory.ProgramLog, message);
            }
        }

        /// <summary>
        /// Builds the value of <see cref="_dataConnectionString"/>.
        /// </summary>
        private void BuildConnectionString()
        {
            // The builder keeps every other setting of the master string and only sets Initial
            // Catalog. With a current database named Cases01, the result is the master string plus
            // Initial Catalog=Cases01.
            SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder(_masterConnectionString)
                {
                    InitialCatalog = LoggedUser.CurrentDatabase.DatabaseName
                };

            _dataConnectionString = connectionStringBuilder.ConnectionString;
        }

        /// <summary>
        /// Checks whether the user has selected the repository and whether is has been authorized to access the currently selected repository.
        /// </summary>
        /// <exception cref="AuthenticationErrorException">User has not been authenticated.</exception>
        /// <exception cref="AuthorizationErrorException">User is not authorized to access this database.</exception>
        private void CheckAuthentication()
        {
            // Not logged on counts as an authentication failure. Logged on without a current
            // database counts as an authorization failure.
            if (LoggedUser == null)
            {
                throw new AuthenticationErrorException(LocalizableStrings.UserNotLoggedOnError);
            }
            if (LoggedUser.CurrentDatabase == null)
            {
                // This is a fairly difficult situation as it should not be allowed to log onto a database without being authorized.
                throw new AuthorizationErrorException(LocalizableStrings.NoCurrentDatabaseError);
            }
        }

        /// <summary>
        /// Ensures that the driver for master database supports the version of the database backing it up.
        /// </summary>
        /// <param name="databaseVersion">Version of the database.</param>
        /// <exception cref="DatabaseVersionException">The version is not supported by the driver.</exception>
        private static void EnsureDatabaseVersionSupported(Version databaseVersion)
        {
            Version supportedVersion = SupportedMasterVersion;
            // Requires an exact match: new Version("2.1") and new Version("2.1.0") are unequal
            // because their build parts are -1 and 0, so such a database is refused.
            if (databaseVersion != supportedVersion)
            {
                // The application name is looked up only on failure, to build the message.
                string appName = ApplicationWideServices.Lookup<IApplicationNameService>().ApplicationName;
                throw new DatabaseVersionException(String.Format(LocalizableStrings.UnsupportedDatabaseVersion, appName, databaseVersion, supportedVersion));
            }
        }

        #endregion
    }
}
