namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    using ObroRo.CodeStatDataModel.Resources;
    using ObroRo.CSS.ToolBox.Localization;

    /// <summary>
    /// A localizer for <see cref="CPRMetronomeAirway"/>
    /// </summary>
    public sealed class CPRMetronomeAirwayLocalizer : Localizer<CPRMetronomeAirway>
    {
        /// <summary>
        /// Localize the specified <see cref="CPRMetronomeAirway"/> to a localized string.
        /// </summary>
        /// <param name="value">The <see cref="CPRMetronomeAirway"/> to localize.</param>
        /// <returns>A <see cref="string"/> representation of the specified <see cref="CPRMetronomeAirway"/> value.</returns>
        public override string ToLocalizedString(CPRMetronomeAirway value)
        {
            // Delegates to the ToLocalizedString extension for CPRMetronomeAirway, so this
            // localizer and direct callers of that extension return the same text.
            return value.ToLocalizedString();
        }
    }
}
