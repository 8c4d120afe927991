using System;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataAccess
{
    /// <summary>
    /// Database access level for the Logged User.
    /// </summary>
    [Guid("1369D5A4-B0B9-46B8-A0EC-A2DC6F83D369")]
    [ComVisible(true)]
    public enum DatabaseAccessLevel
    {
        /// <summary>
        /// Undefined Access Level
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Administrator can Read and Write and maintain the Database.
        /// </summary>
        Administrator = 0x01,

        /// <summary>
        /// Read and Write are allowed. Database can not be repaired.
        /// </summary>
        ReadWrite = 0x02,

        /// <summary>
        /// Only Read is allowed
        /// </summary>
        ReadOnly = 0x04
    }
}
