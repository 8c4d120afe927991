using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.ViewModels
{
    /// <summary>
    ///  View Model class for <see cref="ResponseHospitalView"/>
    ///  </summary>
    internal sealed class ResponseHospitalDataEntryViewModel : ResponseDataEntryViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="incidentEntity">IIncidentEntity containing the data for the hospitals.</param>
        public ResponseHospitalDataEntryViewModel(IIncidentEntity incidentEntity)
            : base(incidentEntity)
        {
            // Only sets the section caption. All hospital data handling is inherited from
            // ResponseDataEntryViewModel.
            DisplayName = LocalizableCaseViewStrings.DataEntryResponseSection;
        }

    }
}
