/*
 * Mirrors a 36-byte summary record: five single-byte values, a spare byte, then 16-bit session
 * counts and signed sensor readings, ending in a 32-bit CRC. Sequential layout with 1-byte packing
 * keeps the marshalled offsets equal to the file's.
 */
using System.Runtime.InteropServices;

namespace Discovery.LogParser
{
   /// <summary>
   /// Log summary record that contains the raw bytes from the file 
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 1)]
   internal struct LogSummaryRaw
   {
      [MarshalAs(UnmanagedType.U1)]
      internal readonly byte RecordType;
      /// <summary>
      /// Percentages and the rate are single unsigned bytes, so the values read range from 0 to
      /// 255.
      /// </summary>
      [MarshalAs(UnmanagedType.U1)]
      internal readonly byte GoodCompressionsPercent;
      [MarshalAs(UnmanagedType.U1)]
      internal readonly byte GoodRecoilsPercent;
      [MarshalAs(UnmanagedType.U1)]
      internal readonly byte AverageCompressionRate;
      [MarshalAs(UnmanagedType.U1)]
      internal readonly byte ActiveDurationCompressionsPercent;
      /// <summary>
      /// Carries no value, but without it every later field would shift one byte earlier; with it
      /// the 16-bit fields start at offset 6.
      /// </summary>
      [MarshalAs(UnmanagedType.U1)]
      internal readonly byte DummyByte;
      [MarshalAs(UnmanagedType.U2)]
      internal readonly ushort TotalSessionPoweredOnTime;
      [MarshalAs(UnmanagedType.U2)]
      internal readonly ushort SessionCompressions;
      /// <summary>
      /// Signed 16-bit readings, so values run from -32768 to 32767.
      /// </summary>
      [MarshalAs(UnmanagedType.I2)]
      internal readonly short BatteryVoltage;
      [MarshalAs(UnmanagedType.I2)]
      internal readonly short BatteryTemperature;
      [MarshalAs(UnmanagedType.I2)]
      internal readonly short MinTransmitterCurrentForXCoil;
      [MarshalAs(UnmanagedType.I2)]
      internal readonly short MinTransmitterCurrentForYCoil;
      [MarshalAs(UnmanagedType.I2)]
      internal readonly short MinTransmitterCurrentForZCoil;
      [MarshalAs(UnmanagedType.I2)]
      internal readonly short MaxTransmitterCurrentForXCoil;
      [MarshalAs(UnmanagedType.I2)]
      internal readonly short MaxTransmitterCurrentForYCoil;
      [MarshalAs(UnmanagedType.I2)]
      internal readonly short MaxTransmitterCurrentForZCoil;
      [MarshalAs(UnmanagedType.I2)]
      internal readonly short ChestpadTemperature;
      [MarshalAs(UnmanagedType.I2)]
      internal readonly short ForceSensorZeroLevel;
      [MarshalAs(UnmanagedType.U2)]
      internal readonly ushort TotalElapsedCompressionEventTime;
      /// <summary>
      /// Sits at offset 32: six single bytes, then thirteen 16-bit fields taking 26 bytes.
      /// </summary>
      [MarshalAs(UnmanagedType.U4)]
      internal readonly uint IncrementalCrc;
   }
}
