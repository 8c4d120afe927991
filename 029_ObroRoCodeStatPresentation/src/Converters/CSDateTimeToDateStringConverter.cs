/*
 * Turns DateTime values into culture-formatted short-date strings for WPF bindings. The interface
 * method requires a string target, maps null to an empty string and hands other values to the
 * static overload. ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CSE = ObroRo.CodeStat.Presentation.Resources.NonLocalizableStrings;

namespace ObroRo.CodeStat.Presentation.Converters
{
    [ValueConversion(typeof (DateTime), typeof (string))]
    public class CSDateTimeToDateStringConverter : IValueConverter
    {
        /// <summary>
        /// Uses the "d" short-date pattern of the current thread culture, not the culture argument
        /// a binding passes. A null input gives null here, unlike the interface method.
        /// </summary>
        public static string Convert(DateTime? value)
        {
            return value != null
                       ? value.Value.ToString("d")
                       : null;
        }

        #region IValueConverter interface implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof (string))
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        CSE.InvalidConverterTargetTypeFormatString,
                        targetType,
                        typeof (string)));
            }

            // A non-null value must be a boxed DateTime, otherwise the unboxing cast throws.
            return value != null
                       ? Convert((DateTime) value)
                       : string.Empty;
        }

        /// <summary>
        /// Conversion is not supported. Use <seealso cref="Convert(DateTime?)"/> with its explicit
        /// nullable argument type for conversion of null references
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
