/*
 * Status bar view model for one open case. It exposes the patient id, patient last name, incident
 * id, attachment count and read-only state, each read directly from the case entity on request.
 * The constructor subscribes four handlers to the patient, incident and attachment collection
 * events, and each handler turns an entity event into property change notifications so bindings
 * refresh. Dispose removes those handlers. If construction fails, the object disposes itself
 * before rethrowing, so handlers attached so far are detached. Creation and disposal are both
 * reported to DebugHelper instance tracking.
 */
using System;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.Common.Presentation.MVVMCore;
using System.Diagnostics.CodeAnalysis;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.CSS.ToolBox;

namespace ObroRo.CodeStat.UI.Controls.MainWindow.ViewModels
{
    public class CaseViewStatusBarViewModel : ViewModelBase
    {
        #region Fields

        private readonly ICaseEntity _caseEntity;

        #endregion

        #region Constructors

        public CaseViewStatusBarViewModel(ICaseEntity caseEntity)
        {
            // Creation is tracked before the try, so the disposal in the catch path has a matching
            // creation record.
            DebugHelper.TrackInstanceCreated(this);
            try
            {
                // The null check sits inside the try, so this failure also goes through the
                // self-dispose path.
                if (caseEntity == null)
                {
                    throw new ArgumentNullException("caseEntity");
                }

                _caseEntity = caseEntity;

                _caseEntity.Patient.Changed += Patient_OnChanged;
                _caseEntity.Incident.Changed += Incident_OnChanged;
                _caseEntity.Attachments.ItemAdded += Attachments_OnItemAdded;
                _caseEntity.Attachments.ItemDeleted += Attachments_OnItemDeleted;
            }
            catch
            {
                // Disposal runs through DebugHelper.LogExceptions, then the bare throw rethrows
                // the original exception with its stack trace intact.
                DebugHelper.LogExceptions(Dispose);
                throw;
            }
        }
        #endregion

        #region IDisposable

        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Painful implementation.")]
        protected override void Dispose(Boolean disposing)
        {
            if (IsDisposed)
            {
                return;
            }
            try
            {
                if (disposing)
                {
                    // The entity can be null here when the constructor threw on a null argument
                    // and disposed itself.
                    if (_caseEntity != null)
                    {
                        _caseEntity.Patient.Changed -= Patient_OnChanged;
                        _caseEntity.Incident.Changed -= Incident_OnChanged;
                        _caseEntity.Attachments.ItemAdded -= Attachments_OnItemAdded;
                        _caseEntity.Attachments.ItemDeleted -= Attachments_OnItemDeleted;
                    }
                    // Disposal is recorded only on explicit disposal, matching the tracking done
                    // in the constructor.
                    DebugHelper.TrackInstanceDisposed(this);
                }
            }
            finally
            {
                // Call the base version (which will signal disposal complete).
                base.Dispose(disposing);
            }
        }
        #endregion

        #region Event Handlers
        private void Patient_OnChanged(Object sender, ChangedEventArgs e)
        {
            // A patient change may affect either the id or the name, so both properties are
            // raised.
            NotifyPropertyChanged(ReflectionHelper.GetPropertyName<CaseViewStatusBarViewModel, string>(this, x => x.CasePatientId));
            NotifyPropertyChanged(ReflectionHelper.GetPropertyName<CaseViewStatusBarViewModel, string>(this, x => x.CasePatientName));
        }

        private void Incident_OnChanged(Object sender, ChangedEventArgs e)
        {
            NotifyPropertyChanged(ReflectionHelper.GetPropertyName<CaseViewStatusBarViewModel, string>(this, x => x.CaseIncidentId));
        }

        private void Attachments_OnItemAdded(Object sender, ItemAddedEventArgs<ICaseAttachmentEntity> e)
        {
            // Only CaseAttachmentCount is raised for additions and deletions; AreFilesAttached is
            // linked to it through its DependsOnProperty attribute.
            NotifyPropertyChanged(ReflectionHelper.GetPropertyName<CaseViewStatusBarViewModel, Int32>(this, x => x.CaseAttachmentCount));
        }

        private void Attachments_OnItemDeleted(Object sender, ItemDeletedEventArgs<ICaseAttachmentEntity> e)
        {
            NotifyPropertyChanged(ReflectionHelper.GetPropertyName<CaseViewStatusBarViewModel, Int32>(this, x => x.CaseAttachmentCount));
        }

        #endregion

        #region Properties
        public Boolean IsOpenAsReadOnly
        {
            // Inverts the writable flag: a case opened with IsOpenAsWritable false reports true
            // here.
            get { return _caseEntity.EntityTreeManager.IsOpenAsWritable == false; }
        }

        public String CasePatientId
        {
            get { return _caseEntity.Patient.UserEnteredPatientId; }
        }

        public String CaseIncidentId
        {
            get { return _caseEntity.Incident.UserEnteredIncidentId; }
        }

        public String CasePatientName
        {
            // Only the last name is exposed as the patient name.
            get { return _caseEntity.Patient.Name.LastName; }
        }

        public Int32 CaseAttachmentCount
        {
            get { return _caseEntity.Attachments.Count; }
        }

        [DependsOnProperty("CaseAttachmentCount")]
        public Boolean AreFilesAttached
        {
            // For example, a count of 0 gives false, and a count of 3 gives true.
            get { return CaseAttachmentCount > 0; }
        }

        #endregion
    }
}
