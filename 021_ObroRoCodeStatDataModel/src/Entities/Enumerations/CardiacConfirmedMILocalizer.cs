/*
 * Adapts CardiacConfirmedMI to the generic Localizer base by forwarding each value to the
 * extension method, so unhandled members throw the same ArgumentException.
 */
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public sealed class CardiacConfirmedMILocalizer : Localizer<CardiacConfirmedMI>
    {
        public override string ToLocalizedString(CardiacConfirmedMI value)
        {
            return CardiacConfirmedMIExtensions.ToLocalizedString(value);
        }
    }
}
