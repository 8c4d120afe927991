/*
 * Names CPR event meanings with explicit hex codes exposed to COM. Codes 0x02–0x09 and 0x10–0x12
 * have no member.
 */
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    [ComVisible(true)]
    [Guid("8C2F1C53-7DAE-45BB-A5F6-75DAD04537FF")]
    public enum SdkEventCPRMeaning
    {
        None = 0x0000,
        Disabled = 0x0001,
        ROSC = 0x000A,
        EndROSC = 0x000B,
        Start = 0x000C,
        Stop = 0x000D,
        CPRPeriodStart = 0x000E,
        CPRPeriodStop = 0x000F,
        PowerOn = 0x0013,
        InitialRhythm = 0x0014,
        Shock = 0x0015,
        UserEnteredShock = 0x0016
    }
}
