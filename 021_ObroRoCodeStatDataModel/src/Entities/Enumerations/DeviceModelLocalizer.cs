/*
 * Adapts DeviceModelHelper.ToLocalizedString to the Localizer<DeviceModel> base, always passing
 * false as its second argument.
 */
using ObroRo.CSS.ToolBox.Localization;
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public sealed class DeviceModelLocalizer : Localizer<DeviceModel>
    {
        public override string ToLocalizedString(DeviceModel value)
        {
            return DeviceModelHelper.ToLocalizedString(value, false);
        }
    }
}
