/*
 * Checks whether custom-field text is a whole number that fits in an int. Blank text is also
 * accepted.
 */
using System;

namespace ObroRo.CodeStatDataModel.Entities.CustomFields
{
	public sealed class CustomFieldIntegerNumberValidator : ICustomFieldValidator
	{
		/// <summary>
		/// Trim throws if localizedValue is null. Examples: "  -5 " passes, "   " passes as empty,
		/// "3.5" and "abc" fail.
		/// </summary>
		public bool ValidateValue( String localizedValue )
		{
			String trimmedValue = localizedValue.Trim();

			int intValue;
			return
				String.IsNullOrEmpty( trimmedValue ) ||
				int.TryParse( trimmedValue, out intValue ) ||
				int.TryParse( trimmedValue, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out intValue );
		}

		public String[] AllowedValues
		{
			get
			{
				// No literal values supported
				return null;
			}
		}

		/// <summary>
		/// Returns a random number from 0 to 99.
		/// </summary>
		public String GetValidValueExample()
		{
			return
				new Random().Next( 100 ).ToString();
		}
	}
}
