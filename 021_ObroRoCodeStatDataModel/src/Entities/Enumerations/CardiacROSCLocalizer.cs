/*
 * Gives the localized display text of a CardiacROSC value by delegating to the value's own
 * ToLocalizedString.
 */
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public sealed class CardiacROSCLocalizer : Localizer<CardiacROSC>
    {
        public override string ToLocalizedString(CardiacROSC value)
        {
            return value.ToLocalizedString();
        }
    }
}
