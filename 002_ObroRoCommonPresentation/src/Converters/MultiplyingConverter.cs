using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ObroRo.Common.Presentation.Resources;

namespace ObroRo.Common.Presentation.Converters
{
    /// <summary>
    /// Multiplies two doubles
    /// </summary>
    [ValueConversion(typeof(double), typeof(double))]
    public class MultiplyingConverter : FrameworkElement, IMultiValueConverter, IValueConverter
    {
        /// <summary>
        /// Multiplies the values to an one value
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Accepted targets are double, double? and object; anything else throws.
            if (targetType != typeof(double) && targetType != typeof(double?) && targetType != typeof(object))
            {
                throw new InvalidOperationException(NonLocalizableStrings.ConverterTargetMustBeDouble);
            }

            // An unresolved binding source supplies UnsetValue, which is passed on here instead of
            // reaching the IConvertible cast below.
            if (values.Contains(DependencyProperty.UnsetValue))
            {
                return DependencyProperty.UnsetValue;
            }

            // Each value is converted with the invariant culture, so a string like "2.5" parses
            // with a dot. Example: 3 and "2.5" give 7.5, and an empty array gives 1.0.
            return 
                values
                .Select(obj => ((IConvertible)obj).ToDouble(CultureInfo.InvariantCulture))
                .Aggregate(1.0, (a, b) => a * b);
        }

        /// <summary>
        /// Not supported
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Use this when you need to multiply stuff in Bindings. Unit needs to be double like 2.0.
        /// If parameter is not set, value is just returned.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a parameter the value passes through unchanged and is not checked against
            // targetType.
            if (parameter == null)
            {
                return value;
            }
            return Convert(new[] { value, parameter }, targetType, null, culture);
        }

        /// <summary>
        /// Not supported
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
