/*
 * Mirrors a 12-byte compression record as stored; sequential layout with 1-byte packing puts each
 * field at its raw offset, and with no constructor the read-only fields get their values from
 * marshalling.
 */
using System.Runtime.InteropServices;

namespace Discovery.LogParser
{
   /// <summary>
   /// Log compression record that contains the raw bytes from the file 
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 1)]
   internal struct LogCompressionRaw
   {
      [MarshalAs(UnmanagedType.U1)]
      internal readonly byte RecordType;
      [MarshalAs(UnmanagedType.U1)]
      internal readonly byte TicksSinceLastSummary;
      /// <summary>
      /// Same 16-bit type as LogStatuses, so it casts straight to those flags.
      /// </summary>
      [MarshalAs(UnmanagedType.U2)]
      internal readonly ushort LogStatus;
      [MarshalAs(UnmanagedType.I2)]
      internal readonly short Depth;
      [MarshalAs(UnmanagedType.I2)]
      internal readonly short Force;
      [MarshalAs(UnmanagedType.I2)]
      internal readonly short ChestHeightHMethod;
      [MarshalAs(UnmanagedType.I2)]
      internal readonly short ChestHeightXDimension;
   }
}
