/*
 * Lists the units an age can be given in, with Unspecified as the zero default and display text
 * from AgeUnitsLocalizer.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;


namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("56419A6E-2FE8-4D75-9C57-560E2F3A85F9")]
    [ComVisible(true)]
    [Localizable(typeof(AgeUnitsLocalizer))]
    public enum AgeUnits
    {
        Unspecified = 0,
        Years = 1,
        Months = 2,
        Weeks = 3,
        Days = 4,
        Hours = 5
    }
}
