/*
 * Eight fixed 32-character text fields read as one block for the device summary. With the default
 * ANSI character set each field takes 32 bytes, 256 bytes in all.
 */
using System.Runtime.InteropServices;

namespace Discovery.Communication.Entities
{
    /// <summary>
    /// Device summary information.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct DeviceSummary
    {
        /// <summary>
        /// ByValTStr counts the terminating null within SizeConst, so at most 31 characters of each
        /// value survive marshaling.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        internal string DeviceId;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        internal string DeviceModel;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        internal string SerialNumber;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        internal string McuSoftwareVersion;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        internal string DspSoftwareVersion;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        internal string DeviceHardwareVersion;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        internal string GraphicsVersion;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        internal string AudioVersion;
    }
}
