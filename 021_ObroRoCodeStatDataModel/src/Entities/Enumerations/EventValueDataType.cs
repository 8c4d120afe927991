/*
 * Data type of an event value, one of Int32, Boolean or String, with 0 left as Unspecified.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("C986B7F0-4E49-4FDF-A4A0-2C4071D33D0C")]
    [ComVisible(true)]
    public enum EventValueDataType
    {
        Unspecified = 0,
        Int32      = 1,
        Boolean    = 2,
        String     = 3
    }
}
