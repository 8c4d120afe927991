/*
 * Casts the interop interval type to the SDK enum by numeric value, so both enums must keep
 * matching numbers.
 */
using ObroRo.Interop.CprAnalysis;

namespace ObroRo.SDK.CPR.Statistics
{
    internal static class SdkCprStatisticsIntervalTypeExtensions
    {
        internal static SdkCprStatisticsIntervalType ToImportedType(this ICprStatisticsInterval_Type x)
        {
            return (SdkCprStatisticsIntervalType) x;
        }

    }
}
