using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using ObroRo.Common.Presentation.Resources;

namespace ObroRo.Common.Presentation.Converters
{
    /// <summary>
    /// Converts the source Boolean value to target Visibility value.
    /// TRUE is translated to Visibility.Collapsed,
    /// FALSE is translated to Visibility.Visible.
    /// </summary>
    public class InverseBooleanToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Null or non-boolean values count as false and so end up Visible.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Extract boolean value, assuming also possibility of it being nullable.
            bool b = false;
            if (value is bool)
            {
                b = (bool)value;
            }
            else if (value is bool?)
            {
                b = ((bool?)value).GetValueOrDefault();
            }

            // The target check runs before converting, so a wrong target throws even for a valid
            // value.
            if ((targetType != typeof(Visibility))
                && (targetType != typeof(Visibility?)))
            {
                throw new InvalidOperationException(NonLocalizableStrings.TheTargetMustBeVisibilityError);
            }

            // The negated value goes through the standard BooleanToVisibilityConverter, so true
            // yields Collapsed, never Hidden.
            return _converter.Convert(!b, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private readonly BooleanToVisibilityConverter _converter = new BooleanToVisibilityConverter();
    }
}
