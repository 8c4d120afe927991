/*
 * Logs on to the case databases through the repository that the DatabaseServer fixture creates,
 * and checks the master database's bookkeeping directly with SQL. SessionCount reads the row count
 * of dbo.sessions. This lets a test see log-on add a session row, and see log-off or a failed
 * log-on leave none. The first test grants a user two databases and walks the logged-user view
 * through switching databases and opening a session. The second test checks the refusals for a
 * wrong password and for a changed master-database version. It restores the version in a finally
 * block, so later tests on the same server can still log on.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using ObroRo.CodeStatDataAccess;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataAccess.Exceptions;
using ObroRo.Interop.LifenetInterfaceDefs;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// Log-on to the case databases through the master database (043's DatabaseRepository, created as CodeStat's
    /// Program does, on the master-database settings), against the SQL Server stand-in.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class MasterDatabaseTests : DatabaseTests
    {
        public MasterDatabaseTests(DatabaseServer server) : base(server)
        {
        }

        private int SessionCount()
        {
            // The Sql helper returns text, hence Trim and int.Parse on the count.
            return int.Parse(_server.Sql(_server.MasterDatabase, "SELECT count(*) FROM dbo.sessions").Trim());
        }

        [Fact]
        public void LogOnGivesTheUserAndDatabasesAndLogOffEndsTheSession()
        {
            _server.AddUser("reviewer", "reviewer's password", (int)DatabaseAccessLevel.ReadOnly, "archive", _server.CaseDatabase);
            // The second argument supplies the value for the :'cases' placeholder, so only the row
            // for the case database's id is updated.
            _server.Sql(_server.MasterDatabase, "UPDATE dbo.userdatabases SET user_role_id = 1 WHERE database_id = (SELECT database_id FROM dbo.databases WHERE database_name = :'cases')",
                "cases=" + _server.CaseDatabase);
            var repository = _server.CreateRepository();

            repository.LogOn("reviewer", "reviewer's password");

            ILoggedUser user = repository.LoggedUser;
            Assert.Equal("reviewer", user.LogonName);
            Assert.Equal("Test", user.FirstName);
            // Log-on writes exactly one session row.
            Assert.Equal(1, SessionCount());
            var databases = user.Databases.Cast<IDatabaseEntity>().ToDictionary(d => d.DatabaseName);
            // The two databases are archive and the case database, both granted in AddUser.
            Assert.Equal(2, databases.Count);
            Assert.True(databases["archive"].IsDefault);
            Assert.True(databases["archive"].IsReadOnly);
            Assert.Equal(DatabaseAccessLevel.Administrator, databases[_server.CaseDatabase].AccessLevel);
            Assert.Same(databases["archive"], user.CurrentDatabase);
            // Writability follows the current database, which log-on set to the default, read-only
            // archive.
            Assert.False(repository.IsSelectedDatabaseWritable());

            user.CurrentDatabase = databases[_server.CaseDatabase];
            Assert.True(repository.IsSelectedDatabaseWritable());
            // CurrentDispatcher gives the test thread's dispatcher. The session opens on the case
            // database that was just made current.
            var session = repository.CreateSession(Dispatcher.CurrentDispatcher);
            Assert.Equal(_server.CaseDatabase, session.DatabaseName);
            Assert.Equal(CaseStorageType.EMS, session.StorageType);

            repository.LogOff();
            Assert.Null(repository.LoggedUser);
            // Log-off removes the session row as well as the logged user.
            Assert.Equal(0, SessionCount());
        }

        [Fact]
        public void LogOnIsRefusedForAWrongPasswordAndAnUnsupportedMasterDatabase()
        {
            var repository = _server.CreateRepository();

            // UserName is the fixture's own login, so the only thing wrong is the password.
            Assert.Throws<AuthenticationErrorException>(() => repository.LogOn(_server.UserName, "not the password"));
            Assert.Null(repository.LoggedUser);
            Assert.Equal(0, SessionCount());

            _server.Sql(_server.MasterDatabase, "UPDATE dbo.databaseinformation SET databaseversion = '10.1.0.3'");
            try
            {
                Assert.Throws<DatabaseVersionException>(() => repository.LogOn(_server.UserName, _server.UserPassword));
                Assert.Null(repository.LoggedUser);
            }
            finally
            {
                _server.Sql(_server.MasterDatabase, "UPDATE dbo.databaseinformation SET databaseversion = '10.1.0.4'");
            }
        }
    }
}
