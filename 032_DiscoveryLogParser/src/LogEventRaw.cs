using System.Runtime.InteropServices;

namespace Discovery.LogParser
{
   /// <summary>
   /// Log event record that contains the raw bytes from the file 
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 1)]
   internal struct LogEventRaw
   {
      [MarshalAs(UnmanagedType.U1)]
      internal readonly byte RecordType;
      /// <summary>
      /// Keeps EventType at offset 2 and the 32-bit fields at offsets 4, 8 and 12. The record is 16
      /// bytes.
      /// </summary>
      [MarshalAs(UnmanagedType.U1)]
      internal readonly byte DummyByte;
      [MarshalAs(UnmanagedType.U2)]
      internal readonly ushort EventType;
      [MarshalAs(UnmanagedType.U4)]
      internal readonly uint Timestamp;
      [MarshalAs(UnmanagedType.U4)]
      internal readonly uint Data;
      [MarshalAs(UnmanagedType.U4)]
      internal readonly uint EventCrc;
   }
}
