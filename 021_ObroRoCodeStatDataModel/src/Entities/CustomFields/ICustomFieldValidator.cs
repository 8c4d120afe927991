using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.Structures;


namespace ObroRo.CodeStatDataModel.Entities.CustomFields
{
    /// <summary>
    /// This is an IUnknown-only COM interface, so callers bind by vtable slot. Member order is part
    /// of the contract and must not change.
    /// </summary>
    [ComVisible(true)]
    [Guid("9F5437B1-A573-4D09-AD28-A06F44952168")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICustomFieldValidator
    {
        /// <summary>
        /// Validates that the localized string is allowed value or not
        /// </summary>
        /// <param name="localizedValue">Localized value</param>
        /// <returns>Return true if value is valid; false otherwise</returns>
        bool ValidateValue(string localizedValue);

        /// <summary>
        /// Allowed values for given field
        /// For the CSV validator, this will be the comma delimited list of values
        /// </summary>
        string[] AllowedValues { get; }

        /// <summary>
        /// Get an example of a legal value
        /// </summary>
        /// <returns>An example</returns>
        string GetValidValueExample();
    }
}
