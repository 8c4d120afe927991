/*
 * Picks one of three custom cardiac fields by number, with 0 as Unspecified; it has no localizer.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("6F980EE4-2494-4A8F-A3BE-F4B652578837")]
    [ComVisible(true)]
    public enum CustomCardiacField
    {
        Unspecified = 0,
        Field1 = 1,
        Field2 = 2,
        Field3 = 3
    }
}
