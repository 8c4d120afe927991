using System;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataAccess
{
    /// <summary>
    /// The State of the Lock for the Case in the Repository.
    /// </summary>
    [Guid("E69F5B3B-89CE-4185-9F84-5F532A2ADF5B")]
    [ComVisible(true)]
    public enum CaseLockState
    {
        /// <summary>
        /// Case in the Repository is not locked.
        /// </summary>
        NotLocked = 0,

        /// <summary>
        /// Case in the Repository is locked and can be unlocked by the current user.
        /// </summary>
        CanBeUnlocked = 1,

        /// <summary>
        /// Case in the Repository is locked and can not be unlocked by the current user.
        /// </summary>
        NoRightsToUnlock = 2,
    }
}
