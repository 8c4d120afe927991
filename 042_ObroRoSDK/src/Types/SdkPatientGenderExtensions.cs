/*
 * Converts SdkPatientGender to and from the data model's PatientGender by numeric cast, and gives
 * SDK callers a localized display string.
 */
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.SDK.Types
{
    public static class SdkPatientGenderExtensions
    {
        // NOTE: The SdkPatientGender and PatientGender enumerations are auto-generated

        internal static PatientGender ToOriginalType(this SdkPatientGender x)
        {
            return (PatientGender)x;
        }

        internal static SdkPatientGender ToImportedType(this PatientGender x)
        {
            return (SdkPatientGender)x;
        }

        public static string ToLocalizedString(this SdkPatientGender val)
        {
            // Localization is done by the PatientGender overload, reached through ToOriginalType.
            return val.ToOriginalType().ToLocalizedString();
        }
    }
}
