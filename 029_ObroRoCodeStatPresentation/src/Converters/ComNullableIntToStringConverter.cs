/*
 * Binds ComNullableInt values to text. The forward direction relies on the value's ToString, and
 * the reverse direction parses the edited text back.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStat.Presentation.Converters
{
    [ValueConversion(typeof (ComNullableInt), typeof (string))]
    public class ComNullableIntToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null value will map into empty string automatically as ToString() returns empty string for nulls
            return ((ComNullableInt) value).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var stringValue = value.ToString();

            Int32 intValue;
            // Parses with NumberStyles.Any and the binding culture, so in en-US the text "1,234"
            // yields 1234. Empty or unparsable text becomes a ComNullableInt holding null rather
            // than an error.
            return int.TryParse(stringValue, NumberStyles.Any, culture, out intValue)
                ? new ComNullableInt(intValue)
                : new ComNullableInt(null);
        }
    }    
}
