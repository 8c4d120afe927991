/*
 * Picks one of three custom outcome fields by number 1 to 3, with 0 left as Unspecified.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("5C18563F-0B7A-4F29-A4FD-735C7E0C1CEE")]
    [ComVisible(true)]
    public enum CustomOutcomeField
    {
        Unspecified = 0,
        Field1 = 1,
        Field2 = 2,
        Field3 = 3
    }
}
