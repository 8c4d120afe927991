/*
 * Localizer for ShockEnergy values that passes each value to the enum's ToLocalizedString
 * extension.
 */
#region Namespace Inclusions

using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CSS.ToolBox.Localization;

#endregion

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <exclude />
    public sealed class ShockEnergyLocalizer : Localizer<ShockEnergy>
    {
        public override string ToLocalizedString(ShockEnergy value)
        {
            return value.ToLocalizedString();
        }
    }
}
