using System;

namespace ObroRo.CodeStatDataAccess.Abstract
{
    /// <summary>
    /// Case notifications raised by a database repository session. CaseSaveFailed fires before Save
    /// throws, and each subscriber is invoked only once. NewCaseCreated follows CreateNewCase.
    /// </summary>
    public interface IDatabaseRepositorySessionEvents
    {
        /// <summary>
        /// Raised when the case is saved after local modification.
        /// </summary>
        event EventHandler<CaseSavedEventArgs> CaseSaved;

        /// <summary>
        /// Raised when the case is unlocked by the repository session.
        /// </summary>
        event EventHandler<CaseUnlockedEventArgs> CaseUnlocked;

        /// <summary>
        /// Raised when the Save operation failed because of concurrent modification by another user.
        /// The <b>Save</b> operation throws an exception after the event. All the event subscribers are invoked only once.
        /// </summary>
        event EventHandler<CaseSaveFailedEventArgs> CaseSaveFailed;

        /// <summary>
        /// Raised when the case is deleted.
        /// </summary>
        event EventHandler<CaseDeletedEventArgs> CaseDeleted;

        /// <summary>
        /// Raised when the case is loaded from the database.
        /// </summary>
        event EventHandler<CaseLoadedEventArgs> CaseLoaded;

        /// <summary>
        /// Raised when a new case is created by the session (by <see cref="IDatabaseRepositorySession.CreateNewCase"/> method).
        /// </summary>
        event EventHandler<NewCaseCreatedEventArgs> NewCaseCreated;
    }
}
