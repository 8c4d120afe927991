/*
 * Answers for one-year survival; besides Yes, No and Unknown it has FatalTraffic at 4, and 0 stays
 * Unspecified.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("C0B3F1DC-6A6C-4757-BB17-CDE31E2A6A34")]
    [ComVisible(true)]
    [Localizable(typeof(OutcomeSurvivedToOneYearLocalizer))]
    public enum OutcomeSurvivedToOneYear
    {
        Unspecified = 0,
        Yes = 1,
        No = 2,
        Unknown = 3,
        FatalTraffic = 4
    }
}
