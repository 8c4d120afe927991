/*
 * Turns a CardiacROSC value into the shared yes, no or unspecified list-item text from the
 * resources.
 */
namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class CardiacROSCExtensions
    {
        #region Localization

        public static string ToLocalizedString(this CardiacROSC rosc)
        {
            switch(rosc)
            {
                case CardiacROSC.Yes:
                    return Resources.LocalizableStrings.ListItemYes;
                case CardiacROSC.No:
                    return Resources.LocalizableStrings.ListItemNo;
                case CardiacROSC.Unspecified:
                    return Resources.LocalizableStrings.ListItemUnspecified;
                // Other values, such as an integer cast to the enum, throw ArgumentException
                // carrying the parameter name as its message.
                default:
                    throw new System.ArgumentException("rosc");
            }
        }

        #endregion Localization

    }
}
