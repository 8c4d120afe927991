/*
 * Tags an event value's data type for COM: Int32 1, Boolean 2, String 3, and Unspecified 0 as the
 * default.
 */
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    [ComVisible(true)]
    [Guid("5D36FBCC-D4C7-40C8-8F6A-67CB7BA13F2D")]
    public enum SdkEventValueDataType
    {
        Unspecified = 0,
        Int32 = 1,
        Boolean = 2,
        String = 3
    }
}
