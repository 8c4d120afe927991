/*
 * Edits the hospital outcome of a case. It lists every hospital disposition value with its
 * localized text, and reads and writes the chosen disposition on the outcome entity through a
 * helper. From that choice and the survival answers it works out which dependent fields are
 * enabled. Setting the disposition raises notifications for itself and for both enable flags, so
 * bound controls query all three again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.Helpers;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.ViewModels
{
    internal sealed class OutcomeHospitalDataEntryViewModel : OutcomeDataEntryViewModel
    {
        public OutcomeHospitalDataEntryViewModel(IOutcomeEntity outcomeEntity, IIncidentEntity incidentEntity) : 
            base(outcomeEntity, incidentEntity)
        {
            DisplayName = LocalizableCaseViewStrings.DataEntryOutcomeSection;
        }

        /// <summary>
        /// Built once per instance from every enum value, in declaration order. The Disposition
        /// getter searches this list, so each possible value has a matching entry.
        /// </summary>
        private readonly IList<EnumLocalizer<OutcomeHospitalDisposition>> _dispositionValues =
            Enum.GetValues(typeof (OutcomeHospitalDisposition)).
            Cast<OutcomeHospitalDisposition>().
            Select(x => new EnumLocalizer<OutcomeHospitalDisposition>(x, x.ToLocalizedString())).ToList();
        public IList<EnumLocalizer<OutcomeHospitalDisposition>> DispositionValues
        {
            get { return _dispositionValues; }
        }
        public EnumLocalizer<OutcomeHospitalDisposition> Disposition
        {
            get
            {
                OutcomeHospitalDisposition disposition =
                    OutcomeHospitalDispositionHelper.GetHospitalDisposition(OutcomeEntity);
                // Returns an entry from the shared list rather than a new wrapper, so the selected
                // item is reference-equal to one of the DispositionValues items.
                return _dispositionValues.First(x => x.Value == disposition);
            }
            set
            {
                OutcomeHospitalDispositionHelper.SetHospitalDisposition(OutcomeEntity, value.Value);
                NotifyPropertyChanged("Disposition");
                NotifyPropertyChanged("IsDischargedAliveEnabled");
                NotifyPropertyChanged("IsDeathDateTimeEnabled");
            }
        }

        public override bool IsDischargedAliveEnabled
        {
            get
            {
                OutcomeHospitalDisposition disposition = Disposition.Value;
                // Discharged-alive is disabled only when efforts ceased or the patient was not
                // transported. Every other disposition enables it.
                return disposition != OutcomeHospitalDisposition.EffortsCeased
                       && disposition != OutcomeHospitalDisposition.NotTransported;
            }
        }

        public override bool IsDeathDateTimeEnabled
        {
            get
            {
                // Enabled when the patient did not survive to discharge, survived to discharge but
                // not to one year, or efforts ceased. For example, SurvivedToDischarge Yes with
                // SurvivedToOneYear No enables it.
                return
                    OutcomeEntity.SurvivedToDischarge == OutcomeSurvivedToDischarge.No ||
                    (OutcomeEntity.SurvivedToDischarge == OutcomeSurvivedToDischarge.Yes &&
                     OutcomeEntity.SurvivedToOneYear == OutcomeSurvivedToOneYear.No) ||
                    Disposition.Value == OutcomeHospitalDisposition.EffortsCeased;
            }
        }
    }
}
