using System;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.UI.Controls.CaseList
{
    /// <summary>
    /// Event args to carry information about the request from the user to open a view on a case.
    /// </summary>
    public class ViewCaseRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// Repository session to use to retrieve entities from the database.
        /// View must dispatch this property on View Model thread !
        /// </summary>
        public IDatabaseRepositorySession RepositorySession { get; private set; }

        /// <summary>
        /// The persistent id of the case we want to view.
        /// </summary>
        public Int32 CasePersistentId { get; private set; }

        /// <summary>
        /// The requested view mode.
        /// </summary>
        public CaseViewMode Mode { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="repositorySession">Session to use to retrieve entities from the repository.</param>
        /// <param name="casePersistentId">The database id of the case whose view the user wants to open.</param>
        /// <param name="mode">Mode of view to use to display the case.</param>
        public ViewCaseRequestedEventArgs(IDatabaseRepositorySession repositorySession,
                                          int casePersistentId,
                                          CaseViewMode mode)
        {
            if (repositorySession == null)
                throw new ArgumentNullException("repositorySession");

            // Constants.EmptyPersistentEntityId cannot name a stored case, so it is refused here,
            // before any view model tries to load it. The session is required because the receiver
            // loads the case through it.
            if (casePersistentId == Constants.EmptyPersistentEntityId)
                throw new ArgumentOutOfRangeException("casePersistentId");

            // The properties have private setters and are set only here, so the request cannot
            // change after it is raised.
            RepositorySession = repositorySession;
            CasePersistentId = casePersistentId;
            Mode = mode;
        }
    }
}
