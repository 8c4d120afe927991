using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <summary>
    ///   Localizer for the <see cref="EventCPRMeaning"/> enumerator.
    /// </summary>
    public sealed class EventCPRMeaningLocalizer : Localizer<EventCPRMeaning>
    {
        /// <summary>
        ///   Localizes the corresponding <see cref="EventCPRMeaning"/> enumerator.
        /// </summary>
        public override string ToLocalizedString(EventCPRMeaning value)
        {
            // This calls the extension method on the enum value, not this override, so it does not
            // recurse.
            return value.ToLocalizedString();
        }
    }
}
