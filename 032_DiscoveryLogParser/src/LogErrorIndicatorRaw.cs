using System.Runtime.InteropServices;

namespace Discovery.LogParser
{
   /// <summary>
   /// Log error indicator record that contains the raw bytes from the file 
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 1)]
   internal struct LogErrorIndicatorRaw
   {
      [MarshalAs(UnmanagedType.U1)]
      internal readonly byte RecordType;
      /// <summary>
      /// Keeps ErrorLine at offset 2. The record is 36 bytes.
      /// </summary>
      [MarshalAs(UnmanagedType.U1)]
      internal readonly byte Padding;
      [MarshalAs(UnmanagedType.U2)]
      internal readonly ushort ErrorLine;
      /// <summary>
      /// Fixed 32-byte field whose text ends at the first zero byte, so at most 31 characters are
      /// read.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
      internal readonly string ErrorFile;
   }
}
