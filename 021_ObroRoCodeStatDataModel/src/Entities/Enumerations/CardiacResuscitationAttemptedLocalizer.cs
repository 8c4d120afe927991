/*
 * Plugs the CardiacResuscitationAttempted mapping into the generic Localizer base, which therefore
 * throws on unlisted values.
 */
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public sealed class CardiacResuscitationAttemptedLocalizer : Localizer<CardiacResuscitationAttempted>
    {
        public override string ToLocalizedString(CardiacResuscitationAttempted value)
        {
            return value.ToLocalizedString();
        }
    }
}
