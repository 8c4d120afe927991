/*
 * Maps CardiacPossibleMI values to the shared Yes, No and Unspecified list item strings. A sealed
 * Localizer subclass exposes that mapping by forwarding to the extension method.
 */
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using System;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public sealed class CardiacPossibleMILocalizer : Localizer<CardiacPossibleMI>
    {
        public override string ToLocalizedString(CardiacPossibleMI value)
        {
            return value.ToLocalizedString();
        }
    }

    public static class CardiacPossibleMIExtensions
    {
        public static string ToLocalizedString(this CardiacPossibleMI possibleMI)
        {
            switch ( possibleMI )
            {
                case CardiacPossibleMI.Yes:
                    return LocalizableStrings.ListItemYes;
                case CardiacPossibleMI.No:
                    return LocalizableStrings.ListItemNo;
                case CardiacPossibleMI.Unspecified:
                    return LocalizableStrings.ListItemUnspecified;
                default:
                    // Any value outside Yes, No and Unspecified throws an ArgumentException whose
                    // message is the parameter name.
                    throw new ArgumentException( "possibleMI" );
            }
        }
    }
}
