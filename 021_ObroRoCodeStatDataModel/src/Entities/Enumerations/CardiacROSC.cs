/*
 * Yes or No answer for the ROSC field; the default value 0 means Unspecified, and display text is
 * localized.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("44DD58B8-14AD-4B46-A5B6-9482C9B685F2")]
    [ComVisible(true)]
    [Localizable(typeof(CardiacROSCLocalizer))]
    public enum CardiacROSC
    {
        Unspecified = 0,
        Yes = 1,
        No = 2
    }
}
