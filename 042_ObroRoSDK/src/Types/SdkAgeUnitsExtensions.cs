/*
 * Maps SdkAgeUnits to and from the data model's AgeUnits by numeric cast, and gives SDK callers a
 * localized display string.
 */
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.SDK.Types
{
    public static class SdkAgeUnitsExtensions
    {
        // NOTE: The SdkAgeUnits and AgeUnits enumerations are auto-generated

        internal static AgeUnits ToOriginalType(this SdkAgeUnits x)
        {
            return (AgeUnits)x;
        }

        internal static SdkAgeUnits ToImportedType(this AgeUnits x)
        {
            return (SdkAgeUnits)x;
        }

        public static string ToLocalizedString(this SdkAgeUnits val)
        {
            // The text comes from the AgeUnits overload once the value is cast back.
            return val.ToOriginalType().ToLocalizedString();
        }
    }
}
