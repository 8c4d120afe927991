using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Threading;
using Microsoft.Win32;
using ObroRo.CodeStatDataAccess;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;
using ObroRo.LifeNetSettings.Abstract;
using Xunit;
using ConfigurationManager = ObroRo.LifeNetSettings.ConfigurationManager;

namespace ObroRo.Tests
{
    /// <summary>
    /// The SQL Server stand-in (stubs/SqlServer) for the database tests (an xunit class fixture): start.sh on a free
    /// port with a fresh login, master database and case database; a test user added with plain SQL, who may open
    /// the case database read-write; 024's master-database settings of the main program (context CodeStat) pointed
    /// at it as the program reads them. Dispose stops the front, drops what was made and puts the settings back as they were.
    /// </summary>
    public sealed class DatabaseServer : IDisposable
    {
        private const string MasterDatabaseBranch = @"SOFTWARE\ObroRo\Resuscitation Suite\10.1\CodeStatReviewer\MasterDatabase";
        private static readonly string[] SettingNames = { "SQL Server", "Master Database", "User Name", "Password" };

        private readonly string _scripts;
        private readonly string _login;
        private readonly object[] _previousSettings;

        /// <summary>
        /// The program registers its services once. 043's file cache keeps the temporary folder of the services it
        /// first met for the life of the process, and a later services' temporary files manager deletes the folders
        /// of services that are gone; so the database tests share this one instance, alive for the whole run.
        /// </summary>
        public static readonly StandardCodeStatServices Services = new StandardCodeStatServices("CodeStat", string.Empty, ApplicationContext.CodeStat);

        private readonly List<DatabaseRepository> _repositories = new List<DatabaseRepository>();

        public DatabaseServer()
        {
            _scripts = FindScripts();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            string suffix = Guid.NewGuid().ToString("N").Substring(0, 12);
            _login = "codestat_" + suffix;
            string loginPassword = Guid.NewGuid().ToString("N");
            MasterDatabase = "master_" + suffix;
            CaseDatabase = "cases_" + suffix;
            UserName = "tester";
            UserPassword = Guid.NewGuid().ToString("N");

            try
            {
                Run(Path.Combine(_scripts, "start.sh"), Quote(Port.ToString()) + " " + Quote(_login) + " " + Quote(loginPassword) + " " + Quote(MasterDatabase) + " " + Quote(CaseDatabase), null);
                AddUser(UserName, UserPassword, 2, CaseDatabase);
            }
            catch
            {
                Stop();
                throw;
            }

            using (var key = Registry.LocalMachine.OpenSubKey(MasterDatabaseBranch))
            {
                _previousSettings = SettingNames.Select(name => key?.GetValue(name)).ToArray();
            }
            var settings = new ConfigurationManager().GetConfiguration(ApplicationContext.CodeStat).FeatureSpecificSettings.MasterDatabase;
            settings.Server = "127.0.0.1," + Port;
            settings.Database = MasterDatabase;
            settings.UserName = _login;
            settings.UserPassword = loginPassword;
            settings.Save();
        }

        public int Port { get; private set; }

        public string MasterDatabase { get; private set; }

        public string CaseDatabase { get; private set; }

        /// <summary>The test user's log-on name and password (for DatabaseRepository.LogOn).</summary>
        public string UserName { get; private set; }

        public string UserPassword { get; private set; }

        /// <summary>
        /// Runs SQL in a database of the stand-in as the PostgreSQL superuser and gives psql's unaligned output.
        /// Each variable "name=value" is a psql variable: write the value as :'name' in the SQL.
        /// </summary>
        public string Sql(string database, string sql, params string[] variables)
        {
            string arguments = "psql -X -q -At -v ON_ERROR_STOP=1 -d " + Quote(database) + string.Concat(variables.Select(v => " -v " + Quote(v)));
            return Environment.UserName == "root"
                ? Run("runuser", "-u postgres -- " + arguments, sql)
                : Run("sudo", "-u postgres " + arguments, sql);
        }

