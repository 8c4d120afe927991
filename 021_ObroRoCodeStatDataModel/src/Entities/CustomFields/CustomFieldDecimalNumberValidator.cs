using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace ObroRo.CodeStatDataModel.Entities.CustomFields
{
    /// <summary>
    ///   Global validator that should be used for all decimal number type of custom fields.
    /// </summary>
    public sealed class CustomFieldDecimalNumberValidator : ICustomFieldValidator
    {
        /// <summary>
        ///   Gets array of string that are allowed in decimal number custom fields. Always retuns null.
        /// </summary>
        public string[] AllowedValues
        {
            get { return null; }
        }

        /// <summary>
        ///   Validates whether the given string is a valid 
        ///   decimal number in current culture or uses a dot as a decimal character.
        /// </summary>
        /// <param name="localizedValue">Localized string to be validated.</param>
        /// <returns>True if string is valid, false otherwise.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "argument is verified by ICustomFieldValidator interface clients")]
        public bool ValidateValue(string localizedValue)
        {
            // A null localizedValue throws here. Whitespace-only input trims to empty and counts
            // as valid.
            string validationInput = localizedValue.Trim();

            double convertedValue;
            // An empty value is valid. Otherwise the current culture is tried first, then the
            // invariant culture, so "1.5" also passes where the comma is the decimal separator.
            // The parsed number is discarded.
            return string.IsNullOrEmpty(validationInput) 
                || double.TryParse(validationInput, out convertedValue) 
                || double.TryParse(validationInput, NumberStyles.Float, CultureInfo.InvariantCulture, out convertedValue);
        }

        /// <summary>
        ///   Gets valid example of localized value.
        /// </summary>
        /// <returns>String containing valid localized value.</returns>
        public string GetValidValueExample()
        {
            // Choose a random value between 0 and 99.99
            double randomExampleValue = new Random().Next(10000) / 100.0;

            // ToString uses the current culture, so for example 1234 / 100.0 shows as "12,34"
            // under a comma culture. ValidateValue accepts either form.
            return randomExampleValue.ToString();
        }
    }
}
