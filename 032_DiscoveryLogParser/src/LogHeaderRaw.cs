/*
 * Mirrors the 172-byte header record: four bytes of type, key and status, six 32-bit address and
 * timestamp values, four fixed 32-byte text fields, then lifetime counters and a CRC. With 1-byte
 * packing and sequential layout, each field's offset is the sum of the sizes before it.
 */
using System.Runtime.InteropServices;

namespace Discovery.LogParser
{
   /// <summary>
   /// Log header record that contains the raw bytes from the file 
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 1)]
   internal struct LogHeaderRaw
   {
      [MarshalAs(UnmanagedType.U1)]
      internal readonly byte RecordType;
      [MarshalAs(UnmanagedType.U1)]
      internal readonly byte HeaderKey;
      [MarshalAs(UnmanagedType.U2)]
      internal readonly ushort LogStatus;
      [MarshalAs(UnmanagedType.U4)]
      internal readonly uint StartAddressOffset;
      [MarshalAs(UnmanagedType.U4)]
      internal readonly uint EndAddressOffset;
      [MarshalAs(UnmanagedType.U4)]
      internal readonly uint EndAddressSpace;
      [MarshalAs(UnmanagedType.U4)]
      internal readonly uint LogId;
      [MarshalAs(UnmanagedType.U4)]
      internal readonly uint RawStartTimestamp;
      [MarshalAs(UnmanagedType.U4)]
      internal readonly uint AdjustedStartTimestamp;
      /// <summary>
      /// Each text field takes a fixed 32 bytes under the default ANSI charset, and the marshaller
      /// ends the string at the first null, so shorter values come back without their trailing
      /// bytes.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
      internal readonly string DeviceId;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
      internal readonly string SerialNumber;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
      internal readonly string SoftwareVersion;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
      internal readonly string HardwareVersion;
      /// <summary>
      /// Starts at offset 156: 28 bytes of numbers before it plus 4 × 32 text bytes.
      /// </summary>
      [MarshalAs(UnmanagedType.U4)]
      internal readonly uint LastSummaryAddress;
      [MarshalAs(UnmanagedType.U4)]
      internal readonly uint TotalLifetimeOperation;
      [MarshalAs(UnmanagedType.U4)]
      internal readonly uint TotalLifetimeCompressions;
      [MarshalAs(UnmanagedType.U4)]
      internal readonly uint HeaderCrc;
   }
}
