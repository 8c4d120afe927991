using System;
using System.Collections.Generic;
using System.Windows.Threading;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseList.Resources;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Utils.Exceptions;

namespace ObroRo.CodeStat.UI.Controls.CaseList.ViewModels
{
    /// <summary>Represents an operation view model for deleting cases from the database.</summary>
    public sealed class DeleteCasesOperationViewModel : IterativeCancelableOperationViewModel<CaseViewModel>
    {
        private readonly IDatabaseRepositorySession _repositorySession;

        /// <summary>Constructs a new <see cref="DeleteCasesOperationViewModel"/> with the specified enumeration
        /// of cases to delete.</summary>
        /// <param name="rootContext">The root application context containing application-level state.</param>
        /// <param name="repositorySession">The repository session through which the cases are deleted.</param>
        /// <param name="casesToDelete">An enumeration of cases to delete.</param>
        public DeleteCasesOperationViewModel(IRootContext rootContext, IDatabaseRepositorySession repositorySession,
            IEnumerable<CaseViewModel> casesToDelete)
            : base(rootContext, LocalizableCaseListStrings.CasesDeletingOperationLabel, casesToDelete)
        {
            // The base constructor has already run by the time this check is reached, so a null
            // session fails construction only after the base setup.
            if (repositorySession == null)
                throw new ArgumentNullException("repositorySession");

            _repositorySession = repositorySession;
        }

        /// <summary>Gets a formatted string indicating the current progress of this operation.
        /// Strings returned from this method are intended for display in status messages etc.</summary>
        /// <param name="currentItem">A number indicating the current item. The first item being passed to
        /// <see cref="RunIteration"/> has <paramref name="currentItem"/> equal to 1, the second item being
        /// passed to <see cref="RunIteration"/> has <paramref name="currentItem"/> equal to 2, etc.</param>
        /// <param name="totalItems">The total number of items to process.</param>
        /// <returns>A formatted string indicating the current progress of this operation.</returns>
        protected override String FormatProgressString(Int32 currentItem, Int32 totalItems)
        {
            // currentItem is 1-based. Deleting the third of five cases formats the progress with 3
            // and 5.
            return String.Format(LocalizableCaseListStrings.DeletingCaseProgressFormatString,
                currentItem, totalItems);
        }

        /// <summary>Runs an iteration of the operation on the specified target.</summary>
        /// <param name="target">The target to run this iteration of the operation on.</param>
        /// <param name="dispatcher">A dispatcher that can be used for thread synchronization.</param>
        protected override void RunIteration(CaseViewModel target, Dispatcher dispatcher)
        {
            try
            {
                // Deletion goes by the persistent id from the summary entity, not by the
                // user-entered ids shown to the user.
                Int32 caseId = target.CaseSummaryEntity.CasePersistentId;
                _repositorySession.DeleteCase(caseId);
            }
            catch (EntityDoesNotExistException)
            {
                // A case that no longer exists ends this iteration with a warning instead of an
                // exception. Every other exception leaves RunIteration unhandled here. The message
                // identifies the case by its user-entered patient and incident ids.
                String s = String.Format(LocalizableCaseListStrings.DeletingCaseIsNotFoundFormatString,
                    target.UserEnteredPatientId, target.UserEnteredIncidentId);
                // The dispatcher received by this iteration is handed on so the log entry is added
                // with the thread synchronization it provides.
                AddLogEntry(dispatcher, OperationLogMessageViewModel.MessageType.Warning, s);
            }
        }
    }
}
