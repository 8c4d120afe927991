using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using System.Linq;


namespace ObroRo.CodeStat.UI.Controls.CaseView.Common.ViewModels
{
    /// <summary>
    /// ViewModel class for the close case dialog box.
    /// </summary>
    public class CloseCaseViewModel : AsyncViewModel, IBlockingPopup
    {
        readonly ICaseEntity _caseEntity;
        readonly Boolean _isUserInputValidationFailed;
        readonly ReadOnlyObservableCollection<WarningMessageViewModel> _warnings;

        DelegateCommand _cancelCommand;
        DelegateCommand _acceptChangesCommand;
        DelegateCommand _rejectChangesCommand;
        DelegateCommand _closeCaseCommand;

        Boolean _markAsCompleted;
        Boolean _markAsUpdated;
        String _notes;
        readonly Boolean _isCaseChanged;
        /// <summary>
        /// Once set, every Can* check returns false, so the dialog produces exactly one outcome.
        /// </summary>
        Boolean _isFinished;

        /// <summary>
        /// Event that indicates that the user wants to cancel closing the case and the application and give more input instead.
        /// </summary>
        public event EventHandler Canceled;
        void InvokeCanceled()
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot cause a null call.
            EventHandler handler = Canceled;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Event that indicates that the case can be closed and the application continues, if it should be closed.
        /// </summary>
        public event EventHandler<CaseClosedEventArgs> CaseClosed;
        void InvokeCaseClosed(Boolean caseSaved)
        {
            EventHandler<CaseClosedEventArgs> handler = CaseClosed;
            if (handler != null)
            {
                handler(this, new CaseClosedEventArgs(caseSaved));
            }
        }

        #region Constructors
        /// <summary>
        /// Constructor for the <see cref="CloseCaseViewModel"/> class.
        /// </summary>
        /// <param name="caseEntity">
        /// The current case entity.
        /// </param>
        /// <param name="isUserInputValidationFailed">
        /// True if the user input validation failed. Otherwise false.
        /// </param>
        /// <param name="closeApp">
        /// True if the application should be closed, when the case is closed. Otherwise false.
        /// </param>
        /// <param name="uiSettings">
        /// The UI settings node.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="caseEntity"/> is null.
        /// <paramref name="uiSettings"/> is null.
        /// </exception>
        public CloseCaseViewModel(ICaseEntity caseEntity, Boolean isUserInputValidationFailed, Boolean closeApp, UIPropertyBag uiSettings) : base(null)
        {
            // Nothing is assigned if an argument is missing.
            if (caseEntity == null)
            {
                throw new ArgumentNullException("caseEntity");
            }
            if (uiSettings == null)
            {
                throw new ArgumentNullException("uiSettings");
            }
            _caseEntity = caseEntity;
            _isUserInputValidationFailed = isUserInputValidationFailed;

            // Saving writes to the entity tree, so the dialog needs the tree to be open as
            // writable.
            if (!_caseEntity.EntityTreeManager.IsOpenAsWritable)
            {
                throw new InvalidOperationException(NonLocalizableCaseViewStrings.CloseCaseViewModelDoesNotSupportReadOnlyMode);
            }

            // This snapshot is compared with the entity's notes on save to decide whether a
            // signature is added.
            _notes = _caseEntity.Notes;

            // A changed case starts with "updated" preselected. The user can switch this to
            // "completed" or to no status change.
            _isCaseChanged = _caseEntity.IsChanged();
            if (_isCaseChanged)
            {
                MarkAsUpdated = true;
            }

            DisplayName = LocalizableCaseViewStrings.CaseCloseViewTitle;

            ObservableCollection<WarningMessageViewModel> obsWarnings = new ObservableCollection<WarningMessageViewModel>();
            // Each warning gets its own settings sub-bag key, so their stored UI state stays
            // separate.
            if (closeApp)
            {
                obsWarnings.Add(new WarningMessageViewModel(
                                     String.Format(
                                         LocalizableCaseViewStrings.CaseCloseAppWillBeClosedWarningFormatString,
                                         ApplicationWideServices.Lookup<IApplicationNameService>().ApplicationName),
                                     true,
                                     uiSettings.CreateSubBag("Warnings.AppWillBeClosed")));
            }

            if (_isUserInputValidationFailed)
            {
                obsWarnings.Add(new WarningMessageViewModel(
                                     LocalizableCaseViewStrings.CaseCloseUserInputValidationFailedWarning,
                                     false,
                                     uiSettings.CreateSubBag("Warnings.ValidationFailed")));
            }
            _warnings = new ReadOnlyObservableCollection<WarningMessageViewModel>(obsWarnings);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Command handling [Cancel] button click.
        /// If subscribed to, the user wants to cancel closing the case and the application and give more input instead.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ??
                       (_cancelCommand = new DelegateCommand(() => HandleExceptions(RequestCancel), CanCancel));
            }
        }

