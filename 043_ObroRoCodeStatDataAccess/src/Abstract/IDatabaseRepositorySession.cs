using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;

namespace ObroRo.CodeStatDataAccess.Abstract
{
    /// <summary>
    /// Provide an access to read\write cases from\to the database.
    /// </summary>
    [Guid("5B55C7EE-D9F3-4E53-8788-C8767C9D9862")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDatabaseRepositorySession : IRepositorySession, IDatabaseRepositorySessionEvents
    {
        /// <summary>
        /// Gets the name of the database.
        /// </summary>
        /// <remarks>Same as <see cref="IDatabaseEntity.DatabaseName"/>.</remarks>
        string DatabaseName { get; }

        /// <summary>
        /// Determines whether the current user is authorized to perform a specific task, which requires access levels <paramref name="requestedLevel"/>.
        /// </summary>
        /// <param name="requestedLevel">Access level to a repository.</param>
        /// <returns>true if the current user is authorized to perform a specific task, otherwise false.</returns>
        bool IsAuthorized(DatabaseAccessLevel requestedLevel);

        /// <summary>
        /// Creates a list of every case in the collection and returns it.
        /// </summary>
        /// <param name="filter">A filter determining cases to be returned.
        /// If passed <c>null</c> it is treated as a filter with all properties set to their default values.</param>
        /// <returns>A list of cases. Never <b>null</b>.</returns>
        ICaseSummaryList ListCases(ICaseFilter filter = null);

        /// <summary>
        /// Loads the summary of a case from the database.
        /// </summary>
        /// <param name="casePersistentId">The database ID of the case to load.</param>
        /// <returns>Summary information about the case.</returns>
        /// <remarks>The method returns no-<b>null</b> object or throws an exception if the operation failed.</remarks>
        ICaseSummaryEntity LoadCaseSummary(int casePersistentId);

        /// <summary>
        /// Gets the number of cases in various categories. 
        /// </summary>
        /// <param name="totalCaseCount">The total number of cases in the database.</param>
        /// <param name="newCaseCount">The number of new cases in the database.</param>
        /// <param name="needsAssistanceCaseCount">The number of cases in the database that have NeedsAssistance flag set.</param>
        [ComVisible(false)]
        void GetCaseCountByStatus(out int totalCaseCount, out int newCaseCount, out int needsAssistanceCaseCount);

        /// <summary>
        /// Finds cognate cases to the specified one.
        /// </summary>
        /// <param name="case">The case to match.</param>
        /// <returns>Collection of cognate cases</returns>
        [ComVisible(false)]
        IEnumerable<ICognateCaseSummary> FindCognateCases(ICaseEntity @case);

        /// <summary>
        /// Creates a new case and assigns the ID to it.
        /// </summary>
        /// <returns>The new case.</returns>
        ICaseEntity CreateNewCase();

        /// <summary>
        /// Deletes the case.
        /// </summary>
        /// <param name="casePersistentId">The database ID of the case to delete.</param>
        void DeleteCase(int casePersistentId);

        /// <summary>
        /// Saves the case to database.
        /// </summary>
        /// <param name="caseEntity">The case to save to the database.</param>
        /// <param name="isSysalio">Indicates whether the case is imported from SYSALIO. It is false for manually imported cases.</param>
        /// <param name="markNew">if set to <c>true</c> the imported case will be marked as new (needs assistance).</param>
        /// <returns>true if case have been updated, false if case have been imported</returns>
        bool ImportCase(ICaseEntity caseEntity, bool isSysalio = true, bool markNew = true);

        /// <summary>
        /// Creates a new access session for the reports and returns it.
        /// </summary>
        /// <returns>The access session which allows to retrieve data for the summary reports from the database.</returns>
        Reporting.IReportsDataRepositorySession CreateReportsDataRepositorySession();

        /// <summary>
        /// Removes all values of custom fields from all cases.
        /// </summary>
        /// <param name="customField">The custom field.</param>
        void ClearCustomFieldValues(DataEntryField customField);

        /// <summary>
        /// If the case is locked by another user it is marked as "NeedsAssistance" and unlocked.
        /// </summary>
        /// <param name="persistentCaseId">The ID of the case for which the lock is to be released.</param>
        /// <returns>true if the case is locked by another user and the lock has been removed; otherwise false</returns>
        bool ReleaseForeignLock(int persistentCaseId);

        /// <summary>
        /// Finds out the state of the lock for the case in the database:
        /// if the case is not locked at all or
        /// it is locked and the lock can be removed via <see cref="IDatabaseRepositorySession.ReleaseForeignLock"/>.
        /// </summary>
        /// <param name="persistentCaseId">The ID of the case for which the lock info is to be requested.</param>
        /// <param name="lockingUser">If the case is locked this is the reference to the user which has locked the case otherwise this is null.</param>
        /// <returns>Current lock state.</returns>
        CaseLockState GetForeignLockInfo(int persistentCaseId, out IDatabaseUser lockingUser);

        /// <summary>
        /// Generates or finds previously assigned ids for a case. It is possible to
        /// do this without saving the case.
        /// </summary>
        /// <param name="case">The case.</param>
        void GetOrGenerateRecordIds(ICaseEntity @case);

        /// <summary>
        /// Gets the record ids that were previously assigned to a case.
        /// </summary>
        /// <param name="persistentCaseId">The persistent case id.</param>
        /// <returns>An array of types</returns>
        [ComVisible(false)]
        IPermanentId[] ListRecordIds(int persistentCaseId);
    }
}
