/*
 * Source of a time adjustment, either the user or the system, with None as 0 and localized display
 * text.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("5B512C17-4629-4212-B829-597C7B14C46E")]
    [ComVisible(true)]
    [Localizable(typeof(TimeAdjustmentTypeLocalizer))]
    public enum TimeAdjustmentType
    {
        None = 0,
        User = 1,
        System = 2
    }
}
