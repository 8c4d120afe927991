/*
 * Short-backed session states 0 to 4, sent with file counts by SetSessionStatus.
 */
using System.Runtime.InteropServices;

namespace Discovery.Communication
{
    [ComVisible(true)]
    [Guid("A4AC985E-130D-45D5-AAD7-F6E6DBFFE017")]
    public enum SessionStatus : short
    {
        Normal = 0,
        Download = 1,
        Processing = 2,
        Successful = 3,
        Unsuccessful = 4
    }
}
