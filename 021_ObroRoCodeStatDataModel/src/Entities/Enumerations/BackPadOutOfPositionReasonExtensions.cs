/*
 * Formats a back-pad reason by putting its integer value, written in upper-case hexadecimal, into
 * a localized format string; for example, a value of 26 gives "1A".
 */
using ObroRo.CodeStatDataModel.Resources;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class BackPadOutOfPositionReasonExtensions
    {
        public static string ToLocalizedString(this BackPadOutOfPositionReason value)
        {
            return string.Format(LocalizableStrings.BackPadOutOfPositionReasonFormatString, ((int) value).ToString("X"));
        }
    }
}
