/*
 * Gives each TimeAdjustmentType a localized name. A sealed Localizer subclass plugs that into the
 * generic localizer by forwarding to the extension.
 */
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public sealed class TimeAdjustmentTypeLocalizer : Localizer<TimeAdjustmentType>
    {
        public override string ToLocalizedString(TimeAdjustmentType value)
        {
            return value.ToLocalizedString();
        }
    }

    public static class TimeAdjustmentTypeHelper
    {
        public static string ToLocalizedString(this TimeAdjustmentType value)
        {
            switch (value)
            {
                case TimeAdjustmentType.None:
                    return LocalizableStrings.TimeAdjustmentTypeNone;

                case TimeAdjustmentType.User:
                    return LocalizableStrings.TimeAdjustmentTypeUser;

                case TimeAdjustmentType.System:
                    return LocalizableStrings.TimeAdjustmentTypeSystem;

                default:
                    // Values other than None, User and System throw instead of yielding a fallback
                    // label, so any further member needs its own case here.
                    throw new System.ArgumentOutOfRangeException("value");
            }
        }
    }
}
