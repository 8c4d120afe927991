/*
 * Maps CardiacResuscitationAttempted members to the shared localized Yes, No and Unspecified
 * list-item strings.
 */
using System;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class CardiacResuscitationAttemptedExtensions
    {
        public static string ToLocalizedString(this CardiacResuscitationAttempted resuscitationAttempted)
        {
            switch (resuscitationAttempted)
            {
                case CardiacResuscitationAttempted.Yes:
                    return LocalizableStrings.ListItemYes;
                case CardiacResuscitationAttempted.No:
                    return LocalizableStrings.ListItemNo;
                case CardiacResuscitationAttempted.Unspecified:
                    return LocalizableStrings.ListItemUnspecified;
                // Values outside the three listed members throw ArgumentException, with the
                // parameter name passed as the exception message.
                default:
                    throw new ArgumentException("resuscitationAttempted");
            }
        }
    }
}
