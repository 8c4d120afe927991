/*
 * Edits a database settings store through private copies of its server, database, user and
 * password values, so the store changes only when SaveChanges runs and RollbackChanges can reload
 * the copies from it. Each property setter flags pending changes. The indexer gives per-field
 * validation messages, which IsConnectionSpecified combines to enable the Test command.
 * LookupServers enumerates SQL Server instances on a BackgroundWorker, refills Servers when it
 * completes and then preselects the stored server. TestConnection opens a connection with the
 * edited values and reports the outcome through TestCompleted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Linq;
using ObroRo.Common.Presentation.Resources;
using ObroRo.Common.Presentation.Helpers;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Database.Abstract;

namespace ObroRo.Common.Presentation.Controls.DataStorageConnection
{
    public class ConnectionSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised at the end of every TestConnection call, on the thread that ran it; the args
        /// carry a null Error on success.
        /// </summary>
        public event EventHandler<TestCompletedEventArgs> TestCompleted;

        #region Temporary DB settings

        // The view model is working on local fields for dirty/undo/rollback operations
        //   The underlying storage must only be made persistent via SaveChanges()

        private readonly IDatabaseSettings _connectionSettings;

        private bool _hasPendingChanges;
        private string _serverName;
        private string _databaseName;
        private string _userName;
        private string _userPassword;
        private string _confirmPassword;

        private bool _isDeploymentMode;

        #endregion

        #region Server lookup

        /// <summary>
        /// Keeps the server enumeration off the calling thread; while it is busy,
        /// CanDiscoverServers returns false, so lookups cannot overlap.
        /// </summary>
        private readonly BackgroundWorker _serversLookupWorker;
        /// <summary>
        /// Filled only by OnServersLookupCompleted; views see it through the read-only wrapper
        /// returned by Servers, which reflects every change made here.
        /// </summary>
        private readonly ObservableCollection<string> _servers;
        private readonly ReadOnlyObservableCollection<string> _serversReadOnly;

        #endregion

        private bool _showAdvancedSettings;

        public ConnectionSettingsViewModel(IDatabaseSettings connectionSettings)
            : base(String.Empty)
        {
            if (null == connectionSettings)
            {
                throw new ArgumentNullException("connectionSettings");
            }

            _servers = new ObservableCollection<string>();
            _serversReadOnly = new ReadOnlyObservableCollection<string>(_servers);

            _connectionSettings = connectionSettings;

            // The local copies start as the persisted values, so nothing counts as pending until a
            // setter changes one of them.
            _serverName = _connectionSettings.Server;
            _databaseName = _connectionSettings.Database;
            _userName = _connectionSettings.UserName;
            _userPassword = _connectionSettings.UserPassword;
            // The confirmation starts equal to the stored password, so the ConfirmPassword rule
            // reports no mismatch before the user types anything.
            _confirmPassword = _connectionSettings.UserPassword;

            _hasPendingChanges = false;

            // Switches the store to its defaults; the check below compares the copies, which still
            // hold the loaded values, against those defaults.
            _connectionSettings.LoadDefaultSettings();

            //Display advanced settings in case of custom and unknown settings
            if ((Server   != _connectionSettings.Server)     ||
                (Database != _connectionSettings.Database)   ||
                (UserName != _connectionSettings.UserName)   ||
                (UserPassword != _connectionSettings.UserPassword))
            {
                // Any field that differs from its default opens the advanced section; assigning
                // true never reaches the rollback in that setter.
                ShowAdvancedSettings = true;

                //restore custom and NOT unsaved user setting here
                _connectionSettings.Reload();
            }

            _serversLookupWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            _serversLookupWorker.DoWork += OnServersLookupDoWork;
            _serversLookupWorker.RunWorkerCompleted += OnServersLookupCompleted;

            // LookupServers is enabled only while the worker is idle and no cancellation is
            // pending.
            LookupServers = new DelegateCommand(DiscoverServers, CanDiscoverServers);
            // Test is enabled only while IsConnectionSpecified finds no validation message.
            Test = new DelegateCommand(TestConnection, () => IsConnectionSpecified);
        }

        #region Public interface

        public ReadOnlyObservableCollection<string> Servers { get { return _serversReadOnly; } }

        public bool IsDeploymentMode
        {
            get { return _isDeploymentMode; }
            set
            {
                if (_isDeploymentMode == value)
                {
                    return;
                }

                _isDeploymentMode = value;
                NotifyPropertyChanged("IsDeploymentMode");
            }
        }

        public string Server
        {
            get { return _serverName; }
            set
            {
                // Equal values return early, so assigning the same text neither raises
                // PropertyChanged nor marks the settings as changed; the other string setters
                // follow the same pattern.
                if (value == _serverName)
                {
                    return;
                }

                _serverName = value;
                HasPendingChanges = true;

                NotifyPropertyChanged("Server");
            }
        }

        public string UserName
        {
            get { return _userName; }
            set
            {
                if (value == _userName)
                {
                    return;
                }

                _userName = value;
                HasPendingChanges = true;

                NotifyPropertyChanged("UserName");
            }
        }

        public string UserPassword
        {
            get { return _userPassword; }
            set
            {
                if (value == _userPassword)
                {
                    return;
                }

                _userPassword = value;
                HasPendingChanges = true;

                NotifyPropertyChanged("UserPassword");
            }
        }

        [DependsOnProperty("UserPassword")]
        public string ConfirmPassword
        {
            get { return _confirmPassword; }
            set
            {
                if (value == _confirmPassword)
                {
                    return;
                }

                _confirmPassword = value;
                HasPendingChanges = true;

                NotifyPropertyChanged("ConfirmPassword");
            }
        }

        public string Database
        {
            get { return _databaseName; }
            set
            {
                if (value == _databaseName)
                {
                    return;
                }

                _databaseName = value;
                HasPendingChanges = true;

                NotifyPropertyChanged("Database");
            }
        }

        [DependsOnProperty("UserName")]
        [DependsOnProperty("Server")]
        [DependsOnProperty("Database")]
        [DependsOnProperty("ConfirmPassword")]
        [DependsOnProperty("UserPassword")]
        public bool IsConnectionSpecified
        {
            get
            {
                // True when each checked field's validation message is null or empty, meaning
                // nothing is invalid. "Server" has no case in the indexer, so it always yields
                // null and never blocks. UserPassword is checked only through the ConfirmPassword
                // match.
                return String.IsNullOrEmpty(this["Server"]) &&
                        String.IsNullOrEmpty(this["UserName"]) &&
                        String.IsNullOrEmpty(this["Database"]) &&
                        String.IsNullOrEmpty(this["ConfirmPassword"]);
            }
        }

        public bool ShowAdvancedSettings
        {
            get { return _showAdvancedSettings; }
            set
            {
                if (_showAdvancedSettings == value)
                {
                    return;
                }

                _showAdvancedSettings = value;

                // In case of hiding advanced settings rollback changes
                //   to avoid leaving them incomplete
                if (!value)
                {
                    // Hiding the section restores database, user and passwords from the store but
                    // keeps the edited server name.
                    RollbackChanges(rollbackServerName: false);
                }

                NotifyPropertyChanged("ShowAdvancedSettings");
            }
        }

        /// <summary>
        /// Reloads the local copies from the store's current values and raises PropertyChanged for
        /// each restored field.
        /// </summary>
        public void RollbackChanges(bool rollbackServerName = true)
        {
            if (rollbackServerName)
            {
                _serverName = _connectionSettings.Server;
                NotifyPropertyChanged("Server");
            }

            _databaseName = _connectionSettings.Database;
            _userName = _connectionSettings.UserName;
            _userPassword = _connectionSettings.UserPassword;
            _confirmPassword = _connectionSettings.UserPassword;

            // Pending changes are recomputed from the server name alone. For example, if Server
            // was edited from "A" to "B" and rollbackServerName is false, the flag stays true;
            // otherwise it becomes false.
            HasPendingChanges = (_serverName != _connectionSettings.Server);

            NotifyPropertyChanged("Database");
            NotifyPropertyChanged("UserName");
            NotifyPropertyChanged("UserPassword");
            NotifyPropertyChanged("ConfirmPassword");
        }

        public void SaveChanges()
        {
            // Starts the store from its defaults, then overwrites the four edited values and
            // persists them; ConfirmPassword is never written.
            _connectionSettings.LoadDefaultSettings();

            _connectionSettings.Server = _serverName;
            _connectionSettings.Database = _databaseName;
            _connectionSettings.UserName = _userName;
            _connectionSettings.UserPassword = _userPassword;

            _connectionSettings.Save();
            // After saving, the store matches the local copies, so nothing is pending.
            HasPendingChanges = false;
        }

        public bool HasPendingChanges
        {
            get { return _hasPendingChanges; }
            // Only the property setters, RollbackChanges and SaveChanges change the flag, and it
            // notifies only on a real transition.
            private set
            {
                if (value == _hasPendingChanges)
                {
                    return;
                }

                _hasPendingChanges = value;
                NotifyPropertyChanged("HasPendingChanges");
            }
        }

        public DelegateCommand Test { get; private set; }

        #endregion

        #region ViewModelBase

        public override string this[string columnName]
        {
            get
            {
                // Returns null when a column is valid or has no rule; "Server", "UserPassword" and
                // any other name fall through to null.
                switch (columnName)
                {
                    case "UserName":
                        return DataStorageValidationHelper.ValidateUserName(UserName);

                    case "Database":
                        return DataStorageValidationHelper.ValidateDatabaseName(Database);

                    case "ConfirmPassword":
                        // A mismatch is reported on ConfirmPassword only, so the password field
                        // itself shows no message.
                        if (UserPassword != ConfirmPassword)
                        {
                            return LocalizableStrings.PasswordsDoNotMatch;
                        }
                        break;
                }

                return null;
            }
        }

        #endregion

        #region Discover server instances

        public DelegateCommand LookupServers { get; private set; }

        private void DiscoverServers()
        {
            // Rejects direct invocation while a lookup is still running, before RunWorkerAsync
            // would fail on a busy worker.
            if (!CanDiscoverServers())
            {
                throw new NotSupportedException();
            }

            _serversLookupWorker.RunWorkerAsync();
        }

        private bool CanDiscoverServers()
        {
            return !_serversLookupWorker.IsBusy && !_serversLookupWorker.CancellationPending;
        }

        /// <summary>
        /// Runs on the worker thread, so it touches no instance state and hands its list back
        /// through e.Result.
        /// </summary>
        private static void OnServersLookupDoWork(object sender, DoWorkEventArgs e)
        {
            DataTable serversEnumerationResult = null;

            try
            {
                serversEnumerationResult = SqlDataSourceEnumerator.Instance.GetDataSources();
            }
            //On Failure: pass the error on to the completion handler
            catch (Exception)
            {
                // Rethrown so RunWorkerCompleted receives it in e.Error, logs it and leaves the list
                // and Server as they were.
                throw;
            }

            // Turns each enumerated row into a display name: ServerName alone when InstanceName is
            // DBNull or empty, otherwise server, backslash and instance. For example, "HOST1" with
            // "INST1" gives "HOST1\INST1".
            var result = serversEnumerationResult.Rows
                                                    .Cast<DataRow>()
                                                    .Select(row => new { Row = row,
                                                                         ServerName = (string)row["ServerName"] })
                                                    .Select(a => new { A = a,
                                                                       InstanceName = Convert.IsDBNull(a.Row["InstanceName"]) ? string.Empty :
                                                                                                                               (string)a.Row["InstanceName"] })
                                                    .Select(a => string.IsNullOrEmpty(a.InstanceName) ? a.A.ServerName :
                                                                                                    a.A.ServerName + "\\" + a.InstanceName)
                                                    .ToList();
            e.Result = result;
        }

        /// <summary>
        /// Replaces the server list with the new results only when the lookup succeeded.
        /// </summary>
        private void OnServersLookupCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (null != e.Error)
            {
                ApplicationWideServices.Lookup<IEventLoggingService>()
                                                      .EventLogger
                                                      .LogError(e.Error, LogCategory.None);
                return;
            }

            // The cast holds because DoWork stores a List<string> in e.Result whenever it finishes
            // without an error.
            var foundServers = (IList<string>) e.Result;

            // Cleared first, so repeated lookups do not pile up duplicate entries.
            _servers.Clear();

            foreach (var foundServer in foundServers)
            {
                _servers.Add(foundServer);
            }

            //Select from the drop-down the default value for Server
            //  Note: The local machine is identified by 'localhost' in app.config

            if (!string.IsNullOrEmpty(_connectionSettings.Server))
            {
                // "localhost" in the stored name is swapped for the machine name so it can match
                // what the enumeration reports.
                var defaultServer = _connectionSettings.Server.Replace("localhost", Environment.MachineName);

                // The comparison ignores case, and a match keeps the stored spelling: stored
                // "localhost\INST1" on machine "PC1" matches a found "pc1\INST1", and Server stays
                // "localhost\INST1". With no match, the first found server is selected, or null
                // when none were found. Going through the setter marks changes as pending when the
                // value differs.
                Server = _servers.Any(s => s.ToLower() == defaultServer.ToLower()) ? _connectionSettings.Server
                                                                                    : _servers.FirstOrDefault();
            }

            // The worker is no longer busy here, so the command re-queries its state and the
            // lookup can be started again.
            LookupServers.RaiseCanExecuteChanged();
        }

        #endregion

        #region Test connection

        /// <summary>
        /// Blocks the caller until the connection attempt and the query finish.
        /// </summary>
        private void TestConnection()
        {
            //Copy handler to a local variable in order to be thread-safe
            var testConnectionCompleted = TestCompleted;
            Exception testConnectionFailure = null;

            try
            {
                // Uses SQL Server authentication with the edited user and password, with
                // integrated security turned off.
                var connectionStringBuilder = new SqlConnectionStringBuilder()
                                    {
                                        DataSource = Server,
                                        IntegratedSecurity = false,
                                        InitialCatalog = Database,
                                        UserID = UserName,
                                        Password = UserPassword
                                    };

                using (var connection = new SqlConnection(connectionStringBuilder.ConnectionString))
                {
                    // A failure to open, like any later exception, is caught below and reported
                    // instead of thrown.
                    connection.Open();

                    var command = connection.CreateCommand();
                    // Looks for a stored procedure named LogOn ('p' is the stored-procedure type
                    // in sys.objects). ExecuteScalar returns null when no row matches, and that is
                    // treated as the wrong database.
                    command.CommandText = "SELECT * FROM SYS.OBJECTS WHERE TYPE = 'p' AND NAME = 'LogOn'";
                    command.CommandType = CommandType.Text;

                    if (null == command.ExecuteScalar())
                    {
                        throw new InvalidOperationException(string.Format(LocalizableStrings.WrongDBStorageName, Database));
                    }
                }
            }
            catch (Exception ex)
            {
                // The caught exception becomes the event's Error; a null Error means the test
                // passed.
                testConnectionFailure = ex;
            }

            // With no subscribers, the result is dropped.
            if (null != testConnectionCompleted)
            {
                testConnectionCompleted(this, new TestCompletedEventArgs(testConnectionFailure));
            }
        }

        #endregion
    }

} /* ObroRo.Common.Presentation.Controls.DataStorageConnection */
