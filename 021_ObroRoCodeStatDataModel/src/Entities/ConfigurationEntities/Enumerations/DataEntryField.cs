/*
 * Enumerates the data entry fields that field definitions are keyed by. Every member has an
 * explicit value from 0 to 53, so reordering the lines would not change any number. Values 19 to
 * 33 are numbered custom and annotation slots, and 34 to 39 are equipment use slots. Values from
 * 47 up are case view keys.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations
{
    [ComVisible(true)]
    [Guid("436F0E71-B43F-4F94-87C0-096E9989901F")]
    public enum DataEntryField
    {
        /// <summary>
        /// None is 0, which is the default of an uninitialized DataEntryField.
        /// </summary>
        None = 0,
        Race = 1,
        IncidentType = 2,
        IncidentLocationType = 3,
        IncidentGeographicCode = 4,
        LocationInsideFacility = 5,
        City = 6,
        StateOrProvince = 7,
        PostalCode = 8,
        Country = 9,
        CountyOrRegion = 10,
        ResponderType = 11,
        StatusAtDispatch = 12,
        TypeOfIntervention = 13,
        InitialRhythm = 14,
        ArrestWitnessedBy = 15,
        Destination = 16,
        ResponseVehicle = 17,
        TransportVehicle = 18,
        /// <summary>
        /// There are three custom slots each for the patient, response, cardiac and outcome groups,
        /// taking values 19 to 30.
        /// </summary>
        CustomPatientField1 = 19,
        CustomPatientField2 = 20,
        CustomPatientField3 = 21,
        CustomResponseField1 = 22,
        CustomResponseField2 = 23,
        CustomResponseField3 = 24,
        CustomCardiacField1 = 25,
        CustomCardiacField2 = 26,
        CustomCardiacField3 = 27,
        CustomOutcomeField1 = 28,
        CustomOutcomeField2 = 29,
        CustomOutcomeField3 = 30,
        /// <summary>
        /// Three annotation slots take values 31 to 33.
        /// </summary>
        AnnotationField1 = 31,
        AnnotationField2 = 32,
        AnnotationField3 = 33,
        /// <summary>
        /// Six equipment use slots take values 34 to 39.
        /// </summary>
        EquipmentUse1 = 34,
        EquipmentUse2 = 35,
        EquipmentUse3 = 36,
        EquipmentUse4 = 37,
        EquipmentUse5 = 38,
        EquipmentUse6 = 39,
        Anatomy = 40,
        ExitPoint = 41,
        PaddleOrBarSize = 42,
        PreparationType = 43,
        LeadType = 44,
        Defibrillator = 45,
        EnergyUnit = 46,
        // Case view data entry keys (005) with no configurable definition: neither predefined nor
        // custom, so configuration lookups reject them.
        PatientAddressLine1 = 47,
        /// <summary>
        /// The case view keys continue here. An entry appended after CallTime without a value would
        /// get the next implicit value, 54.
        /// </summary>
        PatientAddressLine2 = 48,
        CardiacMiscStatsGroup = 49,
        CardiacCaseLevelGroup = 50,
        CardiacCaseDetailsGroup = 51,
        CallDate = 52,
        CallTime = 53,
    }
}