        /// <summary>Adds a user of the master database who may open the given case databases at an access level (DatabaseAccessLevel), the first by default.</summary>
        public void AddUser(string logonName, string password, int accessLevel, params string[] databases)
        {
            Sql(MasterDatabase,
                "INSERT INTO dbo.users (logon_name, password_hash, first_name, last_name) VALUES (:'logon', crypt(:'password', gen_salt('bf')), 'Test', 'User');",
                "logon=" + logonName, "password=" + password);
            for (int i = 0; i < databases.Length; i++)
            {
                Sql(MasterDatabase,
                    "INSERT INTO dbo.databases (database_name) SELECT :'database' WHERE NOT EXISTS (SELECT 1 FROM dbo.databases WHERE database_name = :'database');\n" +
                    "INSERT INTO dbo.userdatabases (user_id, database_id, user_role_id, is_default)\n" +
                    "SELECT u.user_id, d.database_id, :'level'::integer, :'default'::boolean FROM dbo.users u, dbo.databases d\n" +
                    "WHERE u.logon_name = :'logon' AND d.database_name = :'database';",
                    "logon=" + logonName, "database=" + databases[i], "level=" + accessLevel, "default=" + (i == 0));
            }
        }

        /// <summary>A repository as CodeStat/Program.cs creates it: on the program's master-database settings, logging all.</summary>
        public DatabaseRepository CreateRepository()
        {
            var masterDatabase = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.MasterDatabase;
            return new DatabaseRepository(masterDatabase.ConnectionString, EventLoggingPolicy.LogAll);
        }

        /// <summary>A session of the case database for the test user, as the program makes one; <see cref="LogOffSessions"/> logs it off.</summary>
        public IDatabaseRepositorySession OpenSession()
        {
            DatabaseRepository repository = CreateRepository();
            repository.LogOn(UserName, UserPassword);
            _repositories.Add(repository);
            return repository.CreateSession(Dispatcher.CurrentDispatcher);
        }

        public void LogOffSessions()
        {
            _repositories.ForEach(repository => repository.LogOff());
            _repositories.Clear();
        }

        public void Dispose()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(MasterDatabaseBranch, true))
            {
                for (int i = 0; i < SettingNames.Length; i++)
                {
                    if (_previousSettings[i] == null)
                    {
                        key.DeleteValue(SettingNames[i], false);
                    }
                    else
                    {
                        key.SetValue(SettingNames[i], _previousSettings[i]);
                    }
                }
            }
            new ConfigurationManager().GetConfiguration(ApplicationContext.CodeStat).FeatureSpecificSettings.MasterDatabase.Reload();
            Stop();
        }

        /// <summary>Drops the databases and the login, then stops the front (and the cluster, where start.sh started it).</summary>
        private void Stop()
        {
            try
            {
                Sql("postgres", "DROP DATABASE IF EXISTS :\"master\" WITH (FORCE);\nDROP DATABASE IF EXISTS :\"cases\" WITH (FORCE);\nDROP ROLE IF EXISTS :\"login\";",
                    "master=" + MasterDatabase, "cases=" + CaseDatabase, "login=" + _login);
            }
            finally
            {
                Run(Path.Combine(_scripts, "stop.sh"), Quote(Port.ToString()), null);
            }
        }

        private static string FindScripts()
        {
            for (var directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); directory != null; directory = directory.Parent)
            {
                string scripts = Path.Combine(directory.FullName, "stubs", "SqlServer");
                if (File.Exists(Path.Combine(scripts, "start.sh")))
                {
                    return scripts;
                }
            }
            throw new DirectoryNotFoundException("stubs/SqlServer/start.sh not found above " + AppDomain.CurrentDomain.BaseDirectory);
        }

        private static string Quote(string argument)
        {
            return "\"" + argument.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        private static string Run(string file, string arguments, string input)
        {
            var start = new ProcessStartInfo(file, arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                process.StandardInput.Write(input ?? string.Empty);
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException(file + " " + arguments + " failed (" + process.ExitCode + "): " + error.Result);
                }
                return output;
            }
        }
    }

    /// <summary>
    /// A database test class: the stand-in its fixture, the program's services registered for each test, and the
    /// sessions a test opened logged off after it.
    /// </summary>
    public abstract class DatabaseTests : IClassFixture<DatabaseServer>, IDisposable
    {
        protected readonly DatabaseServer _server;

        protected DatabaseTests(DatabaseServer server)
        {
            _server = server;
            DatabaseServer.Services.RegisterAll();
        }

        public virtual void Dispose()
        {
            _server.LogOffSessions();
            new DefaultServices().RegisterAll();
        }
    }
}