        Boolean CanCancel()
        {
            // Cancel is blocked while the save task runs, so the dialog cannot be abandoned
            // mid-save.
            return !(AsyncTaskManager.HasRunningTasks || _isFinished);
        }

        void RequestCancel()
        {
            // Execute can be called without checking CanExecute first, so the rule is enforced
            // again here.
            if (!CanCancel())
            {
                throw new InvalidOperationException();
            }
            else
            {
                InvokeCanceled();
                // The flag is set only after the handlers return. If a handler throws, the dialog
                // stays usable.
                _isFinished = true;
            }
        }

        /// <summary>
        /// Command handling [Save, Close] button click.
        /// If the case is saved, <see cref="CaseClosed"/> is invoked.
        /// </summary>
        public ICommand AcceptChangesCommand
        {
            get
            {
                return _acceptChangesCommand ??
                       (_acceptChangesCommand = new DelegateCommand(() => HandleExceptions(AcceptChanges), CanAcceptChanges));
            }
        }

        Boolean CanAcceptChanges()
        {
            // Failed input validation blocks saving for the whole life of the dialog.
            return !(AsyncTaskManager.HasRunningTasks || _isUserInputValidationFailed || _isFinished);
        }

        void AcceptChanges()
        {
            if (!CanAcceptChanges())
            {
                throw new InvalidOperationException();
            }
            else
            {
                AsyncTaskManager.RunAsyncTask(() =>
                                                  {
                                                      // Status and notes are changed inside one edit
                                                      // scope. The scope is closed before the save below.
                                                      using (_caseEntity.EntityTreeManager.StartEditing())
                                                      {
                                                          // The setters keep the two flags mutually exclusive,
                                                          // so at most one status applies.
                                                          if (MarkAsCompleted)
                                                          {
                                                              _caseEntity.Status = CaseStatus.Completed;
                                                          }
                                                          else if (MarkAsUpdated)
                                                          {
                                                              _caseEntity.Status = CaseStatus.Updated;
                                                          }

                                                          if (MarkAsCompleted || MarkAsUpdated)
                                                          {
                                                              // Whenever the case status is set, every report of
                                                              // every device record is marked as updated, not just
                                                              // the ones that changed.
                                                              foreach (IReportEntity reportEntity in _caseEntity.DevicePatientRecords.SelectMany(dpr => dpr.Reports))
                                                              {
                                                                  reportEntity.Status = ReportStatus.Reviewed;
                                                              }
                                                          }

                                                          // Both notes must be non-null, or Trim throws.
                                                          // Differences only in leading or trailing whitespace
                                                          // do not add a signature.
                                                          if (_caseEntity.Notes.Trim() != _notes.Trim())
                                                          {
                                                              String genTextSection = String.Format(
                                                                  LocalizableCaseViewStrings.CaseNotesSignatureFormatString,
                                                                  DateTime.Now,
                                                                  _caseEntity.RepositorySession.UserFullName);
                                                              // The user's edited text is kept, then a newline,
                                                              // then one signature line built from the current
                                                              // local time and the session user's full name.
                                                              _caseEntity.Notes = Notes + Environment.NewLine + genTextSection;
                                                          }
                                                      }
                                                      // Use this sync function because the AsyncTaskManager can't guarantee that the
                                                      // save is done before the application is shutdown if the async function is used.
                                                      _caseEntity.RepositorySession.CaseDataAccessor.SaveCase(_caseEntity, false);
                                                  },
                                              () =>
                                                  {
                                                      // Runs only after SaveCase has returned, so the
                                                      // listener can close the application once the data
                                                      // is saved.
                                                      InvokeCaseClosed(true);
                                                      _isFinished = true;
                                                  });
            }
        }

