/*
 * Casts SdkTwelveLeadType to and from the interop TwelveLeadType by underlying value; the class
 * and both methods are internal.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.SDK.Types
{
    internal static class SdkTwelveLeadTypeExtensions
    {
        // NOTE: The SdkTwelveLeadType and TwelveLeadType enumerations are auto-generated

        internal static TwelveLeadType ToOriginalType(this SdkTwelveLeadType x)
        {
            // An undefined value is not rejected.
            return (TwelveLeadType)x;
        }

        internal static SdkTwelveLeadType ToImportedType(this TwelveLeadType x)
        {
            return (SdkTwelveLeadType)x;
        }
    }
}
