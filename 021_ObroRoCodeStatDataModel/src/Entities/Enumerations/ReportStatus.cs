/*
 * Review state of a report, from Blank at 0 through New to Reviewed.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("221C61FA-3813-4783-A123-AF19A323CFD1")]
    [ComVisible(true)]
    public enum ReportStatus
    {
        Blank = 0,
        New = 1,
        Reviewed = 2
    }
}
