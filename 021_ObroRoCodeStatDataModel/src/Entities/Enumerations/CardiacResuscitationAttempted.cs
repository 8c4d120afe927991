/*
 * Yes or No answer for whether resuscitation was attempted, with 0 as Unspecified so an unset
 * value is distinct from No.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("2978AC64-9D32-4616-A5B6-1D44A011224E")]
    [ComVisible(true)]
    [Localizable(typeof(CardiacResuscitationAttemptedLocalizer))]
    public enum CardiacResuscitationAttempted
    {
        Unspecified = 0,
        Yes = 1,
        No = 2
    }
}
