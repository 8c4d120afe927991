/*
 * Adapts AgeUnits to the generic Localizer by forwarding each value to its ToLocalizedString
 * extension.
 */
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public sealed class AgeUnitsLocalizer : Localizer<AgeUnits>
    {
        public override string ToLocalizedString(AgeUnits value)
        {
            return value.ToLocalizedString();
        }
    }
}