        /// <summary>
        /// Command handling [Close Without Saving] button click.
        /// If the case is not saved, <see cref="CaseClosed"/> is invoked.
        /// </summary>
        public ICommand RejectChangesCommand
        {
            get
            {
                return _rejectChangesCommand ??
                       (_rejectChangesCommand =
                        new DelegateCommand(() => HandleExceptions(RejectChanges), CanRejectChanges));
            }
        }

        Boolean CanRejectChanges()
        {
            // Discarding is offered only when there are changes to lose. CloseCase covers the
            // unchanged case, so exactly one of the two is ever enabled.
            return !(AsyncTaskManager.HasRunningTasks || !_isCaseChanged || _isFinished);
        }

        void RejectChanges()
        {
            if (!CanRejectChanges())
            {
                throw new InvalidOperationException();
            }
            else
            {
                // Prompt to confirm that changes will be lost
                MessageBoxResult result = OnRequestDisplay(LocalizableCaseViewStrings.CaseChangesWillBeLostPrompt, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                // Answering No leaves the dialog open with nothing changed.
                if (result == MessageBoxResult.Yes)
                {
                    InvokeCaseClosed(false);
                    _isFinished = true;
                }
            }
        }

        /// <summary>
        /// Command closing case if no changes were made.
        /// If closing succeeds, <see cref="CaseClosed"/> is invoked.
        /// </summary>
        public ICommand CloseCaseCommand
        {
            get
            {
                return _closeCaseCommand ??
                       (_closeCaseCommand = new DelegateCommand(() => HandleExceptions(CloseCase), CanCloseCase));
            }
        }

        Boolean CanCloseCase()
        {
            return !(AsyncTaskManager.HasRunningTasks || _isCaseChanged || _isFinished);
        }

        void CloseCase()
        {
            if (!CanCloseCase())
            {
                throw new InvalidOperationException();
            }
            else
            {
                InvokeCaseClosed(true);
                _isFinished = true;
            }
        }

        /// <summary>
        /// True if the user input validation failed and changes cannot be saved to the database. Otherwise false.
        /// </summary>
        public Boolean IsUserInputValidationFailed
        {
            get { return _isUserInputValidationFailed; }
        }

        /// <summary>
        /// List of warnings to display to the user.
        /// </summary>
        public ReadOnlyObservableCollection<WarningMessageViewModel> Warnings
        {
            get { return _warnings; }
        }

        /// <summary>
        /// True if the case should be marked as completed when saving. Otherwise false.
        /// </summary>
        public Boolean MarkAsCompleted
        {
            get { return _markAsCompleted; }
            set
            {
                // Turning one flag on turns the other off. Turning a flag off does not affect the
                // other, so both can be false, which means the status is not changed.
                if (ChangeValueProperty("MarkAsCompleted", ref _markAsCompleted, value))
                {
                    if (value)
                    {
                        MarkAsUpdated = false;
                    }
                }
            }
        }

        /// <summary>
        /// True if the case should be marked as updated when saving. Otherwise false.
        /// </summary>
        public Boolean MarkAsUpdated
        {
            get { return _markAsUpdated; }
            set
            {
                if (ChangeValueProperty("MarkAsUpdated", ref _markAsUpdated, value))
                {
                    if (value)
                    {
                        MarkAsCompleted = false;
                    }
                }
            }
        }

        /// <summary>
        /// True if the case status should not be modified. Otherwise false.
        /// </summary>
        public Boolean DoNotChangeCaseStatus
        {
            get
            {
                return !MarkAsCompleted && !MarkAsUpdated;
            }
        }

        /// <summary>
        /// Indicates whether the case has been changed or not. Used to enable/disable buttons in the GUI.
        /// </summary>
        public Boolean IsCaseChanged
        {
            get { return _isCaseChanged; }
        }

        /// <summary>
        /// The case notes text.
        /// </summary>
        public String Notes
        {
            get { return _notes; }
            set { ChangeRefProperty("Notes", ref _notes, value); }
        }
        #endregion

        #region IBlockingPopup implementation

        void IBlockingPopup.PopupActivated()
        {
            // Do nothing
        }

        /// <summary>
        /// Always false, so the popup cannot be closed from outside this way; only the commands end
        /// it.
        /// </summary>
        public Boolean TryClose()
        {
            return false;
        }
        #endregion
    }
}
