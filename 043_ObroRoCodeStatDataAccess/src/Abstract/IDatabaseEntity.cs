using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel;

namespace ObroRo.CodeStatDataAccess.Abstract
{
    /// <summary>
    /// Basic information about the Code-Stat CaseReview database.
    /// </summary>
    [Guid("D6C555AB-110A-404D-89EB-085CF063FA27")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IDatabaseEntity
    {
        /// <summary>
        /// Gets the Id of the database owned by the Repository.
        /// </summary>
        /// <remarks>This is a <b>unique</b> indentifier.</remarks>
        int DatabaseId { get; }

        /// <summary>
        /// Gets Name of the Database.
        /// </summary>
        string DatabaseName { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is a default database.
        /// </summary>
        bool IsDefault { get; }

        /// <summary>
        /// Gets the access level to the database for the Logged User.
        /// </summary>
        DatabaseAccessLevel AccessLevel { get; }

        /// <summary>
        /// Gets a value indicating whether the logged user can modify the database (Read and Write).
        /// </summary>
        bool IsReadOnly { get; }
    }
}
