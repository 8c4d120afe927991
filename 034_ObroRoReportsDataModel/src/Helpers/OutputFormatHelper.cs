using ObroRo.ReportsDataModel.Resources;
using System;

namespace ObroRo.ReportsDataModel.Helpers
{
    /// <summary>
    /// This helper class add some functionality which avoid the writing the duplicate code
    /// </summary>
    public static class OutputFormatHelper
    {
        /// <summary>
        /// {1:P} multiplies the fraction by 100 and uses the current culture's percent pattern: 3
        /// of 12 gives 0.25, shown as 25 % with that culture's decimals.
        /// </summary>
        private const String PercentStringFormat = "N = {0} ({1:P})";
        private const String SimpleStringFormat = "N = {0}";

        #region Public Methods

        /// <summary>
        /// Gets the count together with its percentage of the total.
        /// </summary>
        /// <param name="value">The count.</param>
        /// <param name="total">The total.</param>
        /// <returns>"N = value" followed by value as a percentage of total in parentheses</returns>
        public static String GetPercentString(UInt32 value, UInt32 total)
        {
            // Both counts are widened to Double so the ratio is not integer division, where 1 of 3
            // would give 0.
            return GetPercentString((Double)value, (Double)total);
        }

        public static String GetPercentString(Double value, Double total)
        {
            // A zero total prints a 0 percentage instead of dividing, which would give NaN or
            // Infinity.
            if (total == 0)
                return String.Format(PercentStringFormat, value, 0);
            else
                return String.Format(PercentStringFormat, value, (value / total));
        }

        public static String GetSingleString<T>(T value)
        {
            return String.Format(SimpleStringFormat, value);
        }

        /// <summary>
        /// Gets the formatted string for the value rounded with given decimals.
        /// if the value is double.NaN, then the empty statistic value is returned.
        /// </summary>
        /// <param name="v">The number</param>
        /// <param name="digits">The number of decimals to round the numeric part.</param>
        /// <param name="format">The numeric format string.</param>
        /// <returns>The rounded and formatted value.</returns>
        public static String FormatWithRound(Double v, Int32 digits = 0, String format = "N0")
        {
            if (!Double.IsNaN(v))
            {
                // Math.Round rounds midpoints to even, so 2.5 with 0 digits gives 2. Digits must
                // be 0 to 15, or Math.Round throws ArgumentOutOfRangeException.
                return Math.Round(v, digits).ToString(format);
            }
            else
            {
                return LocalizableStrings.EmptyStatisticValue;
            }
        }

        public static string GetRangeString(double lsValue, double rsValue)
        {
            // Each NaN bound is shown as "-" and every other bound with one decimal: 2.34 and 7
            // give "(2.3,7.0)".
            if (double.IsNaN(rsValue) && double.IsNaN(lsValue))
            {
                return "(-,-)";
            }
            else if (double.IsNaN(rsValue))
            {
                return String.Format("({0:0.0},-)", lsValue);
            }
            else if (double.IsNaN(lsValue))
            {
                return String.Format("(-,{0:0.0})", rsValue);
            }
            else
            {
                return String.Format("({0:0.0},{1:0.0})", lsValue, rsValue);
            }
        }

        #endregion
    }
}
