/*
 * Validates free-text custom-field input as a date/time. It accepts a blank value, a value parsed
 * in the current culture, or one parsed in the invariant culture. It offers no fixed value list
 * and gives the current time as an example.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace ObroRo.CodeStatDataModel.Entities.CustomFields
{
    [SuppressMessage("ReSharper", "SpecifyACultureInStringConversionExplicitly")]
    public sealed class CustomFieldDateTimeValidator : ICustomFieldValidator
    {
        /// <summary>
        /// Trim is called on the argument directly, so a null value throws instead of validating.
        /// Whitespace-only input trims to empty and counts as valid.
        /// </summary>
        public bool ValidateValue( string localizedValue )
        {
            var value = localizedValue.Trim();
            DateTime result;
			return String.IsNullOrEmpty(value) || DateTime.TryParse(value, out result) || DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
        }

        public string[] AllowedValues
        {
            get { return null; }
        }

        /// <summary>
        /// Formatted in the current culture, so the example always passes the first TryParse in
        /// ValidateValue.
        /// </summary>
        public string GetValidValueExample()
        {
            return DateTime.Now.ToString();
        }

    }
}
