/*
 * How far a report can be presented: not at all, print only, or print and draw, rising from 0 to
 * 2.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [ComVisible(true)]
    [Guid("05C4E247-6492-4822-A5C4-BDE41DE8315F")]
    public enum ReportPresentationCapabilities
    {
        None = 0,
        PrintOnly = 1,
        PrintAndDraw = 2
    }
}
