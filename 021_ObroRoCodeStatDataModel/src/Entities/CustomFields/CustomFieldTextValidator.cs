/*
 * Validator for plain-text custom fields that accepts any input, including empty text.
 */
using System.Diagnostics.CodeAnalysis;

namespace ObroRo.CodeStatDataModel.Entities.CustomFields
{
    [SuppressMessage("ReSharper", "SpecifyACultureInStringConversionExplicitly")]
    public sealed class CustomFieldTextValidator : ICustomFieldValidator
    {
        public bool ValidateValue( string localizedValue )
        {
            return true;
        }

        /// <summary>
        /// Null signals that the field has no fixed list of allowed values.
        /// </summary>
        public string[] AllowedValues
        {
            get { return null;  }
        }

        public string GetValidValueExample()
        {
            return string.Empty;
        }
    }
}
