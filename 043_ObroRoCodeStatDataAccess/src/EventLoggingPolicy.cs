using System;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataAccess
{
    /// <summary>
    /// Specifies events that could be logged by event logger in the appropriate master database.
    /// </summary>
    /// <remarks>Any event is logged only on the successful completion of the operation.</remarks>
    [Guid("7D3EB8E0-D9ED-41AD-9129-4B0C14DFBD0A")]
    [FlagsAttribute]
    [ComVisible(true)]
    public enum EventLoggingPolicy
    {
        /// <summary>
        /// Do not log anything except for critical errors.
        /// </summary>
        None = 0,

        /// <summary>
        /// Log Invalid User Credentials (Failed Log On Event).
        /// </summary>
        LogInvalidCredentials = 1 << 0,

        /// <summary>
        /// Log Logon and Logoff events.
        /// </summary>
        LogLogonLogoff = 1 << 1,

        /// <summary>
        /// Log a database selection and deselection events.
        /// </summary>
        LogDatabaseSelection = 1 << 2,

        /// <summary>
        /// Log all events associated with a patient data access (add a new case,
        /// delete an existing case, export a case, unlock a case, execute a report,
        /// and so on).
        /// </summary>
        LogPatientDataAccess = 1 << 3,

        /// <summary>
        /// Log all events.
        /// </summary>
        LogAll = ~None,
    }
}
