/*
 * COM-visible tri-state ST elevation answer, with 0 meaning unspecified; display text comes from
 * CardiacSTElevationLocalizer.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("1E1DA05D-DD88-4F76-9A84-C3625C4A0620")]
    [ComVisible(true)]
    [Localizable(typeof(CardiacSTElevationLocalizer))]
    public enum CardiacSTElevation
    {
        Unspecified = 0,
        Yes = 1,
        No = 2
    }
}
