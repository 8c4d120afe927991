/*
 * Maps each CardiacEtiologyFlag value to its localized resource string. A Localizer subclass makes
 * the same mapping available wherever a Localizer is expected.
 */
using System;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public sealed class CardiacEtiologyFlagLocalizer : Localizer<CardiacEtiologyFlag>
    {
        /// <summary>
        /// Delegates to the extension method below, so both paths return the same text.
        /// </summary>
        public override string ToLocalizedString(CardiacEtiologyFlag value)
        {
            return value.ToLocalizedString();
        }
    }

    public static class CardiacEtiologyFlagExtensions
    {
        public static String ToLocalizedString(this CardiacEtiologyFlag cardiacEtiology)
        {
            switch (cardiacEtiology)
            {
                case CardiacEtiologyFlag.Cardiac:
                    return LocalizableStrings.EtiologyFlagCardiac;
                case CardiacEtiologyFlag.NonCardiac:
                    return LocalizableStrings.EtiologyFlagNonCardiac;
                case CardiacEtiologyFlag.Unspecified:
                    return LocalizableStrings.EtiologyFlagUnspecified;
                // Any value outside the three named members, such as an integer cast to the enum,
                // throws ArgumentException instead of returning text.
                default:
                    throw new ArgumentException(nameof(cardiacEtiology));
            }
        }
    }
}
