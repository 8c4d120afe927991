/*
 * Casts SdkBpUnits to and from the interop BP_UNITS by keeping the numeric value; the class and
 * both methods are internal.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.SDK.Types
{
    internal static class SdkBpUnitsExtensions
    {
        // NOTE: The SdkBpUnits and BP_UNITS enumerations are auto-generated

        internal static BP_UNITS ToOriginalType(this SdkBpUnits x)
        {
            // The cast checks no range.
            return (BP_UNITS)x;
        }

        internal static SdkBpUnits ToImportedType(this BP_UNITS x)
        {
            return (SdkBpUnits)x;
        }
    }
}
