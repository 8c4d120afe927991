/*
 * Turns each FieldLabel value into its display text by reading the LocalizableFieldLabels property
 * that has the same name. FieldLabelLocalizer plugs this mapping into the Localizer<FieldLabel>
 * base by overriding ToLocalizedString and handing straight to the extension method, so code using
 * a localizer and code calling the extension directly get identical strings. FieldLabel.None
 * yields an empty string instead of a resource lookup. Any value with no case, such as an integer
 * cast to FieldLabel or an enum member added without a matching case here, raises
 * ArgumentOutOfRangeException.
 */
using System;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations
{
    /// <summary>
    /// Localizes <see cref="FieldLabel"/> values.
    /// </summary>
    public sealed class FieldLabelLocalizer : Localizer<FieldLabel>
    {
        /// <summary>
        /// Returns localized string for given <see cref="FieldLabel"/> value.
        /// </summary>
        /// <param name="value"><see cref="FieldLabel"/> for which to return localized string.</param>
        /// <returns>Localized string for given <see cref="FieldLabel"/> value.</returns>
        public override string ToLocalizedString(FieldLabel value)
        {
            // Delegates to the extension method below, so the None-to-empty rule and the exception
            // for unmapped values apply to localizer callers as well.
            return value.ToLocalizedString();
        }
    }

    /// <summary>
    /// Contains extension methods for <see cref="FieldLabel"/>.
    /// </summary>
    public static class FieldLabelExtensions
    {
        /// <summary>
        /// Returns localized string for given <see cref="FieldLabel"/> value.
        /// </summary>
        /// <param name="fieldLabel"><see cref="FieldLabel"/> for which to return localized string.</param>
        /// <returns>Localized string for given <see cref="FieldLabel"/> value.</returns>
        public static string ToLocalizedString(this FieldLabel fieldLabel)
        {
            // Each case returns the LocalizableFieldLabels property named exactly like the enum
            // member, so a new member needs both a resource entry and a case pair here. The cases
            // are grouped by name prefix, and since each case returns at once, their order has no
            // effect on the result.
            switch (fieldLabel)
            {
                // None stands for no label, so it maps to string.Empty rather than to a resource
                // entry and never throws.
                case FieldLabel.None:
                    return string.Empty;
                case FieldLabel.CaseSite:
                    return LocalizableFieldLabels.CaseSite;
                // The last, first and middle name parts are separate labels, each with its own
                // resource entry.
                case FieldLabel.PersonNameLast:
                    return LocalizableFieldLabels.PersonNameLast;
                case FieldLabel.PersonNameFirst:
                    return LocalizableFieldLabels.PersonNameFirst;
                case FieldLabel.PersonNameMiddle:
                    return LocalizableFieldLabels.PersonNameMiddle;
                case FieldLabel.AddressLine1:
                    return LocalizableFieldLabels.AddressLine1;
                case FieldLabel.AddressLine2:
                    return LocalizableFieldLabels.AddressLine2;
                case FieldLabel.PatientUserEnteredId:
                    return LocalizableFieldLabels.PatientUserEnteredId;
                case FieldLabel.PatientGender:
                    return LocalizableFieldLabels.PatientGender;
                case FieldLabel.PatientNationalId:
                    return LocalizableFieldLabels.PatientNationalId;
                case FieldLabel.PatientPhoneNumber:
                    return LocalizableFieldLabels.PatientPhoneNumber;
                case FieldLabel.IncidentUserEnteredId:
                    return LocalizableFieldLabels.IncidentUserEnteredId;
                case FieldLabel.IncidentLocationName:
                    return LocalizableFieldLabels.IncidentLocationName;
                // Cardiac labels cover MI, ST elevation, ROSC, bystander CPR, resuscitation and
                // arrest flags; the abbreviations appear as they stand in both the enum and the
                // resource names.
                case FieldLabel.CardiacPossibleMI:
                    return LocalizableFieldLabels.CardiacPossibleMI;
                case FieldLabel.CardiacConfirmedMI:
                    return LocalizableFieldLabels.CardiacConfirmedMI;
                case FieldLabel.CardiacSTElevation:
                    return LocalizableFieldLabels.CardiacSTElevation;
                case FieldLabel.CardiacROSC:
                    return LocalizableFieldLabels.CardiacROSC;
                case FieldLabel.CardiacBystanderCPR:
                    return LocalizableFieldLabels.CardiacBystanderCPR;
                case FieldLabel.CardiacResuscitationAttempted:
                    return LocalizableFieldLabels.CardiacResuscitationAttempted;
                case FieldLabel.CardiacEtiologyFlag:
                    return LocalizableFieldLabels.CardiacEtiologyFlag;
                case FieldLabel.CardiacConfirmedArrest:
                    return LocalizableFieldLabels.CardiacConfirmedArrest;
                // Outcome labels include both CPC and OPC at discharge and the survival milestones
                // from ED through one year, each with its own resource.
                case FieldLabel.OutcomeCPCAtDischarge:
                    return LocalizableFieldLabels.OutcomeCPCAtDischarge;
                case FieldLabel.OutcomeOPCAtDischarge:
                    return LocalizableFieldLabels.OutcomeOPCAtDischarge;
                case FieldLabel.OutcomeSurvivedToOneYear:
                    return LocalizableFieldLabels.OutcomeSurvivedToOneYear;
                case FieldLabel.OutcomeSurvivedToDischarge:
                    return LocalizableFieldLabels.OutcomeSurvivedToDischarge;
                case FieldLabel.OutcomeSurvivedToAdmission:
                    return LocalizableFieldLabels.OutcomeSurvivedToAdmission;
                case FieldLabel.OutcomeSurvivedToED:
                    return LocalizableFieldLabels.OutcomeSurvivedToED;
                case FieldLabel.CaseEventDeviceTime:
                    return LocalizableFieldLabels.CaseEventDeviceTime;
                case FieldLabel.CaseEventIncludeWaveform:
                    return LocalizableFieldLabels.CaseEventIncludeWaveform;
                case FieldLabel.CaseEventProviderId:
                    return LocalizableFieldLabels.CaseEventProviderId;
                case FieldLabel.CaseEventNote:
                    return LocalizableFieldLabels.CaseEventNote;
                // Device patient record labels cover record identity, device identity and three
                // time-adjustment fields, with system and user adjustments as separate entries.
                case FieldLabel.DevicePatientRecordRecordId:
                    return LocalizableFieldLabels.DevicePatientRecordRecordId;
                case FieldLabel.DevicePatientRecordDeviceModel:
                    return LocalizableFieldLabels.DevicePatientRecordDeviceModel;
                case FieldLabel.DevicePatientRecordDeviceId:
                    return LocalizableFieldLabels.DevicePatientRecordDeviceId;
                case FieldLabel.DevicePatientRecordDeviceSerialNumber:
                    return LocalizableFieldLabels.DevicePatientRecordDeviceSerialNumber;
                case FieldLabel.DevicePatientRecordTimeAdjustmentType:
                    return LocalizableFieldLabels.DevicePatientRecordTimeAdjustmentType;
                case FieldLabel.DevicePatientRecordSystemTimeAdjustment:
                    return LocalizableFieldLabels.DevicePatientRecordSystemTimeAdjustment;
                case FieldLabel.DevicePatientRecordUserTimeAdjustment:
                    return LocalizableFieldLabels.DevicePatientRecordUserTimeAdjustment;
                // Associated device labels repeat the model, serial number and device id concepts
                // under their own resources, so their wording is independent of the device patient
                // record ones.
                case FieldLabel.AssociatedDeviceEntityDeviceModel:
                    return LocalizableFieldLabels.AssociatedDeviceEntityDeviceModel;
                case FieldLabel.AssociatedDeviceEntitySerialNumber:
                    return LocalizableFieldLabels.AssociatedDeviceEntitySerialNumber;
                case FieldLabel.AssociatedDeviceEntityDeviceId:
                    return LocalizableFieldLabels.AssociatedDeviceEntityDeviceId;
                case FieldLabel.EventProviderType:
                    return LocalizableFieldLabels.EventProviderType;
                // Location info labels end the mapping and include transmission time, MAC address,
                // description and type.
                case FieldLabel.LocationInfoEntityTransmissionTime:
                    return LocalizableFieldLabels.LocationInfoEntityTransmissionTime;
                case FieldLabel.LocationInfoEntityMACAddress:
                    return LocalizableFieldLabels.LocationInfoEntityMACAddress;
                case FieldLabel.LocationInfoEntityDescription:
                    return LocalizableFieldLabels.LocationInfoEntityDescription;
                case FieldLabel.LocationInfoEntityType:
                    return LocalizableFieldLabels.LocationInfoEntityType;
                // With FieldLabel.None already handled, this branch only fires for undefined
                // numeric values or enum members lacking a case, and the exception names the
                // parameter fieldLabel.
                default:
                    throw new ArgumentOutOfRangeException("fieldLabel");
            }
        }
    }
}
