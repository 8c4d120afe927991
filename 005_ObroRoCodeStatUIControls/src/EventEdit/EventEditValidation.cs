/*
 * Checks text from event edit fields as whole numbers within fixed inclusive ranges. It returns a
 * localized error message, or an empty string when the text is valid.
 */
using ObroRo.CodeStat.UI.Controls.EventEdit.Resources;

namespace ObroRo.CodeStat.UI.Controls.EventEdit
{
    internal static class EventEditValidation
    {
        private const int MinShockEnergy = 0;
        private const int MaxShockEnergy = 1000;
        private const int MinNumberOfAttempts = 0;
        private const int MaxNumberOfAttempts = 1000;

        public const int MaxStringEventValueLength = 255;

        /// <summary>
        /// Parses as long so that text beyond the int range still parses and then gets the range
        /// message; for example "3000000000" checked against the int bounds yields the range error,
        /// not the numeric one.
        /// </summary>
        private static string ValidateIntegerValue(string fieldValue, int minValue, int maxValue)
        {
            long value;
            if (!long.TryParse(fieldValue, out value))
            {
                return LocalizableEventEditStrings.ValidationErrorNumericValuesAllowed;
            }

            // Both bounds are inclusive: 0 and 1000 pass the shock energy check, while 1001 fails.
            if (value > maxValue || value < minValue)
            {
                return string.Format(LocalizableEventEditStrings.ValidationErrorValueExceedsRangeFormatString, minValue, maxValue);
            }

            return string.Empty;
        }

        public static string ValidateIntegerValue(string fieldValue)
        {
            return ValidateIntegerValue(fieldValue, int.MinValue, int.MaxValue);
        }

        public static string ValidateNumberOfAttemptsValue(string fieldValue)
        {
            return ValidateIntegerValue(fieldValue, MinNumberOfAttempts, MaxNumberOfAttempts);
        }

        public static string ValidateShockEnergyValue(string fieldValue)
        {
            return ValidateIntegerValue(fieldValue, MinShockEnergy, MaxShockEnergy);
        }
    }
}
