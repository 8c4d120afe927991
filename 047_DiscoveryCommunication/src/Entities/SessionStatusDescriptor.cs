using System.Runtime.InteropServices;

namespace Discovery.Communication.Entities
{
    /// <summary>
    /// Represents a structure describing the status of the session.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct SessionStatusDescriptor
    {
        /// <summary>
        /// Three ushorts, 6 bytes. SessionStatus values 0 to 4 fit Status unchanged.
        /// </summary>
        [MarshalAs(UnmanagedType.U2)]
        internal ushort Status;

        [MarshalAs(UnmanagedType.U2)]
        internal ushort TotalFiles;

        [MarshalAs(UnmanagedType.U2)]
        internal ushort DownloadedFiles;
    }
}
