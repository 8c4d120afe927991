/*
 * Holds the database connection and local cache settings as typed settings kept in a settings bag
 * under the given root key and location. The constructor creates each setting with its registry
 * value name and default, then registers it with the bag. The properties read and write through
 * those setting objects. Server, database, login and password start empty and get the built-in
 * defaults only when LoadDefaultSettings is called. ConnectionString joins the free-form options
 * setting with the four connection fields each time it is read.
 */
using System;
using System.Data.SqlClient;

using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Database.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Database
{
    internal sealed class DatabaseSettings : SettingsBag, IDatabaseSettings
    {
        /// <summary>
        /// These built-in connection values are applied only by LoadDefaultSettings, because the
        /// constructor registers the connection settings with empty defaults.
        /// </summary>
        private const string DefaultServer = "localhost\\SQLCodeStat";
        private const string DefaultDatabase = "RSMaster";
        private const string DefaultLogin = "RSUser";
        private const string DefaultPassword = "<default-password>";
        private const string DefaultConnectionOptions = "";
        public const int DefaultCaseListRefreshTimeoutInSec = 90;
        /// <summary>
        /// 200 * 1024 * 1024 = 209,715,200 bytes, which fits in int before the value is widened to
        /// long.
        /// </summary>
        private const long DefaultMaxCacheSize = 200 * 1024 * 1024; // 200 MB
        private const int DefaultMaxCachedFiles = 1000;
        /// <summary>
        /// 400 * 1024 * 1024 = 419,430,400 bytes, which still fits in int before it is widened to
        /// long.
        /// </summary>
        private const long DefaultDesiredFreeDiskSpace = 400 * 1024 * 1024; // 400 MB        

        private readonly StringSetting _server;
        private readonly StringSetting _database;
        private readonly StringSetting _userName;
        private readonly StringSetting _userPassword;
        private readonly StringSetting _connectionOptions;
        private readonly DWordSetting _caseListRefreshTimeoutInSec;
        private readonly DWordSetting _maxCachedFiles;
        private readonly QWordSetting _maxCacheSize;
        private readonly QWordSetting _desiredFreeDiskSpace;

        /// <summary>
        /// Kept as a TimeSpan, but the constructor stores only its whole-minute count (5) as the
        /// setting's default.
        /// </summary>
        private readonly TimeSpan _defaultForcedCleanupTimeout = TimeSpan.FromMinutes(5);
        private readonly DWordSetting _forcedCleanupTimeout;

        private readonly int _defaultSummaryReportDataExecutionTimeoutInSec = 90;
        private readonly DWordSetting _summaryReportDataExecutionTimeoutInSec;

        internal DatabaseSettings(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            // Create Settings Objects
            _server = new StringSetting(this, RegKeyValueNames.SqlServerInstanceKey, string.Empty);
            _database = new StringSetting(this, RegKeyValueNames.MasterDatabaseKey, string.Empty);
            _userName = new StringSetting(this, RegKeyValueNames.SqlServerUserKey, string.Empty);
            _userPassword = new StringSetting(this, RegKeyValueNames.SqlServerPassword, string.Empty, true);
            _connectionOptions = new StringSetting(this, RegKeyValueNames.ConnectionOptionsKey, DefaultConnectionOptions);

            AddSettingToBag(_server);
            AddSettingToBag(_database);
            AddSettingToBag(_userName);
            AddSettingToBag(_userPassword);
            AddSettingToBag(_connectionOptions);

            _caseListRefreshTimeoutInSec = new DWordSetting(this, RegKeyValueNames.CaseListRefreshTimeoutInSec, DefaultCaseListRefreshTimeoutInSec);
            AddSettingToBag(_caseListRefreshTimeoutInSec);

            _maxCacheSize = new QWordSetting(this, RegKeyValueNames.MaxCacheSize, DefaultMaxCacheSize);
            AddSettingToBag(_maxCacheSize);

            _maxCachedFiles = new DWordSetting(this, RegKeyValueNames.MaxCachedFiles, DefaultMaxCachedFiles);
            AddSettingToBag(_maxCachedFiles);

            _desiredFreeDiskSpace = new QWordSetting(this, RegKeyValueNames.DesiredFreeDiskSpace, DefaultDesiredFreeDiskSpace);
            AddSettingToBag(_desiredFreeDiskSpace);

            _forcedCleanupTimeout = new DWordSetting(this, RegKeyValueNames.CleanUpTimeout, (int)_defaultForcedCleanupTimeout.TotalMinutes);
            AddSettingToBag(_forcedCleanupTimeout);

            _summaryReportDataExecutionTimeoutInSec = new DWordSetting(this, RegKeyValueNames.SummaryReportDataExecutionTimeoutInSec, _defaultSummaryReportDataExecutionTimeoutInSec);
            AddSettingToBag(_summaryReportDataExecutionTimeoutInSec);
        }

        /// <summary>
        /// Overwrites server, database, login and password with the built-in defaults through the
        /// property setters, so the non-empty checks apply. Connection options and the cache and
        /// timeout settings are left as they are.
        /// </summary>
        public void LoadDefaultSettings()
        {
            Server = DefaultServer;
            Database = DefaultDatabase;
            UserName = DefaultLogin;
            UserPassword = DefaultPassword;
        }

        public string ConnectionString
        {
            get
            {
                // The builder starts from the stored options string, then sets server, database
                // and credentials, which replace any matching keywords in the options. Integrated
                // security is always forced off. For example, options "Connect Timeout=30;Initial
                // Catalog=X" with Database "RSMaster" give a string with Connect Timeout=30 and
                // Initial Catalog=RSMaster.
                var builder = new SqlConnectionStringBuilder(ConnectionOptions)
                {
                    DataSource = Server,
                    IntegratedSecurity = false,
                    InitialCatalog = Database,
                    UserID = UserName,
                    Password = UserPassword
                };

                return builder.ConnectionString;
            }
        }

        public string Server
        {
            get { return _server.StringValue; }
            set
            {
                // Rejects both null and empty strings with ArgumentNullException. Database and
                // UserName do the same, while UserPassword accepts any value.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }
                _server.Value = value;
            }
        }

        public string Database
        {
            get { return _database.StringValue; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }
                _database.Value = value;
            }
        }

        public string UserName
        {
            get { return _userName.StringValue; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }
                _userName.Value = value;
            }
        }

        public string UserPassword
        {
            get { return _userPassword.StringValue; }
            set
            {
                _userPassword.Value = value;
            }
        }

        /// <summary>
        /// Private and read-only, so the options string is used only by ConnectionString and has no
        /// setter here.
        /// </summary>
        private string ConnectionOptions
        {
            get { return _connectionOptions.StringValue; }
        }

        public int CaseListRefreshTimeoutInSec
        {
            get { return _caseListRefreshTimeoutInSec.DWordValue; }
            set { _caseListRefreshTimeoutInSec.Value = value; }
        }

        public int MaxCachedFiles
        {
            get { return _maxCachedFiles.DWordValue; }
            set { _maxCachedFiles.Value = value; }
        }

        public long MaxCacheSize
        {
            get { return _maxCacheSize.QWordValue; }
            set { _maxCacheSize.Value = value; }
        }

        public long DesiredFreeDiskSpace
        {
            get { return _desiredFreeDiskSpace.QWordValue; }
            set { _desiredFreeDiskSpace.Value = value; }
        }

        /// <summary>
        /// Stored as an integer count of minutes. The setter truncates fractions, so 90 seconds is
        /// stored as 1 and reads back as one minute.
        /// </summary>
        public TimeSpan ForcedCleanupTimeout
        {
            get
            {
                return TimeSpan.FromMinutes(_forcedCleanupTimeout.DWordValue);
            }
            set
            {
                _forcedCleanupTimeout.Value = (int)value.TotalMinutes;
            }
        }

        public int SummaryReportDataExecutionTimeoutInSec
        {
            get { return _summaryReportDataExecutionTimeoutInSec.DWordValue; }
            set { _summaryReportDataExecutionTimeoutInSec.Value = value; }
        }
    }
}
