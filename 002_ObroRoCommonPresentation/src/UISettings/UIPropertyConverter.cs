using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ObroRo.Common.Presentation.Resources;

namespace ObroRo.Common.Presentation.UISettings
{
    /// <summary>
    /// This class is used by <b>UIPropertyBag.SetPropertyBag</b>, to do conversions
    /// from string to typed property, and back.
    /// </summary>
    public class UIPropertyConverter : IValueConverter
    {
        #region IValueConverter interface

        /// <summary>
        /// Called when a string is read, to convert the string to typed parameter.
        /// </summary>
        /// <param name="value">string value</param>
        /// <param name="targetType">target type</param>
        /// <param name="parameter">unused</param>
        /// <param name="culture">unused</param>
        /// <returns>DependencyProperty.UnsetValue, or the converted type.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only strings and DependencyProperty.UnsetValue are accepted as source values. Any
            // other type throws here.
            if (!ReferenceEquals(value, DependencyProperty.UnsetValue) &&
                !(value is string))
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        NonLocalizableStrings.SourceTypeShouldBeStringFormatString,
                        value.GetType()));
            }

            return
                ConvertFromString(
                    value as string, targetType, DependencyProperty.UnsetValue);
        }

        /// <summary>
        /// Called when the typed property is set, to convert it to a string.
        /// </summary>
        /// <param name="value">typed property value</param>
        /// <param name="targetType">target type, which should be string</param>
        /// <param name="parameter">unused</param>
        /// <param name="culture">unused</param>
        /// <returns>The converted string.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof (string))
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        NonLocalizableStrings.TargetTypeShouldBeStringFormatString,
                        targetType), "targetType");
            }

            // Null or unset values are stored as an empty string.
            return ConvertToString(value, string.Empty);
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Converts a typed parameter to a string.
        /// </summary>
        /// <param name="value">typed parameter to convert</param>
        /// <param name="defaultValue">value to be used if value is null or DependencyProperty.UnsetValue</param>
        /// <returns>converted string</returns>
        public static string ConvertToString(
            object value, string defaultValue)
        {
            if (ReferenceEquals(value, null) ||
                ReferenceEquals(value, DependencyProperty.UnsetValue))
            {
                return defaultValue;
            }

            if (value is string)
            {
                return (string) value;
            }

            TypeConverter converterObject = TypeDescriptor.GetConverter(value);
            if (converterObject == null)
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        NonLocalizableStrings.CannotGetConverterForSourceTypeFormatString,
                        value.GetType()));
            }

            // The cast assumes the converter returns a string or null for a string destination
            // type.
            return (string) converterObject.ConvertTo(
                                null, CultureInfo.InvariantCulture,
                                value, typeof (string));
        }

        /// <summary>
        /// Converts a string to a typed value.
        /// The converted is obtained by querying the type type for a converter.
        /// throws ArgumentException if no converter can be found.
        /// </summary>
        /// <param name="value">the string value to convert</param>
        /// <param name="targetType">the type in which to convert to</param>
        /// <param name="defaultValue">the default value to use if 'value' is a null string</param>
        /// <returns>the converted object</returns>
        public static object ConvertFromString(
            string value, Type targetType, object defaultValue)
        {
            // This check comes before the empty check, so a string target gets null or empty input
            // back as it is rather than defaultValue.
            if (targetType == typeof (string))
            {
                return value;
            }

            // For non-string targets, null and empty both mean "not set" and give defaultValue,
            // not a conversion attempt.
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }

            TypeConverter converterObject = TypeDescriptor.GetConverter(targetType);
            if (converterObject == null)
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        NonLocalizableStrings.CannotGetConverterForTargetTypeFormatString,
                        targetType));
            }

            // Text the converter cannot parse throws from ConvertFrom. It is not mapped to
            // defaultValue.
            return converterObject.ConvertFrom(
                null, CultureInfo.InvariantCulture,
                value);
        }

        #endregion
    }
}
