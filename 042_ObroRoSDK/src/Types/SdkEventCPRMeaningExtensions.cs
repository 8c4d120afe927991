/*
 * Converts SdkEventCPRMeaning to and from the data model's EventCPRMeaning by numeric cast; only
 * the localized-string method is public.
 */
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.SDK.Types
{
	public static class SdkEventCPRMeaningExtensions
    {
        // NOTE: The SdkEventCPRMeaning and EventCPRMeaning enumerations are auto-generated

        internal static EventCPRMeaning ToOriginalType(this SdkEventCPRMeaning x)
        {
            return (EventCPRMeaning)x;
        }

        internal static SdkEventCPRMeaning ToImportedType(this EventCPRMeaning x)
        {
            return (SdkEventCPRMeaning)x;
        }

        public static string ToLocalizedString(this SdkEventCPRMeaning val)
        {
            // The EventCPRMeaning overload produces the text once the value is cast back.
            return val.ToOriginalType().ToLocalizedString();
        }
    }
}
