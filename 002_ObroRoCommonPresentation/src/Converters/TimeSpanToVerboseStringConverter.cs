using System;
using System.Globalization;
using System.Windows.Data;
using ObroRo.Common.Presentation.Resources;

namespace ObroRo.Common.Presentation.Converters
{
    /// <summary>
    /// Converts TimeSpan value to a verbose textual representation. E.g. if the value
    /// is a minute or less, it will provide a number of seconds only.
    /// 
    /// The converter doesn't expect convert-back operation to be called.
    /// 
    /// The target type can be a string, or an object. In the latter case it is assumed
    /// that a string is required and the conversion is done accordingly.
    /// 
    /// <seealso cref="TimeSpanToStringConverter" />
    /// <seealso cref="NullableTimeSpanToVerboseStringConverter" />
    /// </summary>
    [ValueConversion(typeof(TimeSpan), typeof(string))]
    [ValueConversion(typeof(TimeSpan?), typeof(string))]
    public class TimeSpanToVerboseStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts the value to textual representation.
        /// </summary>
        /// <param name="value">Value to be converted. Should be either null or 
        /// an instance of Nullable(TimeSpan).</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">Unused.</param>
        /// <param name="culture">Unused.</param>
        /// <returns>Textual representation of the value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only string or object targets are accepted, and object targets receive a string.
            if (targetType != typeof(string) && targetType != typeof(object))
            {
                throw new InvalidOperationException(NonLocalizableStrings.TheTargetMustBeStringError);
            }

            // Null gives null. A source that is not a TimeSpan throws InvalidCastException.
            return Convert((TimeSpan?)value);
        }

        public static string Convert(TimeSpan? value)
        {
            if (value.HasValue)
            {
                // Under 60.5 seconds, for example 45 or 60.4, the seconds-only format is used. At
                // 61 seconds or null, TimeSpanToStringConverter handles the value.
                if (value.Value.TotalSeconds < 60.5)
                {
                    return String.Format(LocalizableStrings.TimeSpanToVerboseStringConverterSecondsFormatString, value.Value.TotalSeconds);
                }
            }

            return TimeSpanToStringConverter.Convert(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
