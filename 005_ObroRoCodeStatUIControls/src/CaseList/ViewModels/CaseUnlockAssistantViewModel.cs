/*
 * Shows whether a case is locked by another user and lets the current user release that lock when
 * the repository session allows it. The constructor loads the lock state through Refresh, which
 * turns the session's CaseLockState into IsCaseLocked and CanUnlockCase and picks a name to show
 * for the lock holder. The unlock command runs ReleaseForeignLock inside a non-cancellable
 * blocking operation popup, logs a warning if nothing was released, and then calls Refresh again.
 * Both commands are disabled while async tasks run or another blocking popup is shown, and for
 * good once CloseRequested has been raised.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseList.Resources;
using ObroRo.CodeStatDataAccess;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.CodeStat.UI.Controls.CaseList.ViewModels
{
    public class CaseUnlockAssistantViewModel : ChildAsyncViewModel, IBlockingPopup
    {
        private readonly IDatabaseRepositorySession _repositorySession;
        private readonly ICaseSummaryEntity _caseSummary;

        /// <summary>
        /// Set once CloseRequested has been raised and never cleared, so neither command can run
        /// again afterwards.
        /// </summary>
        private bool _isFinished;

        private bool _isCaseLocked;
        private bool _canUnlockCase;
        private string _lockingUserName;

        private readonly DelegateCommand _unlockCaseCommand;
        private readonly DelegateCommand _closeCommand;

        public CaseUnlockAssistantViewModel(IRootContext rootContext, IDatabaseRepositorySession repositorySession, ICaseSummaryEntity caseSummary)
            : base(rootContext)
        {
            if (repositorySession == null) throw new ArgumentNullException("repositorySession");
            if (caseSummary == null) throw new ArgumentNullException("caseSummary");
            _repositorySession = repositorySession;
            _caseSummary = caseSummary;

            DisplayName = LocalizableCaseListStrings.UnlockAssistantTitle;

            // Loads the lock state while the popup is being built, so the bound properties already
            // hold real values when it is first shown.
            Refresh();

            // Each command body runs inside HandleExceptions; UnlockCases and Close also check
            // their own CanExecute predicate again and throw InvalidOperationException if called
            // when not allowed.
            _unlockCaseCommand = new DelegateCommand(() => HandleExceptions(UnlockCases), CanExecuteUnlockCase);
            _closeCommand = new DelegateCommand(() => HandleExceptions(Close), CanExecuteClose);
        }

        /// <summary>
        /// Asks the session for the foreign lock on this case's CasePersistentId. NotLocked gives
        /// false/false, CanBeUnlocked gives true/true, NoRightsToUnlock gives locked but not
        /// unlockable.
        /// </summary>
        private void Refresh()
        {
            IDatabaseUser foreignLockUser;
            var state = _repositorySession.GetForeignLockInfo(_caseSummary.CasePersistentId, out foreignLockUser);

            switch (state)
            {
                case CaseLockState.NotLocked:
                    IsCaseLocked = false;
                    CanUnlockCase = false;
                    break;
                case CaseLockState.CanBeUnlocked:
                    IsCaseLocked = true;
                    CanUnlockCase = true;
                    break;
                case CaseLockState.NoRightsToUnlock:
                    IsCaseLocked = true;
                    CanUnlockCase = false;
                    break;
                // Any CaseLockState value not handled above fails here instead of leaving the
                // properties unchanged.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Uses the lock holder's full name when the session returns one. Otherwise
            // administrators see the unknown-user text and other users see the administrators-only
            // text. For example, NoRightsToUnlock with no user and a non-administrator session
            // gives IsCaseLocked true, CanUnlockCase false and the administrators-only text.
            LockingUserName = foreignLockUser != null ?
                foreignLockUser.GetFullName() :
                _repositorySession.IsAuthorized(DatabaseAccessLevel.Administrator) ?
                LocalizableCaseListStrings.UnlockAssistantUnknownUser :
                LocalizableCaseListStrings.UnlockAssistantOnlyForAdministrator;
        }

        public event EventHandler CloseRequested;

        private void InvokeCloseRequested()
        {
            // The handler is copied to a local so the null check and the call use the same
            // delegate.
            var handler = CloseRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }

            // Set even when nobody handles the event, so the dialog counts as finished either way.
            _isFinished = true;
        }

        public ICommand UnlockCaseCommand
        {
            get { return _unlockCaseCommand; }
        }

        private bool CanExecuteUnlockCase()
        {
            // Unlocking needs no running async task, no other blocking popup, a lock this user may
            // release, and a dialog that is not yet finished.
            return !AsyncTaskManager.HasRunningTasks && !RootContext.HasBlockingPopup && _canUnlockCase && !_isFinished;
        }

        private void UnlockCases()
        {
            if (!CanExecuteUnlockCase()) throw new InvalidOperationException();
            
            // The operation delegate ignores its dispatcher and returns ReleaseForeignLock's
            // result, which becomes the bool passed to TaskSucceededHandler.
            var popup = new NonCancellableBlockingOperationViewModel<bool>(RootContext, LocalizableCaseListStrings.UnlockAssistantUnlockingCaseTitle,
                LocalizableCaseListStrings.UnlockAssistantUnlockingCaseFailedTitle,
                dispatcher =>
                {
                    return _repositorySession.ReleaseForeignLock(_caseSummary.CasePersistentId);
                }, null);

                // A false result means no lock was released, so a warning is added to the popup's
                // log. Refresh runs in both cases so the shown state matches the repository again.
                popup.TaskSucceededHandler += (wasUnlocked) =>
                {
                    if (!wasUnlocked)
                    {
                        popup.AddLogEntry(OperationLogMessageViewModel.MessageType.Warning, LocalizableCaseListStrings.UnlockAssistantLockNotFoundWarning);
                    }

                    Refresh();
                };

            // UnlockCases returns right after starting; the result only reaches this view model
            // through TaskSucceededHandler.
            popup.StartOperation();
        }

        public ICommand CloseCommand
        {
            get { return _closeCommand; }
        }

        private bool CanExecuteClose()
        {
            // Closing is blocked only by running tasks, another blocking popup, or the dialog
            // already being finished. Whether the case can be unlocked does not matter.
            return !AsyncTaskManager.HasRunningTasks && !RootContext.HasBlockingPopup && !_isFinished;
        }

        private void Close()
        {
            if (!CanExecuteClose()) throw new InvalidOperationException();

            InvokeCloseRequested();
        }

        public bool IsCaseLocked
        {
            get { return _isCaseLocked; }
            set { ChangeValueProperty("IsCaseLocked", ref _isCaseLocked, value); }
        }

        public bool CanUnlockCase
        {
            get { return _canUnlockCase; }
            set { ChangeValueProperty("CanUnlockCase", ref _canUnlockCase, value); }
        }

        public string LockingUserName
        {
            get { return _lockingUserName; }
            set { ChangeRefProperty("LockingUserName", ref _lockingUserName, value); }
        }

        void IBlockingPopup.PopupActivated()
        {
        }

    	/// <summary>
    	/// Returns false instead of throwing when closing is not allowed right now, for example
    	/// while the unlock operation is still running.
    	/// </summary>
    	public bool TryClose()
    	{
			if (CanExecuteClose())
            {
                Close();

                return true;
            }
			
			return false;
		}
    }
}
