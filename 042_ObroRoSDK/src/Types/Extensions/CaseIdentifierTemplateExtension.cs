/*
 * Maps each case identification template value to the macro token used inside ID template strings.
 * CaseIdentificationConfiguration.GetTemplateElement returns this token, for example DeviceId
 * gives "<DeviceID>".
 */
using System;

namespace ObroRo.SDK.Types.Extensions
{
    internal static class CaseIdentifierTemplateExtension
    {
        public static string ToMacroDefinition(this SdkCaseIdentificationTemplate caseIdentifierTemplate)
        {
            switch (caseIdentifierTemplate)
            {
                case SdkCaseIdentificationTemplate.DeviceId: return "<DeviceID>";
                case SdkCaseIdentificationTemplate.DeviceModel: return "<Model>";
                case SdkCaseIdentificationTemplate.DevicePowerOn: return "<PowerOnTime>";
                case SdkCaseIdentificationTemplate.DeviceSerialNumber: return "<SerialNumber>";
                case SdkCaseIdentificationTemplate.DeviceSiteNumber: return "<Site>";
                case SdkCaseIdentificationTemplate.DevicePatientRecordId: return "<DPRID>";
                case SdkCaseIdentificationTemplate.PatientId: return "<PatientID>";
                case SdkCaseIdentificationTemplate.IncidentId: return "<IncidentID>";
                // Any value outside the eight listed members, such as an arbitrary integer cast to
                // the enum, throws here rather than yielding a token.
                default: throw new ArgumentOutOfRangeException("caseIdentifierTemplate");
            }
        }
    }
}
