/*
 * Five numbered performance categories, 1 to 5, with 0 as Unspecified and display text from
 * OutcomePerformanceCategoryLocalizer.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("5DC6E067-B809-42A2-AB75-04BD3CEED343")]
    [ComVisible(true)]
    [Localizable(typeof(OutcomePerformanceCategoryLocalizer))]
    public enum OutcomePerformanceCategory
    {
        Unspecified = 0,
        Category1 = 1,
        Category2 = 2,
        Category3 = 3,
        Category4 = 4,
        Category5 = 5
    }
}
