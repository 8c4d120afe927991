using System.Runtime.InteropServices;
using System.Windows.Threading;

namespace ObroRo.CodeStatDataAccess.Abstract
{
    /// <summary>
    ///  Provides access to the databases of Code-Stat cases.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("C0569008-7159-4C19-9D33-1FAAEC6B988D")]
    [ComVisible(true)]
    public interface IDatabaseRepository : IDatabaseRepositoryEvents
    {
        /// <summary>
        /// Gets the logged user and provides an access to Databases.
        /// </summary>
        ILoggedUser LoggedUser { get; }

        /// <summary>
        /// Authorize the user - logon to the repository.
        /// This method must be successfully invoked before any other method.
        /// </summary>
        /// <param name="userName">The logon name.</param>
        /// <param name="password">The password.</param>
        void LogOn(string userName, string password);

        /// <summary>
        /// Logoff the user and close the databases repository.
        /// </summary>
        void LogOff();

        /// <summary>
        /// Determines whether a database has been selected after log on or there is only one database in the repository.
        /// </summary>
        /// <returns><b>true</b> if the database is selected; otherwise <b>false</b>.</returns>
        bool IsDatabaseSelected();

        /// <summary>
        /// Determines whether the selected database is writable (back up is allowed).
        /// </summary>
        /// <returns>
        /// <b>true</b> if no database is selected or the database is selected and it is allowed to write into this database; otherwise <b>false</b>.
        /// </returns>
        /// <seealso cref="IDatabaseRepository.IsDatabaseSelected"/>
        bool IsSelectedDatabaseWritable();

        /// <summary>
        /// Creates a new session within which the database access is performed.
        /// </summary>
        /// <param name="sessionDispatcher">Dispatcher for a separate thread access for session objects</param>
        /// <returns>A new session for the selected database.</returns>
        IDatabaseRepositorySession CreateSession(Dispatcher sessionDispatcher);
    }
}
