/*
 * Popup for an inactive case event that offers to delete it. Activate records the target event and
 * shows the popup; DeleteCommand removes that event through CaseDataAccessor and then closes the
 * popup. Deletion is allowed only while a target is set and the case's entity tree is open as
 * writable.
 */
using System;
using System.Windows.Input;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStat.UI.Controls.Shared.ViewModels;
using ObroRo.Common.Presentation.MVVMCore;
using System.Diagnostics.CodeAnalysis;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
    public class InactiveEventPopupViewModel : NonBlockingPopupViewModel
    {
        private readonly CaseDataAccessor _caseDataAccessor;
        /// <summary>
        /// Created lazily on the first DeleteCommand read, so it can still be null when IsActive
        /// changes.
        /// </summary>
        private DelegateCommand _deleteCommand;
        private ICaseEventEntity _targetInactiveEvent;

        public InactiveEventPopupViewModel(IRootContext rootContext, CaseDataAccessor caseDataAccessor) : base(rootContext)
        {
            if (caseDataAccessor == null)
            {
                throw new ArgumentNullException("caseDataAccessor");
            }

            _caseDataAccessor = caseDataAccessor;
        }

        public ICommand DeleteCommand
        {
            get
            {
                // DeleteEvent runs through HandleExceptions; CanDeleteEvent decides whether the
                // command is enabled.
                return _deleteCommand ?? (_deleteCommand = new DelegateCommand(
                                                               () => HandleExceptions(DeleteEvent),
                                                               CanDeleteEvent));
            }
        }

        private bool CanDeleteEvent()
        {
            return _targetInactiveEvent != null && _caseDataAccessor.CaseEntity.EntityTreeManager.IsOpenAsWritable;
        }

        private void DeleteEvent()
        {
            // Rechecks the enabling condition when the command runs; a call without a target, or
            // on a read-only case, throws.
            if (!CanDeleteEvent())
            {
                throw new InvalidOperationException();
            }

            _caseDataAccessor.DeleteCaseEvent(_targetInactiveEvent);
            // Closing clears the target through OnIsActiveChanged.
            IsActive = false;
        }

        public void Activate(ICaseEventEntity targetInactiveEvent)
        {
            if (targetInactiveEvent == null)
            {
                throw new ArgumentNullException("targetInactiveEvent");
            }

            _targetInactiveEvent = targetInactiveEvent;
            IsActive = true;
        }

        protected override void OnIsActiveChanged(bool newValue)
        {
            if (!newValue)
            {
                _targetInactiveEvent = null;
            }

            // The target changes on every activation switch, so the command's enabled state is
            // queried again here.
            if (_deleteCommand != null)
            {
                _deleteCommand.RaiseCanExecuteChanged();
            }

            base.OnIsActiveChanged(newValue);
        }
    }
}
