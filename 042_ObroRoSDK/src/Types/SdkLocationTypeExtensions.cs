/*
 * Converts SdkLocationType to and from the interop LocationType by numeric cast, so both
 * enumerations must use matching numbers.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.SDK.Types
{
    internal static class SdkLocationTypeExtensions
    {
        // NOTE: The SdkLocationType and LocationType enumerations are auto-generated

        internal static LocationType ToOriginalType(this SdkLocationType x)
        {
            // No range check is made.
            return (LocationType)x;
        }

        internal static SdkLocationType ToImportedType(this LocationType x)
        {
            return (SdkLocationType)x;
        }
    }
}
