/*
 * Numbers the selection-list items that users cannot remove. They are grouped as race, initial
 * rhythm, arrest witness, intervention type and in-facility location. Each member has an explicit
 * value, and None (0) marks an item that can be removed. The enum is exposed to COM and is
 * localized through its Localizable attribute.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations
{
    /// <summary>
    /// All item ids of selection lists which cannot be removed by user
    /// </summary>
    [Guid("7FCFBC03-C010-40EC-80F8-D690257BE88E")]
    [ComVisible(true)]
    [Localizable(typeof(NonRemovableSelectionItemIdLocalizer))]
    public enum NonRemovableSelectionItemId
    {
        /// <summary>
        /// None is the default value, and SelectionItemEntity treats an item as removable only when
        /// its id is None and the item is unused.
        /// </summary>
        None = 0,
        RaceAfricanAmerican = 1,
        RaceAmericanOrAlaskanNative = 2,
        RaceAsian = 3,
        RaceCaucasian = 4,
        RaceHispanic = 5,
        RaceOther = 6,
        RaceUnspecified = 7,
        InitialRhythmAsystole = 8,
        InitialRhythmVentricularFibrillation = 9,
        InitialRhythmVentricularTachycardia = 10,
        InitialRhythmOther = 11,
        ArrestWitnessedByBystander = 12,
        /// <summary>
        /// Values 13 and 15 are not assigned, so the witness members are numbered 12, 14 and 16.
        /// </summary>
        ArrestWitnessedByEMSPersonnel = 14,
        ArrestWitnessedByNone = 16,
        TypeOfInterventionNoIntervention = 17,
        LocationInsideFacilityCoronaryCareUnit = 18,
        LocationInsideFacilityDiagnosticOrTreatmentUnit = 19,
        LocationInsideFacilityEmergencyDepartment = 20,
        LocationInsideFacilityGeneralCareFloor = 21,
        LocationInsideFacilityIntensiveCareUnit = 22,
        LocationInsideFacilityOperatingSuite = 23,
        LocationInsideFacilityOtherInHospitalArea = 24,
        LocationInsideFacilityOutpatientEvaluationUnit = 25,
        LocationInsideFacilityPostanestheticRecoveryArea = 26
    }
}
