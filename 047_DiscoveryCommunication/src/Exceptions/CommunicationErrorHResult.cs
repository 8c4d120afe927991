/*
 * COM-visible HRESULT codes for communication failures. Each value has the severity bit set, so it
 * reads as a negative int and counts as a failure. The unchecked casts are required because the
 * hex literals exceed int.MaxValue.
 */
using System.Runtime.InteropServices;

namespace Discovery.Communication.Exceptions
{
    [ComVisible(true)]
    [Guid("DB808E4E-03E9-4234-8C5E-E338AADAD64A")]
    public enum CommunicationErrorHResult
    {
        Unexpected = unchecked((int)0xA0040001),

        UnknownRequest = unchecked((int)0xA0040002),

        InvalidMode = unchecked((int)0xA0040003),

        InvalidParam = unchecked((int)0xA0040005),

        InvalidContext = unchecked((int)0xA0040006),

        InvalidCrc = unchecked((int)0xA0040008),

        LowBattery = unchecked((int)0xA0040009),

        Timeout = unchecked((int)0xA004000A),

        DeviceNotReady = unchecked((int)0xA004000B),

        NoDevice = unchecked((int)0xA0048001),

        RequestCanceled = unchecked((int)0xA0048002)
    }
}
