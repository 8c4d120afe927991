/*
 * Converts SdkCPRAlgorithmResult to and from the data model's CPRAlgorithmResult by casting the
 * underlying value, so both enumerations must number their members alike.
 */
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.SDK.Types
{
    internal static class SdkCPRAlgorithmResultExtensions
    {
        // NOTE: The SdkCPRAlgorithmResult and CPRAlgorithmResult enumerations are auto-generated

        internal static CPRAlgorithmResult ToOriginalType(this SdkCPRAlgorithmResult x)
        {
            return (CPRAlgorithmResult)x;
        }

        internal static SdkCPRAlgorithmResult ToImportedType(this CPRAlgorithmResult x)
        {
            // Out-of-range values pass through unchanged.
            return (SdkCPRAlgorithmResult)x;
        }
    }
}
