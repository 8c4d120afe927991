namespace ObroRo.CodeStatDataModel.Entities.CustomFields
{
	using System;

	using ObroRo.CodeStatDataModel.Resources;

	/// <summary>
	/// Validates custom field value for the 'yes/no' custom field type.
	/// </summary>
	public sealed class CustomFieldYesNoValidator : ICustomFieldValidator
	{
		/// <summary>
		/// The empty string is listed alongside yes and no because ValidateValue accepts blank
		/// input.
		/// </summary>
		private static readonly string[] AllowedValuesInternal =
			new[]
			{
				string.Empty,
				LocalizableStrings.CustomFieldValueYes,
				LocalizableStrings.CustomFieldValueNo
			};

		/// <summary>
		/// Validates a localized value.
		/// 
		/// Empty string is valid. An exception is thrown if localized value
		/// is null.
		/// </summary>
		/// <param name="localizedValue">The localized value.</param>
		/// <returns><see langword="true" /> if the value is valid, <see langword="false" /> otherwise.</returns>
		public bool ValidateValue(string localizedValue)
		{
			// A null value throws NullReferenceException here. Whitespace-only input trims to
			// empty and is accepted.
			string valueToCheck = localizedValue.Trim();
			if (string.IsNullOrEmpty(valueToCheck))
			{
				return true;
			}

			// The comparison is ordinal and ignores case, so "YES" passes when the localized yes
			// is "Yes". AllowedValues still lists only the exact localized casing.
			return string.Equals(valueToCheck, LocalizableStrings.CustomFieldValueYes, StringComparison.OrdinalIgnoreCase) ||
			       string.Equals(valueToCheck, LocalizableStrings.CustomFieldValueNo, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Gets the localized strings of the allowed values.
		/// </summary>
		/// <value>
		/// The allowed values.
		/// </value>
		public string[] AllowedValues
		{
			get { return AllowedValuesInternal; }
		}

		/// <summary>
		/// Gets an example localized value that passes this custom field validation, e.g.
		/// for an integer field validation, '123' would be a correct example and for a string field
		/// validation 'Example string' would be a correct example.
		/// </summary>
		/// <returns>The example value.</returns>
		public string GetValidValueExample()
		{
			return LocalizableStrings.CustomFieldValueYes;
		}
	}
}
