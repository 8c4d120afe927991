using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using System.Windows.Threading;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.Shared.Resources;
using ObroRo.CodeStatDataAccess.Exceptions;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    /// <summary>
    /// Defines a viewmodel that is used wen user have to adjust time of a report.
    /// </summary>
    public class UserTimeAdjustmentViewModel : AsyncViewModel, IBlockingPopup
    {
        #region Fields

        // Indication whether the entity is finished.
        private bool _isFinished;

        // Ok command.
        private DelegateCommand _okCommand;

        // Cancel command.
        private DelegateCommand _cancelCommand;

        // Indicates the underlying statistical report
        private readonly ReportTimeAdjustmentViewModel _reportTimeAdjustmentViewModel;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="UserTimeAdjustmentViewModel"/> class.
        /// </summary>
        /// <param name="report">The reportEntity.</param>
        /// <exception cref="ArgumentNullException"><paramref name="report"/> is null.</exception>
        /// <exception cref="AuthorizationErrorException"><paramref name="report"/> is not opened in
        /// a writable fashion.</exception>
        public UserTimeAdjustmentViewModel(IReportEntity report)
            : base(null)
        {
            // Checked first because the writable check below dereferences
            // report.EntityTreeManager.
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }

            // Only a case opened for writing can be adjusted, so no adjustment view model is ever
            // built for a read-only case.
            if (report.EntityTreeManager.IsOpenAsWritable == false)
            {
                throw new AuthorizationErrorException(
                    NonLocalizableSharedStrings.UserTimeAdjustmentViewModelCannotBeCreatedForReadOnlyCaseError);
            }

            // Built only after both checks pass, so the field is never null once construction
            // succeeds.
            _reportTimeAdjustmentViewModel = new ReportTimeAdjustmentViewModel(report);

            // Update display name.
            DisplayName = LocalizableSharedStrings.UserTimeAdjustmentViewTitle;
        }

        #endregion
        
        #region Events
        
        /// <summary>
        /// Occurs when a dialog is finished.
        /// </summary>
        public event EventHandler Finished;
        
        private void InvokeFinished()
        {
            // Copying the delegate to a local means a handler that unsubscribes between the null
            // check and the call cannot cause a NullReferenceException.
            var handler = Finished;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            // Set after the handlers run, so a handler that queries CanExecuteCancel or
            // CanExecuteOk still sees the dialog as open.
            _isFinished = true;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the command that cancels the dialog.
        /// </summary>
        /// <value>The cancel command.</value>
        public ICommand CancelCommand
        {
            get
            {
                // Created once and cached, so bindings always get the same instance; failures
                // during execution go through HandleExceptions.
                return _cancelCommand ?? (_cancelCommand = new DelegateCommand(
                    () => HandleExceptions(ExecuteCancel), 
                    CanExecuteCancel));
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Parameter cannot be null. Being raised from a DelegateCommand.")]
        private bool CanExecuteCancel()
        {
            return !_isFinished;
        }

        private void ExecuteCancel()
        {
            // Also guards direct calls such as TryClose, so a finished dialog rejects a second
            // cancel.
            if (!CanExecuteCancel())
            {
                throw new InvalidOperationException();
            }

            InvokeFinished();
        }

        /// <summary>
        /// Gets the command that accepts the time adjustment.
        /// </summary>
        /// <value>The ok command.</value>
        public ICommand OkCommand
        {
            get
            {
                return _okCommand ?? (_okCommand = new DelegateCommand(
                    () => HandleExceptions(ExecuteOk),
                    CanExecuteOk));
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Parameter cannot be null. Being raised from a DelegateCommand.")]
        private bool CanExecuteOk()
        {
            // OK is enabled only while the dialog is open and the adjustment can currently be
            // applied.
            return !_isFinished && _reportTimeAdjustmentViewModel.CanApply();
        }

        private void ExecuteOk()
        {
            if (!CanExecuteOk())
            {
                throw new InvalidOperationException();
            }

            // Apply runs synchronously, but Finished is raised later on the dispatcher, so
            // _isFinished stays false until that queued call runs.
            _reportTimeAdjustmentViewModel.Apply();

            // Invoke Finished async. Otherwise UI badly disaligns.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(InvokeFinished));
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the report time adjustment view model.
        /// </summary>
        public ReportTimeAdjustmentViewModel ReportTimeAdjustmentViewModel
        {
            get { return _reportTimeAdjustmentViewModel; }
        }

        #endregion

        #region IBlockingPopup implentation

        void IBlockingPopup.PopupActivated()
        {
            // Nothing to do.
        }

        /// <summary>
        /// Tries the close the blocking popup.
        /// </summary>
        /// <returns><c>true</c> if popup is closed; otherwise, <c>false</c>.</returns>
        public bool TryClose()
        {
            // User action.
            if (CanExecuteCancel())
            {
                // Closing the popup counts as a cancel and raises Finished; once the dialog is
                // finished, closing is refused and false is returned.
                ExecuteCancel();
                return true;
            }

            return false;
        }

        #endregion
    }
}
