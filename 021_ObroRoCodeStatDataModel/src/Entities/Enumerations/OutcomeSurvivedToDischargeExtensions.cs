/*
 * Turns OutcomeSurvivedToDischarge values into localized display text. The localizer class
 * delegates to the extension method, which maps values to shared list strings used by other enums
 * as well.
 */
#region Namespace Inclusions

using System;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CSS.ToolBox.Localization;
using ObroRo.Interop.LifenetInterfaceDefs;

#endregion

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <exclude />
    public sealed class OutcomeSurvivedToDischargeLocalizer : Localizer<OutcomeSurvivedToDischarge>
    {
        public override string ToLocalizedString(OutcomeSurvivedToDischarge value)
        {
            // Delegates to the extension method so the mapping lives in one switch.
            return value.ToLocalizedString();
        }
    }

    /// <exclude />
    public static class OutcomeSurvivedToDischargeExtensions
    {
        public static string ToLocalizedString(this OutcomeSurvivedToDischarge survivedToDischarge)
        {
            switch (survivedToDischarge)
            {
                case OutcomeSurvivedToDischarge.Unspecified:
                    return LocalizableStrings.ListItemUnspecified;

                case OutcomeSurvivedToDischarge.Yes:
                    return LocalizableStrings.ListItemYes;

                case OutcomeSurvivedToDischarge.No:
                    return LocalizableStrings.ListItemNo;

                case OutcomeSurvivedToDischarge.Unknown:
                    // Unknown has its own list string, separate from Unspecified, so a given
                    // answer of unknown stays distinct from no answer.
                    return LocalizableStrings.ListItemUnknown;

                default:
                    throw new ArgumentException("survivedToDischarge");
            }
        }
    }
}
