/*
 * Names the bits of the 16-bit LogStatus field in header and compression records, and exposes them
 * to COM under a fixed GUID.
 */
using System;
using System.Runtime.InteropServices;

namespace Discovery.LogParser
{
   /// <summary>
   /// Bit values of the the LogStatus field
   /// </summary>
   [Guid("0EE500A2-F3F7-4121-BB57-75193F11CAC9")]
   [Flags]
   [ComVisible(true)]
   public enum LogStatuses : ushort
   {
      /// <summary>
      /// Bit 0 has no name; 0x0106 reads as Qualified, Finalized and Downloaded.
      /// </summary>
      Qualified = 0x0002,
      Finalized = 0x0004,
      Repaired = 0x0008,
      Erased = 0x0010,
      UnexpectedReset = 0x0020,
      ServiceMode = 0x0040,
      EventReviewMode = 0x0080,
      Downloaded = 0x0100,
      Intubated = 1 << 9,
      AudioOff = 1 << 10,
      BatteryLowLevel = 1 << 11
   }
}
