namespace ObroRo.CodeStatDataModel
{
    /// <summary>
    /// A helper class containing constant definitions for validation on field sizes.
    /// </summary>
    public static class ValidationConstants
    {
        /// <summary>
        /// Field size for all custom field text objects
        /// </summary>
        public static readonly int MaxCustomFieldTextLength = 100;

        /// <summary>
        /// Field size for event note text.
        /// </summary>
        public static readonly int MaxEventNoteTextLength = 1024;

        /// <summary>
        /// The maximum number of characters supported by Ultrafire API
        /// </summary>
        public static readonly int MaxProviderIdTextLength = 15;
    }
}
