using System;
using System.Globalization;
using System.Windows.Data;
using ObroRo.CSS.ToolBox;
using ObroRo.Common.Presentation.Resources;

namespace ObroRo.Common.Presentation.Converters
{
    /// <summary>
    /// Converts ByteSize value to string
    /// </summary>
    [ValueConversion(typeof(long), typeof(string))]
    public class ByteSizeToStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts ByteSize value to string with correct suffix.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only string targets are accepted; any other target type throws.
            if (targetType != typeof(string))
            {
                throw new InvalidOperationException(NonLocalizableStrings.TheTargetMustBeStringError);
            }
            
            // The unboxing cast needs a boxed long; a boxed int or a null value throws here.
            return ByteSizeHelper.FormatSize((Int64)value);
        }

        /// <summary>
        /// Cannot convert back
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
