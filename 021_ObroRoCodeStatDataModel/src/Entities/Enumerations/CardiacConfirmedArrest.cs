/*
 * Three-state answer for a confirmed cardiac arrest, where 0 stands for no answer given.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("B6CBE2D8-97D0-44F5-A8DB-723D4E72DCF9")]
    [ComVisible(true)]
    [Localizable(typeof(CardiacConfirmedArrestLocalizer))]
    public enum CardiacConfirmedArrest
    {
        Unspecified = 0,
        Yes = 1,
        No = 2
    }
}
