/*
 * View model for a blocking popup in which a reason for a CPR pause is chosen for one case event,
 * held in a child selection view model. OK writes the selection back to the event and then raises
 * Finished, while Cancel raises Finished without writing anything. Both commands, and TryClose,
 * are refused once the popup has finished or while the root context's async task manager has
 * running tasks.
 */
using System;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
    public class ReasonForCPRPauseBlockingPopupViewModel : ChildAsyncViewModel, IBlockingPopup
    {
        private bool _isFinished;
        private readonly ReasonForCPRPauseSelectionViewModel _reasonForCPRPauseSelectionViewModel;
        private DelegateCommand _okCommand;
        private DelegateCommand _cancelCommand;

        /// <summary>
        /// targetEvent must not be null. The selection view model is built for it once and reused
        /// for the popup's lifetime.
        /// </summary>
        public ReasonForCPRPauseBlockingPopupViewModel(IRootContext rootContext, ICaseEventEntity targetEvent)
            : base(rootContext)
        {
            if (targetEvent == null)
                throw new ArgumentNullException("targetEvent");

            DisplayName = LocalizableCaseViewStrings.ReasonForCPRPauseBlockingPopupTitle;

            _reasonForCPRPauseSelectionViewModel = new ReasonForCPRPauseSelectionViewModel(targetEvent);
        }

        #region PopupActivated, Finished, InvokeFinished

        public event EventHandler Finished;

        /// <summary>
        /// _isFinished is set after the handlers run, so while a Finished handler executes the
        /// commands still report that they can execute.
        /// </summary>
        private void InvokeFinished()
        {
            var handler = Finished;
            if (handler != null)
                handler(this, EventArgs.Empty);

            _isFinished = true;
        }

        #endregion

        #region OkCommand

        public ICommand OkCommand
        {
            get
            {
                // The command is created on first access and cached, so bindings always receive
                // the same instance, and execution goes through the base HandleExceptions.
                return _okCommand ?? (_okCommand = new DelegateCommand(
                                                       () => HandleExceptions(ExecuteOk),
                                                       CanExecuteOk
                                                       )
                           );
            }
        }

        private bool CanExecuteOk()
        {
            return (!_isFinished && !RootContext.AsyncTaskManager.HasRunningTasks);
        }

        private void ExecuteOk()
        {
            // The command may be invoked directly, so the condition is checked again and a refused
            // call throws InvalidOperationException.
            if (!CanExecuteOk())
                throw new InvalidOperationException();

            _reasonForCPRPauseSelectionViewModel.UpdateAssociatedTargetEvent();

            InvokeFinished();
        }
        #endregion

        #region CancelCommand

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand =
                                          new DelegateCommand(
                                              () => HandleExceptions(ExecuteCancel),
                                              CanExecuteCancel)
                    );
            }
        }

        private bool CanExecuteCancel()
        {
            return (!_isFinished && !RootContext.AsyncTaskManager.HasRunningTasks);
        }

        private void ExecuteCancel()
        {
            if (!CanExecuteCancel())
                throw new InvalidOperationException();

            InvokeFinished();
        }


        #endregion

        public ReasonForCPRPauseSelectionViewModel ReasonForCPRPauseSelectionViewModel
        {
            get { return _reasonForCPRPauseSelectionViewModel; }
        }


        #region IBlockingPopup Members

        void IBlockingPopup.PopupActivated()
        {
        }

        /// <summary>
        /// This lets the host close the popup as a cancel. When cancel is not allowed it does
        /// nothing and returns false.
        /// </summary>
        public bool TryClose()
        {
            if (CanExecuteCancel())
            {
                ExecuteCancel();
                return true;
            }
            return false;
        }

        #endregion
    }
}
