/*
 * Holds the patient last name, patient id and incident id of one case, copied once when the object
 * is built, plus a selection flag. A null name or id becomes an empty string. Later changes to the
 * case are not reflected.
 */
using System;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Common.Presentation.MVVMCore;


namespace ObroRo.CodeStat.UI.CaseMerge.ViewModels
{
    internal class CaseSummaryViewModel : ViewModelBase
    {
        private bool _isSelected;

        public CaseSummaryViewModel(ICaseEntity @case)
        {
            if (@case == null) throw new ArgumentNullException("case");

            PatientLastName = @case.Patient.Name.LastName ?? string.Empty;
            PatientId = @case.Patient.UserEnteredPatientId ?? string.Empty;
            IncidentId = @case.Incident.UserEnteredIncidentId ?? string.Empty;
        }

        public string PatientLastName { get; private set; }

        public string PatientId { get; private set; }

        public string IncidentId { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { ChangeValueProperty("IsSelected", ref _isSelected, value); }
        }
    }
}
