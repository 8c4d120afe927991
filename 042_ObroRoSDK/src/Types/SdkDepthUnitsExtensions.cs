/*
 * Casts SdkDepthUnits to and from the interop DEPTH_UNITS through their underlying number; the
 * class and both conversions are internal.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.SDK.Types
{
    internal static class SdkDepthUnitsExtensions
    {
        // NOTE: The SdkDepthUnits and DEPTH_UNITS enumerations are auto-generated

        internal static DEPTH_UNITS ToOriginalType(this SdkDepthUnits x)
        {
            // An undefined value is not rejected.
            return (DEPTH_UNITS)x;
        }

        internal static SdkDepthUnits ToImportedType(this DEPTH_UNITS x)
        {
            return (SdkDepthUnits)x;
        }
    }
}
