using System;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations
{
    /// <summary>
    /// Set of extension methods for the <see cref="DataEntryField"/> enumeration.
    /// </summary>
    public static class DataEntryFieldExtensions
    {
        /// <summary>
        /// Gets the value of the <see cref="SelectionItemCategory"/> entity based on the value of the <see cref="DataEntryField"/> entity.
        /// </summary>
        /// <param name="fieldId">The ID of the indicated data entry field.</param>
        /// <returns>
        /// A selection item category that corresponds to the indicated field ID.
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">fieldId</exception>
        public static SelectionItemCategory GetSelectionItemCategory (this DataEntryField fieldId)
        {
            // Every DataEntryField member has to appear in one of these cases. A member added to
            // the enum without a case here throws ArgumentOutOfRangeException instead of falling
            // back to None.
            switch (fieldId)
            {
                // None and the twelve custom fields have no predefined value list, so they map to
                // SelectionItemCategory.None rather than throwing.
                case DataEntryField.None:
                case DataEntryField.CustomPatientField1:
                case DataEntryField.CustomPatientField2:
                case DataEntryField.CustomPatientField3:
                case DataEntryField.CustomResponseField1:
                case DataEntryField.CustomResponseField2:
                case DataEntryField.CustomResponseField3:
                case DataEntryField.CustomCardiacField1:
                case DataEntryField.CustomCardiacField2:
                case DataEntryField.CustomCardiacField3:
                case DataEntryField.CustomOutcomeField1:
                case DataEntryField.CustomOutcomeField2:
                case DataEntryField.CustomOutcomeField3:
                return SelectionItemCategory.None;

                // Each predefined field below has its own category, except for the two vehicle
                // fields.
                case DataEntryField.Race:
                return SelectionItemCategory.Race;

                case DataEntryField.IncidentType:
                return SelectionItemCategory.IncidentType;

                case DataEntryField.IncidentLocationType:
                return SelectionItemCategory.IncidentLocationType;

                case DataEntryField.IncidentGeographicCode:
                return SelectionItemCategory.IncidentGeographicCode;

                case DataEntryField.LocationInsideFacility:
                return SelectionItemCategory.LocationInsideFacility;

                case DataEntryField.City:
                return SelectionItemCategory.City;

                case DataEntryField.StateOrProvince:
                return SelectionItemCategory.StateOrProvince;

                case DataEntryField.PostalCode:
                return SelectionItemCategory.PostalCode;

                case DataEntryField.Country:
                return SelectionItemCategory.Country;

                case DataEntryField.CountyOrRegion:
                return SelectionItemCategory.CountyOrRegion;

                case DataEntryField.ResponderType:
                return SelectionItemCategory.ResponderType;

                case DataEntryField.StatusAtDispatch:
                return SelectionItemCategory.StatusAtDispatch;

                case DataEntryField.TypeOfIntervention:
                return SelectionItemCategory.TypeOfIntervention;

                case DataEntryField.InitialRhythm:
                return SelectionItemCategory.InitialRhythm;

                case DataEntryField.ArrestWitnessedBy:
                return SelectionItemCategory.ArrestWitnessedBy;

                case DataEntryField.Destination:
                return SelectionItemCategory.Destination;

                // Both vehicle fields share the Vehicle category, so this mapping is not
                // one-to-one. The category alone cannot tell a response vehicle from a transport
                // vehicle.
                case DataEntryField.ResponseVehicle:
                case DataEntryField.TransportVehicle:
                return SelectionItemCategory.Vehicle;

                // This also throws for integers cast to DataEntryField that match no member.
                default:
                throw new ArgumentOutOfRangeException ("fieldId");
            }
        }

        /// <summary>
        /// Determines whether the specified data entry field is one of the fields having a predefined list of possible
        /// values - i.e. race, incident type, destination, etc.
        /// </summary>
        /// <param name="fieldId">The ID of the indicated data entry field.</param>
        /// <returns>
        /// <c>true</c>, if the indicated field has a predefined list of possible values (i.e. race, incident type,
        /// destination, etc.); <c>false</c> otherwise.
        /// </returns>
        public static bool IsPredefinedField (this DataEntryField fieldId)
        {
            // Keep this list in step with the cases above that return a category other than None.
            // Unlike GetSelectionItemCategory, an unknown value returns false instead of throwing.
            switch (fieldId)
            {
                case DataEntryField.Race:
                case DataEntryField.IncidentType:
                case DataEntryField.IncidentLocationType:
                case DataEntryField.IncidentGeographicCode:
                case DataEntryField.LocationInsideFacility:
                case DataEntryField.City:
                case DataEntryField.StateOrProvince:
                case DataEntryField.PostalCode:
                case DataEntryField.Country:
                case DataEntryField.CountyOrRegion:
                case DataEntryField.ResponderType:
                case DataEntryField.StatusAtDispatch:
                case DataEntryField.TypeOfIntervention:
                case DataEntryField.InitialRhythm:
                case DataEntryField.ArrestWitnessedBy:
                case DataEntryField.Destination:
                case DataEntryField.ResponseVehicle:
                case DataEntryField.TransportVehicle:
                return true;

                default:
                return false;
            }
        }

        /// <summary>
        /// Determines whether the specified data entry field is a custom data entry field.
        /// </summary>
        /// <param name="fieldId">The ID of the indicated data entry field.</param>
        /// <returns>
        /// <c>true</c>, if the indicated field is a custom data entry field; <c>false</c> otherwise.
        /// </returns>
        public static bool IsCustomField (this DataEntryField fieldId)
        {
            // Keep this list in step with the custom cases in GetSelectionItemCategory. A field is
            // never both custom and predefined, and None is neither.
            switch (fieldId)
            {
                case DataEntryField.CustomPatientField1:
                case DataEntryField.CustomPatientField2:
                case DataEntryField.CustomPatientField3:
                case DataEntryField.CustomResponseField1:
                case DataEntryField.CustomResponseField2:
                case DataEntryField.CustomResponseField3:
                case DataEntryField.CustomCardiacField1:
                case DataEntryField.CustomCardiacField2:
                case DataEntryField.CustomCardiacField3:
                case DataEntryField.CustomOutcomeField1:
                case DataEntryField.CustomOutcomeField2:
                case DataEntryField.CustomOutcomeField3:
                return true;

                default:
                return false;
            }
        }
    }
}
