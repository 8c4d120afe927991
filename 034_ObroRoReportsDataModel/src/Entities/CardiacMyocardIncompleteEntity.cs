/*
 * Records which cardiac fields one incomplete incident has filled in, reading everything from the
 * data record inside the constructor. Each flag is true when its column holds something other than
 * the default a missing value is read as: Unspecified for the enumerations, -1 for the
 * intervention type.
 */
using System.Data;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.ReportsDataModel.Entities
{
    internal class CardiacMyocardIncompleteEntity : ICardiacMyocardIncompleteEntity
    {
        public CardiacMyocardIncompleteEntity( IDataRecord dataRecord)
        {
            // The as cast yields null when the column holds no string, such as a database null.
            IncidentId                   = dataRecord["UserEnteredIncidentID"] as string; 
            PatientId                    = dataRecord["UserEnteredPatientID"] as string; 
            IsSTElevationAvailable       = DataFieldHelper.GetNullableDataField( dataRecord["STElevation"], CardiacSTElevation.Unspecified ) != CardiacSTElevation.Unspecified;
            IsConfirmedMIAvailable       = DataFieldHelper.GetNullableDataField( dataRecord["ConfirmedMI"], CardiacConfirmedMI.Unspecified ) != CardiacConfirmedMI.Unspecified;
            var survivedToAdmission      = DataFieldHelper.GetNullableDataField( dataRecord["SurvivedToAdmission"], OutcomeSurvivedToAdmission.Unspecified );
            IsAdmitedAvailable           = survivedToAdmission != OutcomeSurvivedToAdmission.Unspecified;
            // Efforts-ceased data matters only when the patient did not survive to admission; an
            // unspecified survival also counts as applicable. When survival is Yes,
            // IsEffortsCeasedAvailable stays false.
            if( survivedToAdmission == OutcomeSurvivedToAdmission.Yes )
            {
                IsEffortsCeasedApplicable    = false;
            }
            else
            {
                IsEffortsCeasedApplicable    = true;
                IsEffortsCeasedAvailable     = DataFieldHelper.GetNullableDataField( dataRecord["SurvivedToED"], OutcomeSurvivedToED.Unspecified ) != OutcomeSurvivedToED.Unspecified;
            }
            
            
            // Any stored type other than -1 counts as available.
            IsInterventionAvailable      = DataFieldHelper.GetNullableDataField( dataRecord["TypeOFInterventionID"], -1 ) != -1;
        }
        
        public string IncidentId { get; private set; }
        public string PatientId { get; private set; }
        public bool IsSTElevationAvailable { get; private set; }
        public bool IsConfirmedMIAvailable { get; private set; }
        public bool IsEffortsCeasedApplicable { get; private set; }
        public bool IsEffortsCeasedAvailable { get; private set; }
        public bool IsInterventionAvailable { get; private set; }
        public bool IsAdmitedAvailable { get; private set; }
    }
    
}
