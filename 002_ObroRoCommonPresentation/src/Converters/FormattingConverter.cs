/*
 * Formats one or many binding values with a composite format string passed as the converter
 * parameter. For example, parameter "{0} of {1}" with values 3 and 10 gives "3 of 10". Converting
 * back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using JetBrains.Annotations;
using ObroRo.Common.Presentation.Resources;

namespace ObroRo.Common.Presentation.Converters
{
    public class FormattingConverter : IValueConverter, IMultiValueConverter
    {
        [Pure]
        [NotNull]
        public string Convert([NotNull] string formatString, [NotNull] params object[] values)
        {
            // String.Format runs with the current culture; the culture passed to the converter is
            // not used. An empty format string is also reported as ArgumentNullException.
            if (string.IsNullOrEmpty(formatString)) throw new ArgumentNullException("formatString");
            if (values == null) throw new ArgumentNullException("values");

            return String.Format(formatString, values);
        }

        #region IValueConverter Members

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            CheckParameters(targetType, parameter);
            // The single value is wrapped in a one-element array, so only {0} can be used. A {1}
            // in the parameter makes String.Format throw FormatException.
            return Convert((string) parameter, new object[] {value});
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IMultiValueConverter Members

        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            CheckParameters(targetType, parameter);
            return Convert((string) parameter, values);
        }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter,
                                                  CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Allows only a string or object target and requires a string parameter; anything else
        /// throws InvalidOperationException before formatting.
        /// </summary>
        private static void CheckParameters(Type targetType, object parameter)
        {
            if (targetType != typeof (string) && targetType != typeof (object))
                throw new InvalidOperationException(NonLocalizableStrings.TheTargetMustBeStringError);

            if (!(parameter is string))
                throw new InvalidOperationException(NonLocalizableStrings.TheConverterParameterMustBeStringError);
        }
    }
}
