namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    using ObroRo.CodeStatDataModel.Resources;
    using ObroRo.CSS.ToolBox.Localization;

    /// <summary>
    /// A localizer for <see cref="CPRMetronomeAge"/>
    /// </summary>
    public sealed class CPRMetronomeAgeLocalizer : Localizer<CPRMetronomeAge>
    {
        /// <summary>
        /// Localize the specified <see cref="CPRMetronomeAge"/> to a localized string.
        /// </summary>
        /// <param name="value">The <see cref="CPRMetronomeAge"/> to localize.</param>
        /// <returns>A <see cref="string"/> representation of the specified <see cref="CPRMetronomeAge"/> value.</returns>
        public override string ToLocalizedString(CPRMetronomeAge value)
        {
            // Delegates to the ToLocalizedString extension for CPRMetronomeAge, so this localizer
            // and direct callers of that extension return the same text.
            return value.ToLocalizedString();
        }
    }
}
