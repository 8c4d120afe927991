/*
 * Picks one of three custom response fields by number 1 to 3, with 0 left as Unspecified.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("B56379FC-5783-4444-BC7D-68978C4AE167")]
    [ComVisible(true)]
    public enum CustomResponseField
    {
        Unspecified = 0,
        Field1 = 1,
        Field2 = 2,
        Field3 = 3
    }
}
