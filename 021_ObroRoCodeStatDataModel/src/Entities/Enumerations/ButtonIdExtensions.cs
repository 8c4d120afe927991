/*
 * Turns five known button ids into localized names.
 */
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class ButtonIdExtensions
    {
        public static string ToLocalizedString(this ButtonID buttonId)
        {
            switch (buttonId)
            {
                case ButtonID.eBtnAdultPeds: return LocalizableEventRelatedStrings.ButtonAdultPeds;
                case ButtonID.eBtnLanguage: return LocalizableEventRelatedStrings.ButtonLanguage;
                case ButtonID.eBtnLid: return LocalizableEventRelatedStrings.ButtonLid;
                case ButtonID.eBtnOn: return LocalizableEventRelatedStrings.ButtonOnOff;
                case ButtonID.eBtnShock: return LocalizableEventRelatedStrings.ButtonShock;
                // Any other id falls back to the enum's own ToString, so the method always returns
                // some text.
                default: return buttonId.ToString();
            }
        }
    }
}
