/*
 * Provides display text for CardiacSTElevation. The localizer used by the Localizable attribute
 * forwards to the extension method. That method maps each of the three defined values to the
 * shared Yes, No or Unspecified list resource string.
 */
using System;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public sealed class CardiacSTElevationLocalizer : Localizer<CardiacSTElevation>
    {
        public override string ToLocalizedString(CardiacSTElevation value)
        {
            return value.ToLocalizedString();
        }
    }

    public static class CardiacSTElevationExtensions
    {
        public static string ToLocalizedString(this CardiacSTElevation stElevation)
        {
            switch (stElevation)
            {
                case CardiacSTElevation.Yes:
                    return LocalizableStrings.ListItemYes;
                case CardiacSTElevation.No:
                    return LocalizableStrings.ListItemNo;
                case CardiacSTElevation.Unspecified:
                    return LocalizableStrings.ListItemUnspecified;
                // Any other integer cast to the enum throws; the parameter name is passed as the
                // exception message.
                default:
                    throw new ArgumentException("stElevation");
            }
        }
    }
}
