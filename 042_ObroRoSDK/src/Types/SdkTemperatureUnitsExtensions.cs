/*
 * Converts SdkTemperatureUnits to and from the interop TEMPERATURE_UNITS by numeric cast, so a
 * value keeps its number across the boundary.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.SDK.Types
{
    internal static class SdkTemperatureUnitsExtensions
    {
        // NOTE: The SdkTemperatureUnits and TEMPERATURE_UNITS enumerations are auto-generated

        internal static TEMPERATURE_UNITS ToOriginalType(this SdkTemperatureUnits x)
        {
            // Undefined values pass through unchanged.
            return (TEMPERATURE_UNITS)x;
        }

        internal static SdkTemperatureUnits ToImportedType(this TEMPERATURE_UNITS x)
        {
            return (SdkTemperatureUnits)x;
        }
    }
}
