using System;
using System.Windows.Data;

namespace ObroRo.Common.Presentation.Converters
{
    /// <summary>
    /// Converts time spans to strings.
    /// </summary>
    [ValueConversion(typeof(TimeSpan), typeof(string))]
    [ValueConversion(typeof(TimeSpan?), typeof(string))]
    public class TimeSpanToStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.A return value of <see cref="System.Windows.DependencyProperty.UnsetValue"/> indicates that the converter did not produce a value, and that the binding will use the <see cref="System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else will use the default value.A return value of <see cref="System.Windows.Data.Binding.DoNothing"/> indicates that the binding does not transfer the value or use the <see cref="System.Windows.Data.BindingBase.FallbackValue"/> or the default value.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        /// If <paramref name="targetType"/> is neither <see cref="string"/> nor <see cref="object"/>.
        /// </exception>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Object is accepted as well as string, so bindings whose target property is typed
            // object also work.
            if (targetType != typeof(string) && targetType != typeof(object))
            {
                throw new InvalidOperationException(Resources.NonLocalizableStrings.TheTargetMustBeStringError);
            }

            // A boxed TimeSpan unboxes to TimeSpan? and null stays null; a value of any other type
            // throws InvalidCastException.
            return Convert((TimeSpan?)value);
        }

        /// <summary>
        /// Converts the specified value to a string.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// String representation for the given <see cref="TimeSpan"/> <paramref name="value"/>.
        /// </returns>
        public static string Convert(TimeSpan? value)
        {
            // We don't show any time if value is null.
            if (value == null)
            {
                return string.Empty;
            }

            // Rounds to whole seconds with Math.Round's default round-half-to-even: 89.5 s gives
            // 00:01:30, but 2.5 s gives 00:00:02. The default TimeSpan format adds a day part past
            // 24 hours, for example 1.02:00:00.
            return TimeSpan.FromSeconds(Math.Round((value ?? TimeSpan.Zero).TotalSeconds)).ToString();
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">
        ///   The value that is produced by the binding target.
        /// </param>
        /// <param name="targetType">
        ///   The type to convert to.
        /// </param>
        /// <param name="parameter">
        ///   The converter parameter to use.
        /// </param>
        /// <param name="culture">
        ///   The culture to use in the converter.
        /// </param>
        /// <exception cref="System.NotSupportedException">
        /// Always.
        /// </exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
