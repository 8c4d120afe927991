/*
 * Localizes TemperatureLead values by calling the enum's ToLocalizedString extension.
 */
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
	public sealed class TemperatureLeadLocalizer : Localizer<TemperatureLead>
	{
        public override string ToLocalizedString( TemperatureLead value )
        {
        	return value.ToLocalizedString();
        }
    }
}
