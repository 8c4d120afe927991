/*
 * Flattens multi-line text to one line by replacing each line break with a space. Only string
 * targets are allowed, and ConvertBack is not supported.
 */
namespace ObroRo.Common.Presentation.Converters
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Windows.Data;
    using Resources;

    [ValueConversion(typeof(string), typeof(string))]
    public class MultiLineToSingleLineConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof (string))
            {
                throw new InvalidOperationException(NonLocalizableStrings.TheTargetMustBeStringError);
            }

            // Null becomes an empty string, and any other value is turned into text with ToString
            // first.
            return value == null ? string.Empty : Convert(value.ToString());
        }

        public static string Convert(string value)
        {
            // The two-character CRLF pair is replaced before lone CR and LF, so "a\r\nb" becomes
            // "a b" rather than "a  b" with two spaces.
            return new StringBuilder(value).
                Replace(Environment.NewLine, " ").
                Replace("\r\n", " ").
                Replace('\r', ' ').
                Replace('\n', ' ').ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
