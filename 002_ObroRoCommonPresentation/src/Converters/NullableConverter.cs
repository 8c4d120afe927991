/*
 * Passes a bound value through unchanged, substituting DefaultValue for null and throwing
 * ArgumentException when the value's type cannot be assigned to the target type, e.g. a string
 * bound to an int property; only one-way binding is supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ObroRo.Common.Presentation.Resources;

namespace ObroRo.Common.Presentation.Converters
{
    public class NullableConverter : IValueConverter
    {
        public object DefaultValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return DefaultValue;
            }

            if (!targetType.IsAssignableFrom(value.GetType()))
            {
                throw new ArgumentException(NonLocalizableStrings.TheValueMustBeConvertibleToTargetTypeError, "value");
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
