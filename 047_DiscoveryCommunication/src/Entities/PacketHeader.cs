/*
 * Six packed unsigned 16-bit fields form a 12-byte packet header. Declaration order is the byte
 * order, so RequestId sits at offset 0 and Reserved at offset 10.
 */
using System.Runtime.InteropServices;

namespace Discovery.Communication.Entities
{
    /// <summary>
    /// Represents a structure describing the packet header.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct PacketHeader
    {
        [MarshalAs(UnmanagedType.U2)]
        internal ushort RequestId;

        [MarshalAs(UnmanagedType.U2)]
        internal ushort Size;

        [MarshalAs(UnmanagedType.U2)]
        internal ushort SubpacketNumber;

        [MarshalAs(UnmanagedType.U2)]
        internal ushort SubpacketCount;

        [MarshalAs(UnmanagedType.U2)]
        internal ushort ErrorCode;

        [MarshalAs(UnmanagedType.U2)]
        internal ushort Reserved;
    }
}
