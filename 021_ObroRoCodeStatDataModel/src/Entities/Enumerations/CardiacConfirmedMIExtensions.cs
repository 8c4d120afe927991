/*
 * Maps each CardiacConfirmedMI member to its text in the LocalizableStrings resources, through an
 * extension method that CardiacConfirmedMILocalizer also calls.
 */
#region Using

using System;
using ObroRo.CodeStatDataModel.Resources;

#endregion Using

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class CardiacConfirmedMIExtensions
    {
        #region Localization

        public static string ToLocalizedString(this CardiacConfirmedMI confirmedMI)
        {
            switch(confirmedMI)
            {
                case CardiacConfirmedMI.Yes:
                    return LocalizableStrings.ConfirmedMIYes;
                case CardiacConfirmedMI.NonCardiac:
                    return LocalizableStrings.ConfirmedMINonCardiac;
                case CardiacConfirmedMI.OtherCardiac:
                    return LocalizableStrings.ConfirmedMIOtherCardiac;
                case CardiacConfirmedMI.Unspecified:
                    return LocalizableStrings.ConfirmedMIUnspecified;

                // Any value outside the four handled members, such as an integer cast to the enum,
                // throws ArgumentException with the parameter name as its message.
                default:
                    throw new ArgumentException("confirmedMI");
            }
        }

        #endregion Localization

    }
}
