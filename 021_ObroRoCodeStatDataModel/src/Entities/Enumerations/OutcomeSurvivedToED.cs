/*
 * Answers for survival to the ED, with NotTransported and MD_CaseTransferred as extra choices
 * beyond Yes and No; 0 is Unspecified.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("155117E0-D047-4A26-B6AA-7C90E250B6B6")]
    [ComVisible(true)]
    [Localizable(typeof(OutcomeSurvivedToEDLocalizer))]
    public enum OutcomeSurvivedToED
    {
        Unspecified = 0,
        Yes = 1,
        No = 2,
        NotTransported = 3,
        MD_CaseTransferred = 4
    }
}
