/*
 * Regular is 0 and the two extra kinds are fixed at 2 and 3, so no member has the value 1.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.SDK.CPR.Statistics
{
    [Guid("917E38E8-8B41-4da1-A6BE-67E996B86A41")]
    [ComVisible(true)]
    public enum SdkCprStatisticsIntervalType
    {
        Regular,
        ExtraVeryFirst = 2,
        ExtraVeryLast =3
    }
}
