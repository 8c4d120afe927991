using System;

namespace ObroRo.Common.Presentation.Converters
{
    /// <summary>
    /// Converts date-times to strings.
    /// </summary>
    public class DateTimeToStringConverter
    {
        /// <summary>
        /// The date and the time of the given value, in the "G" pattern of the current culture; null gives
        /// an empty string.
        /// </summary>
        public static string Convert(DateTime? value)
        {
            return value != null ? value.Value.ToString("G") : string.Empty;
        }
    }
}
