namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    using ObroRo.CodeStatDataModel.Entities.Enumerations;
    using CSS.ToolBox.Localization;

    /// <summary>
    /// Localizer for case status.
    /// </summary>
    public sealed class CaseStatusLocalizer : Localizer<CaseStatus>
    {
        /// <summary>
        /// Converts an enum value to a localized string.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <returns>Localized string.</returns>
        public override string ToLocalizedString(CaseStatus value)
        {
            // The generic localizer always omits the needs-assistance text. Callers that need it
            // call the extension with true.
            return value.ToLocalizedString(needsAssistance: false);
        }
    }
}
