/*
 * Binds nullable Int32 values to text. It returns a boxed int when the edited text parses and null
 * when it does not, so clearing the field yields a null value.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ObroRo.CodeStat.Presentation.Converters
{
    [ValueConversion(typeof(Int32?), typeof(string))]
    public class NullableInt32ToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null value will map into empty string automatically as ToString() returns empty string for nulls
            return ((Int32?)value).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var stringValue = value.ToString();

            Int32 intValue;
            // NumberStyles.Any with the binding culture accepts group separators and signs, so in
            // en-US "-1,000" gives -1000. Values outside the Int32 range fail to parse and return
            // null.
            if (int.TryParse(stringValue, NumberStyles.Any, culture, out intValue))
            {
                return intValue;
            }

            return null;
        }
    }    
}
