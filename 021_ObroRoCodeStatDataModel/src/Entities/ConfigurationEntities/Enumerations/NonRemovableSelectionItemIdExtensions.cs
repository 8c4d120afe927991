/*
 * Decides, for each case storage type, which NonRemovableSelectionItemId values IsAllowed accepts,
 * and maps each value to its localized display text. The localizer class plugs that mapping into
 * the Localizer base by calling the ToLocalizedString extension, so both paths give the same text.
 * Both extension methods throw ArgumentOutOfRangeException for values their switches do not handle
 * rather than falling back. None maps to an empty string, and IsAllowed returns false for it under
 * every storage type it handles.
 */
using System;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CSS.ToolBox.Localization;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations
{

    /// <summary>
    /// Implements localization for NonRemovableSelectionItemId enumeration.
    /// </summary>
    public sealed class NonRemovableSelectionItemIdLocalizer : Localizer<NonRemovableSelectionItemId>
    {
        /// <summary>
        /// Gets the localized string.
        /// </summary>
        /// <param name="value">The enumeration value.</param>
        /// <returns>
        /// Localized string when a localization is provided otherwise the name of the enumeration value.
        /// </returns>
        public override string ToLocalizedString(NonRemovableSelectionItemId value)
        {
            // Delegates to the extension method below, so this localizer and direct calls on the
            // value give the same text, including an empty string for None.
            return value.ToLocalizedString();
        }
    }

    /// <summary>
    /// Helper extension methods for <see cref="NonRemovableSelectionItemId"/>.
    /// </summary>
    public static class NonRemovableSelectionItemIdExtensions
    {
        /// <summary>
        /// Returns true if calling assembly is allowed to create and remove SelectionItemEntities
        /// with NonRemovableSelectionItemId.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="storageType"></param>
        /// <returns></returns>
        public static bool IsAllowed(this NonRemovableSelectionItemId item,
            CaseStorageType storageType)
        {
            // Rejects an integer cast to the enumeration that names no member before the storage
            // type is looked at, so even TemplateDeviceFile throws for such a value.
            if (!Enum.IsDefined(typeof(NonRemovableSelectionItemId), item))
            {
                throw new ArgumentOutOfRangeException("item");
            }

            // Storage types fall into three groups: template device files allow nothing, hospital
            // and device-file cases allow every item but None, and EMS and local storage allow
            // everything except None and the in-facility locations.
            switch (storageType)
            {
                // Any item gives false here, whether it is None or a real item.
                case CaseStorageType.TemplateDeviceFile:
                    return false;
                case CaseStorageType.Hospital:
                case CaseStorageType.DeviceFile:
                    // For example RaceAsian gives true and None gives false.
                    return item != NonRemovableSelectionItemId.None;
                case CaseStorageType.EMS:
                case CaseStorageType.LocalStorage:
                    // In EMS and local storage the in-facility location items are refused along
                    // with None, while the race, initial rhythm, witness and intervention items
                    // fall through to true.
                    switch (item)
                    {
                        case NonRemovableSelectionItemId.None:
                        case NonRemovableSelectionItemId.LocationInsideFacilityCoronaryCareUnit:
                        case NonRemovableSelectionItemId.LocationInsideFacilityDiagnosticOrTreatmentUnit:
                        case NonRemovableSelectionItemId.LocationInsideFacilityEmergencyDepartment:
                        case NonRemovableSelectionItemId.LocationInsideFacilityGeneralCareFloor:
                        case NonRemovableSelectionItemId.LocationInsideFacilityIntensiveCareUnit:
                        case NonRemovableSelectionItemId.LocationInsideFacilityOperatingSuite:
                        case NonRemovableSelectionItemId.LocationInsideFacilityOtherInHospitalArea:
                        case NonRemovableSelectionItemId.LocationInsideFacilityOutpatientEvaluationUnit:
                        case NonRemovableSelectionItemId.LocationInsideFacilityPostanestheticRecoveryArea:
                            return false;
                    }
                    // Reached by any defined item not listed above, such as
                    // ArrestWitnessedByBystander or TypeOfInterventionNoIntervention.
                    return true;
                default:
                    // Any other CaseStorageType value, defined or not, throws rather than
                    // returning false.
                    throw new ArgumentOutOfRangeException("storageType");
            }
         
        }

        


        /// <summary>
        /// Gets the localized name for this instance.
        /// </summary>
        /// <param name="item">The instance for which the localized name is produced.</param>
        /// <returns>The localized Name</returns>
        public static String ToLocalizedString(this NonRemovableSelectionItemId item)
        {
            // Maps each value to the LocalizableStrings entry of the same name; no IsDefined check
            // is needed here, because an undefined value reaches the default branch.
            switch (item)
            {
                // None has no display text and gives an empty string without a resource lookup.
                case NonRemovableSelectionItemId.None:
                    return String.Empty;
                case NonRemovableSelectionItemId.RaceAfricanAmerican:
                    return LocalizableStrings.RaceAfricanAmerican;
                case NonRemovableSelectionItemId.RaceAmericanOrAlaskanNative:
                    return LocalizableStrings.RaceAmericanOrAlaskanNative;
                case NonRemovableSelectionItemId.RaceAsian:
                    return LocalizableStrings.RaceAsian;
                case NonRemovableSelectionItemId.RaceCaucasian:
                    return LocalizableStrings.RaceCaucasian;
                case NonRemovableSelectionItemId.RaceHispanic:
                    return LocalizableStrings.RaceHispanic;
                case NonRemovableSelectionItemId.RaceOther:
                    return LocalizableStrings.RaceOther;
                case NonRemovableSelectionItemId.RaceUnspecified:
                    return LocalizableStrings.RaceUnspecified;
                case NonRemovableSelectionItemId.InitialRhythmAsystole:
                    return LocalizableStrings.InitialRhythmAsystole;
                case NonRemovableSelectionItemId.InitialRhythmVentricularFibrillation:
                    return LocalizableStrings.InitialRhythmVentricularFibrillation;
                case NonRemovableSelectionItemId.InitialRhythmVentricularTachycardia:
                    return LocalizableStrings.InitialRhythmVentricularTachycardia;
                case NonRemovableSelectionItemId.InitialRhythmOther:
                    return LocalizableStrings.InitialRhythmOther;
                case NonRemovableSelectionItemId.ArrestWitnessedByBystander:
                    return LocalizableStrings.ArrestWitnessedByBystander;
                case NonRemovableSelectionItemId.ArrestWitnessedByEMSPersonnel:
                    return LocalizableStrings.ArrestWitnessedByEMSPersonnel;
                case NonRemovableSelectionItemId.ArrestWitnessedByNone:
                    return LocalizableStrings.ArrestWitnessedByNone;
                case NonRemovableSelectionItemId.TypeOfInterventionNoIntervention:
                    return LocalizableStrings.TypeOfInterventionNoIntervention;
                case NonRemovableSelectionItemId.LocationInsideFacilityCoronaryCareUnit:
                    return LocalizableStrings.LocationInsideFacilityCoronaryCareUnit;
                case NonRemovableSelectionItemId.LocationInsideFacilityDiagnosticOrTreatmentUnit:
                    return LocalizableStrings.LocationInsideFacilityDiagnosticOrTreatmentUnit;
                case NonRemovableSelectionItemId.LocationInsideFacilityEmergencyDepartment:
                    return LocalizableStrings.LocationInsideFacilityEmergencyDepartment;
                case NonRemovableSelectionItemId.LocationInsideFacilityGeneralCareFloor:
                    return LocalizableStrings.LocationInsideFacilityGeneralCareFloor;
                case NonRemovableSelectionItemId.LocationInsideFacilityIntensiveCareUnit:
                    return LocalizableStrings.LocationInsideFacilityIntensiveCareUnit;
                case NonRemovableSelectionItemId.LocationInsideFacilityOperatingSuite:
                    return LocalizableStrings.LocationInsideFacilityOperatingSuite;
                case NonRemovableSelectionItemId.LocationInsideFacilityOtherInHospitalArea:
                    return LocalizableStrings.LocationInsideFacilityOtherInHospitalArea;
                case NonRemovableSelectionItemId.LocationInsideFacilityOutpatientEvaluationUnit:
                    return LocalizableStrings.LocationInsideFacilityOutpatientEvaluationUnit;
                case NonRemovableSelectionItemId.LocationInsideFacilityPostanestheticRecoveryArea:
                    return LocalizableStrings.LocationInsideFacilityPostanestheticRecoveryArea;
                // Any value without a case throws, whether it is undefined or a member with no
                // case here; adding a member means adding a case here and, for EMS and local
                // storage, deciding whether IsAllowed should list it.
                default:
                    throw new ArgumentOutOfRangeException("item");
            }
        }
    }
}
