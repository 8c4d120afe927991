/*
 * Popup that lets the user edit the user-entered patient and incident IDs of one case. Both values
 * start out as the case's current IDs. Apply writes them inside an editing scope and saves the
 * case on an async task, then raises Finished with true. Cancel raises Finished with false and
 * leaves the case unchanged.
 */
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.ImportAssistant.Resources;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;

using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.UI.ImportAssistant.ViewModels
{
    public class ChangeIDsViewModel : CancellablePopupViewModel
    {
        #region Fields

        private ICommand _applyChanges;
        private ICommand _cancelChanges;
        private readonly ICaseEntity _caseEntity;

        private string _patientId;
        private string _incidentId;

        #endregion

        #region Constructor

        public ChangeIDsViewModel(IRootContext rootContext, ICaseEntity caseEntity) : base(rootContext)
        {
            DisplayName = LocalizableStrings.ImportAssistantChangeIDsTitle;
            _caseEntity = caseEntity;
            
            // Seeding from the case keeps Apply disabled until the user changes at least one of
            // the two values.
            PatientId = caseEntity.Patient.UserEnteredPatientId;
            IncidentId = caseEntity.Incident.UserEnteredIncidentId;
        }
        #endregion

        #region Properties

        public string PatientId
        {
            get { return _patientId; }
            set { ChangeRefProperty("PatientId", ref _patientId, value); }
        }

        public string IncidentId
        {
            get { return _incidentId; }
            set { ChangeRefProperty("IncidentId", ref _incidentId, value); }
        }

        /// <summary>
        /// Gets the command used to apply the changed identifiers to the case and save it.
        /// </summary>
        public ICommand ApplyChanges
        {
            // Enabled only when no async task is running and at least one ID differs from the
            // stored value. Example: stored patient id P1, typing P2 enables it, and typing P1
            // back disables it again.
            get { return _applyChanges ?? (_applyChanges = new DelegateCommand(() => HandleExceptions(OnApply), () => !AsyncTaskManager.HasRunningTasks && (_caseEntity.Incident.UserEnteredIncidentId != IncidentId || _caseEntity.Patient.UserEnteredPatientId != PatientId))); }
        }

        /// <summary>
        /// Gets the command used to cancel the changes of the identifiers.
        /// </summary>
        public ICommand CancelChanges
        {
            get { return _cancelChanges ?? (_cancelChanges = new DelegateCommand(() => HandleExceptions(OnCancel), () => !AsyncTaskManager.HasRunningTasks)); }
        }

        #endregion

        #region Methods

        private void OnApply()
        {
            // Finished(true) is passed as the completion callback, so it runs after the save
            // rather than right away.
            AsyncTaskManager.RunAsyncTask(() =>
                                          {
                                              // The IDs are assigned inside the StartEditing
                                              // scope, and the save runs only after that scope has
                                              // been disposed.
                                              using (_caseEntity.EntityTreeManager.StartEditing())
                                              {
                                                  _caseEntity.Patient.UserEnteredPatientId = PatientId;
                                                  _caseEntity.Incident.UserEnteredIncidentId = IncidentId;
                                              }
                                              _caseEntity.RepositorySession.CaseDataAccessor.SaveCase(_caseEntity, false);
                                          },
                                          () => InvokeFinished(true));

        }

        /// <summary>
        /// The owner removes this popup in its own Finished handler, so nothing needs closing here.
        /// </summary>
        private void OnCancel()
        {
            
            InvokeFinished(false);
        }
        #endregion
    }
}
