using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations
{
    /// <summary>
    /// Display text comes from FieldLabelLocalizer, which the Localizable attribute names.
    /// </summary>
    [ComVisible(true)]
    [Guid("7EB46208-EADC-409A-89CB-A640D7C5594C")]
    [LocalizableAttribute(typeof(FieldLabelLocalizer))]
    public enum FieldLabel
    {
        //Don't delete or change order of existing entries!
        None = 0,
        /// <summary>
        /// From PersonNameFirst on, values are implicit, so PersonNameFirst is 3 and
        /// EventProviderType is 41; an insertion anywhere shifts every later value.
        /// </summary>
        CaseSite = 1,
        PersonNameLast = 2,
        PersonNameFirst,
        PersonNameMiddle,
        AddressLine1,
        AddressLine2,
        PatientUserEnteredId,
        PatientGender,
        PatientNationalId,
        PatientPhoneNumber,
        IncidentUserEnteredId,
        IncidentLocationName,
        CardiacPossibleMI,            // part of the case
        CardiacConfirmedMI,
        CardiacSTElevation,
        CardiacROSC,
        CardiacBystanderCPR,
        CardiacResuscitationAttempted,
        CardiacEtiologyFlag,
        CardiacConfirmedArrest,
        OutcomeCPCAtDischarge,
        OutcomeOPCAtDischarge,
        OutcomeSurvivedToOneYear,
        OutcomeSurvivedToDischarge,
        OutcomeSurvivedToAdmission,
        OutcomeSurvivedToED,
        CaseEventDeviceTime,          // part of the event if defined there.  If displayed on detail screen then only this field is displayed.
        CaseEventIncludeWaveform,
        CaseEventProviderId,
        CaseEventNote,
        DevicePatientRecordRecordId,
        DevicePatientRecordDeviceModel,
        DevicePatientRecordDeviceId,
        DevicePatientRecordDeviceSerialNumber,
        DevicePatientRecordTimeAdjustmentType,
        DevicePatientRecordSystemTimeAdjustment,
        DevicePatientRecordUserTimeAdjustment,
        AssociatedDeviceEntityDeviceModel,
        AssociatedDeviceEntitySerialNumber,
        AssociatedDeviceEntityDeviceId,
        /// <summary>
        /// New entries belong after this one so that existing values keep their numbers.
        /// </summary>
        EventProviderType,            // not part of the case (only required when speeding up case creation)
        LocationInfoEntityTransmissionTime,
        LocationInfoEntityMACAddress,
        LocationInfoEntityDescription,
        LocationInfoEntityType
    }
}
