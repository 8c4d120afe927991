namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    using ObroRo.CodeStatDataModel.Entities.Enumerations;
    using CSS.ToolBox.Localization;

    /// <summary>
    /// Localizer for <see cref="IPLead"/>.
    /// </summary>
    public sealed class IPLeadLocalizer : Localizer<IPLead>
    {
        /// <summary>
        /// Converts an enum value to a localized string.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <returns>Localized string.</returns>
        public override string ToLocalizedString(IPLead value)
        {
            // Delegates to the IPLead extension, so the generic localizer and direct callers
            // produce the same text.
            return value.ToLocalizedString();
        }
    }
}
