/*
 * Turns CardiacConfirmedArrest values into localized display text. The localizer class delegates
 * to the extension method, which maps each value to a shared yes, no or unspecified list string.
 */
using System;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <exclude />
    public sealed class CardiacConfirmedArrestLocalizer : Localizer<CardiacConfirmedArrest>
    {
        public override string ToLocalizedString(CardiacConfirmedArrest value)
        {
            // Delegates to the extension method so the value-to-text mapping is kept in one place.
            return value.ToLocalizedString();
        }
    }

    /// <exclude />
    public static class CardiacConfirmedArrestExtensions
    {
        public static string ToLocalizedString(this CardiacConfirmedArrest confirmedArrest)
        {
            switch (confirmedArrest)
            {
                case CardiacConfirmedArrest.Yes:
                    return LocalizableStrings.ListItemYes;

                case CardiacConfirmedArrest.No:
                    return LocalizableStrings.ListItemNo;

                case CardiacConfirmedArrest.Unspecified:
                    return LocalizableStrings.ListItemUnspecified;

                // Reached only by integers cast to the enum that match none of its three named
                // values.
                default:
                    throw new ArgumentException("confirmedArrest");
            }
        }
    }
}
