using System;
using System.Globalization;
using System.Windows.Data;

namespace ObroRo.Common.Presentation.Converters
{
    /// <summary>
    /// Converter that checks if a value falls within a specified range
    /// Converter must be parameterized by Min and Max
    /// </summary>
    [ValueConversion(typeof(int), typeof(bool))]
    public class IsOutOfRangeConverter : IValueConverter
    {
        /// <summary>
        /// The minimum value of the range
        /// </summary>
        public int Min
        {
            get;
            set;
        }

        /// <summary>
        /// The maximum value of the range
        /// </summary>
        public int Max
        {
            get;
            set;
        }

        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <param name="targetType">Target type - must be bool or bool?</param>
        /// <param name="parameter">Optional parameter</param>
        /// <param name="culture">Culture info</param>
        /// <returns>True if the value falls outside the specifed range, false if otherwise</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int. Any other boxed type, such as long, fails the
            // unboxing before targetType is checked.
            long longValue = (int)value;
            // The result is only meaningful as a bool, so any other binding target is refused.
            if ((targetType != typeof(bool)) && (targetType != typeof(bool?)))
            {
                throw new ArgumentOutOfRangeException("targetType");
            }

            // Both bounds are inclusive. With Min 0 and Max 10, the value 10 gives false and 11
            // gives true. If Min exceeds Max, every value is out of range.
            return ((longValue < Min) || (longValue > Max));
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <param name="targetType">Target type</param>
        /// <param name="parameter">Optional parameter</param>
        /// <param name="culture">Culture info</param>
        /// <returns>Nothing - throws an exception</returns>
        /// <exception cref="NotSupportedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This converter is one-way only.
            throw new NotSupportedException();
        }
    }
}
