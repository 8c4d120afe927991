/*
 * Names special shock energy codes: 0 for energy not delivered and negative codes for other
 * outcomes, with -3 left unnamed.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("809D7045-CFAC-4707-8972-EAB11A834C9D")]
    [ComVisible(true)]
    [Localizable(typeof(ShockEnergyLocalizer))]
    public enum ShockEnergy
    {
        EnergyNotDelivered = 0,
        Disarmed = -1,
        OpenAirDischarge = -2,
        AbnormalEnergy = -4
    }
}
