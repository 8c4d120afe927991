/*
 * Converts SdkDeviceModel to and from the data model's DeviceModel by numeric cast, and lets SDK
 * callers get a localized name.
 */
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.SDK.Types
{
    public static class SdkDeviceModelExtensions
    {
        // NOTE: The SdkDeviceModel and DeviceModel enumerations are auto-generated

        internal static DeviceModel ToOriginalType(this SdkDeviceModel x)
        {
            return (DeviceModel)x;
        }

        internal static SdkDeviceModel ToImportedType(this DeviceModel x)
        {
            return (SdkDeviceModel)x;
        }

        public static string ToLocalizedString(this SdkDeviceModel val)
        {
            // Delegates to DeviceModelHelper after conversion, passing false as its second
            // argument.
            return DeviceModelHelper.ToLocalizedString(val.ToOriginalType(), false);
        }
    }
}
