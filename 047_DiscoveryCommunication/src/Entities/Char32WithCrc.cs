using System.Runtime.InteropServices;

namespace Discovery.Communication.Entities
{
    /// <summary>
    /// Represents a structure containing 32 characters with CRC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct Char32WithCrc
    {
        /// <summary>
        /// Fixed 32-character buffer; a longer string is truncated when marshaled. With the default
        /// ANSI charset the record is 32 + 4 = 36 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        internal string Char32;

        /// <summary>
        /// Readonly, so code only reads the CRC that arrives with the record.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        internal readonly uint Crc;
    }
}
