/*
 * Answer choices for a confirmed MI field: Unspecified as 0, then Yes, NonCardiac and
 * OtherCardiac, with localized display text.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("2A4B9115-B9D6-4463-B64A-A6190A9C37CE")]
    [ComVisible(true)]
    [Localizable(typeof(CardiacConfirmedMILocalizer))]
    public enum CardiacConfirmedMI
    {
        Unspecified = 0,
        Yes = 1,
        NonCardiac = 2,
        OtherCardiac = 3
    }
}
