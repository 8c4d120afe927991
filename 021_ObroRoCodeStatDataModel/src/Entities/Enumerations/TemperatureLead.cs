/*
 * Temperature probe leads numbered 227 to 232, the same numbers as LeadId's Temperature members,
 * listed here from highest to lowest.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("1FF12368-AEC9-4BF1-83E0-03A507E10288")]
    [ComVisible(true)]
    [Localizable(typeof(TemperatureLeadLocalizer))]
    public enum TemperatureLead
    {
        Unspecified = 0,
        Temp = 232,
        Esoph = 231,
        Naso = 230,
        Bladder = 229,
        Rectal = 228,
        Skin = 227
    }
}
