using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataAccess.Abstract
{
    /// <summary>
    /// Basic information about a user of the Code-Stat CaseReview database.
    /// </summary>
    [Guid("5E49D988-17D2-42AB-9AA7-86A59999072C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IDatabaseUser
    {
        /// <summary>
        /// Gets an unique identifier of the user.
        /// </summary>
        int UserId { get; }

        /// <summary>
        /// Gets a first name of the user.
        /// </summary>
        string FirstName { get; }

        /// <summary>
        /// Gets a last name of the user.
        /// </summary>
        string LastName { get; }

        /// <summary>
        /// Gets a middle name of the user.
        /// </summary>
        string MiddleName { get; }

        /// <summary>
        /// Gets a logon name of the user.
        /// </summary>
        string LogonName { get; }

        /// <summary>
        /// Gets the user's full name.
        /// </summary>
        /// <returns>Full name of the user.</returns>
        string GetFullName();
    }
}
