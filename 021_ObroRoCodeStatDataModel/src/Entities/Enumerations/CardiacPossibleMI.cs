/*
 * Yes or No answer for a possible MI field; keeping 0 as Unspecified means an unset value is
 * distinct from No.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("9EF5F828-5B52-4579-BD34-9B5B0C020C84")]
    [ComVisible(true)]
    [Localizable(typeof(CardiacPossibleMILocalizer))]
    public enum CardiacPossibleMI
    {
        Unspecified = 0,
        Yes = 1,
        No = 2
    }
}
