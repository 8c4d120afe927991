/*
 * Casts SdkEtCO2Units to and from the interop ETCO2_UNITS, keeping the numeric value; the class
 * and both methods are internal.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.SDK.Types
{
    internal static class SdkEtCO2UnitsExtensions
    {
        // NOTE: The SdkEtCO2Units and ETCO2_UNITS enumerations are auto-generated

        internal static ETCO2_UNITS ToOriginalType(this SdkEtCO2Units x)
        {
            // No range check is made.
            return (ETCO2_UNITS)x;
        }

        internal static SdkEtCO2Units ToImportedType(this ETCO2_UNITS x)
        {
            return (SdkEtCO2Units)x;
        }
    }
}
