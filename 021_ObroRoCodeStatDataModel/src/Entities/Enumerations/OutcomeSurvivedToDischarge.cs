/*
 * Possible answers for survival to discharge, with Unspecified as the zero value.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("74F13DB9-A7AE-4426-90DC-047FCF06CDCE")]
    [ComVisible(true)]
    [Localizable(typeof(OutcomeSurvivedToDischargeLocalizer))]
    public enum OutcomeSurvivedToDischarge
    {
        Unspecified = 0,
        Yes = 1,
        No = 2,
        Unknown = 3,
        FatalTraffic = 4
    }
}
