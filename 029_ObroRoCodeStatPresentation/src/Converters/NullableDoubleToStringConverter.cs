/*
 * Binds nullable doubles to text. The reverse direction returns a boxed double when the text
 * parses and null when it does not, which leaves a double? target empty.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ObroRo.CodeStat.Presentation.Converters
{
    [ValueConversion(typeof (double?), typeof (string))]
    public class NullableDoubleToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null value will map into empty string automatically as ToString() returns empty string for nulls
            return ((double?) value).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var stringValue = value.ToString();

            double intValue;
            // This overload takes no culture argument, so it parses with the current thread
            // culture and default number styles, not with the binding's culture parameter.
            if (double.TryParse(stringValue, out intValue))
            {
                return intValue;
            }

            return null;
        }
    }    
}
