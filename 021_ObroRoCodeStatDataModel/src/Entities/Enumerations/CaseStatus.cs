/*
 * Status of a case as New, Updated or Completed, with 0 as Unspecified and display text from
 * CaseStatusLocalizer.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("5E481A84-B75A-4361-88EF-0204CCDB8568")]
    [ComVisible(true)]
    [Localizable(typeof(CaseStatusLocalizer))]
    public enum CaseStatus
    {
        Unspecified = 0,
        New = 1,
        Updated = 2,
        Completed = 3
    }
}
