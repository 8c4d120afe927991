/*
 * Builds the 'Data Entry' case tab from four child entry view models over the current case entity.
 * The response and outcome entries come in hospital or EMS variants, chosen by the case's storage
 * type. The constructor makes the patient entry refresh its age when the response entry's call
 * time changes, and copies the writable state into each entry once. Validation asks every entry to
 * check itself and then combines their results. The patient and incident IDs are read from and
 * written to the case entity directly.
 */
#region Using directives

using System;
using System.Collections.ObjectModel;
using System.Linq;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Interop.LifenetInterfaceDefs;

#endregion // Using directives


namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.ViewModels
{
    /// <summary>
    /// CASE tab page 'Data Entry'
    /// </summary>
    public class DataEntryViewModel : CasePresentationViewModel
    {
        #region Member variables

        private readonly UIPropertyBag _uiSettings;
        #endregion // Member variables

        /// <summary>
        /// Constructor
        /// </summary>
        public DataEntryViewModel(IRootContext rootContext, CaseDataAccessor caseAccessor, UIPropertyBag uiSettings)
            : base(rootContext, caseAccessor)
        {
            if (uiSettings == null)
            {
                // The check runs before any state is set, so a missing bag stops construction
                // before the child entries are built.
                throw new ArgumentNullException("uiSettings");
            }

            DisplayName = LocalizableCaseViewStrings.CaseViewTabDataEntry;
            _uiSettings = uiSettings;

            ICaseEntity caseEntity = CaseAccessor.CaseEntity;

            // Only the Hospital storage type gets the hospital variants; any other storage type
            // falls to the EMS branch.
            bool isHospitalCase = caseEntity.RepositorySession.StorageType == CaseStorageType.Hospital;
            ResponseDataEntryViewModel responseEntryViewModel;
            OutcomeDataEntryViewModel outcomeEntryViewModel;
            if (isHospitalCase)
            {
                responseEntryViewModel = new ResponseHospitalDataEntryViewModel(caseEntity.Incident);
                outcomeEntryViewModel = new OutcomeHospitalDataEntryViewModel(caseEntity.Outcome, caseEntity.Incident);
            }
            else
            {
                responseEntryViewModel = new ResponseEmsDataEntryViewModel(caseEntity.Incident);
                outcomeEntryViewModel = new OutcomeEmsDataEntryViewModel(caseEntity.Outcome, caseEntity.Incident);
            }

			PatientDataEntryViewModel patientDataEntryViewModel = new PatientDataEntryViewModel(caseEntity.Patient);
            // The handler captures the patient entry, so a new call time on the response entry
            // makes that entry recompute the age.
            responseEntryViewModel.CallDateTimeChanged += (s, e) => patientDataEntryViewModel.RefreshAge();

            // The entries are held in this order: patient, response, cardiac, outcome.
            DataEntries = new ObservableCollection<BaseDataEntryViewModel>
                              {
								  patientDataEntryViewModel, 
                                  responseEntryViewModel, 
                                  new CardiacDataEntryViewModel(caseEntity.Cardiac), 
                                  outcomeEntryViewModel
                              };

            foreach (var entry in DataEntries)
            {
                // AreChangesAllowed is copied once here, so the entries keep this value even if
                // the tree's writable state changes later.
                entry.AreChangesAllowed = AreChangesAllowed;
            }

        }

        /// <summary>
        /// The view model will initialize its underlying data when this method is called.
        /// </summary>
        protected override void LoadAsync()
        {
            // currently, there is no async portion, but in case we'll have to add any, 
            // this flow is prepared in advance
            AsyncTaskManager.RunAsyncTask(
                () => { },
                () => SetLoadingFinished(),
                null, true, false);
        }

        #region View bindings

        public ObservableCollection<BaseDataEntryViewModel> DataEntries
        {
            get;
            private set;
        }

        public UIPropertyBag UISettings
        {
            get { return _uiSettings; }
        }

        public string PatientId
        {
            get { return CaseAccessor.CaseEntity.Patient.UserEnteredPatientId; }
            set
            {
                // The entity is written and PatientId is raised only when the value differs, so
                // setting the same ID again sends no notification.
                if (CaseAccessor.CaseEntity.Patient.UserEnteredPatientId != value)
                {
                    CaseAccessor.CaseEntity.Patient.UserEnteredPatientId = value;
                    NotifyPropertyChanged("PatientId");
                }
            }
        }

        public string IncidentId
        {
            get { return CaseAccessor.CaseEntity.Incident.UserEnteredIncidentId; }
            set
            {
                if (CaseAccessor.CaseEntity.Incident.UserEnteredIncidentId != value)
                {
                    CaseAccessor.CaseEntity.Incident.UserEnteredIncidentId = value;
                    NotifyPropertyChanged("IncidentId");
                }
            }
        }

        public bool AreChangesAllowed
        {
            get
            {
                // This is read from the case's entity tree on each access and is not cached,
                // unlike the copies handed to the entries in the constructor.
                return CaseAccessor.CaseEntity.EntityTreeManager.IsOpenAsWritable;
            }
        }

        public override bool ValidateUserInput()
        {
            foreach (var dataEntry in DataEntries)
            {
                   // Each entry is checked in this loop before any result is read. All below stops
                   // at the first false, so without this loop later entries would go unchecked.
                   // The return value of CanSave is not used; the outcome comes from each entry's
                   // LastValidationResult.
                   dataEntry.CanSave();
            }

            // The result is true only when every entry passed. For example, if only the cardiac
            // entry fails, the result is false.
            LastValidationResult = DataEntries.All(baseDataEntryViewModel => baseDataEntryViewModel.LastValidationResult);
            return LastValidationResult;
        }
        #endregion // View bindings
   }
}
