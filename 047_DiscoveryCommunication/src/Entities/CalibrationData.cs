/*
 * Holds one calibration sample as 44 consecutive 4-byte floats, so the marshaled struct is exactly
 * 176 bytes with no padding. The layout is sequential with Pack = 1, so the marshaler maps bytes
 * to fields strictly in declaration order. Inserting, removing or reordering a field shifts every
 * field after it and breaks the match with the device data. The struct is COM-visible, so COM
 * clients see the same field set.
 */
using System;
using System.Runtime.InteropServices;

namespace Discovery.Communication.Entities
{
    /// <summary>
    /// Sequential layout with Pack = 1 keeps the fields back to back in declaration order. The GUID
    /// identifies the type to COM clients, so it must stay stable once they are registered against
    /// it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [ComVisible(true)]
    [Guid("8B955B9A-5B0D-4271-8FB1-E63753B4F3C4")]
    public struct CalibrationData
    {
        /// <summary>
        /// The first six floats, at byte offsets 0 to 20, are the Current values per axis,
        /// magnitude before phase.
        /// </summary>
        [MarshalAs(UnmanagedType.R4)]
        public float CurrentMagX;

        [MarshalAs(UnmanagedType.R4)]
        public float CurrentMagY;

        [MarshalAs(UnmanagedType.R4)]
        public float CurrentMagZ;

        [MarshalAs(UnmanagedType.R4)]
        public float CurrentPhaseX;

        [MarshalAs(UnmanagedType.R4)]
        public float CurrentPhaseY;

        [MarshalAs(UnmanagedType.R4)]
        public float CurrentPhaseZ;

        /// <summary>
        /// Eighteen raw magnitude values follow at offset 24, the nine Top values before the nine
        /// Bottom ones. Within each block the T suffix stays fixed while the R suffix steps X, Y,
        /// Z, e.g. TxTopRx, TxTopRy, TxTopRz, then TyTopRx.
        /// </summary>
        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTxTopRx;

        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTxTopRy;

        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTxTopRz;

        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTyTopRx;

        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTyTopRy;

        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTyTopRz;

        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTzTopRx;

        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTzTopRy;

        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTzTopRz;

        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTxBotRx;

        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTxBotRy;

        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTxBotRz;

        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTyBotRx;

        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTyBotRy;

        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTyBotRz;

        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTzBotRx;

        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTzBotRy;

        [MarshalAs(UnmanagedType.R4)]
        public float RawMagTzBotRz;

        /// <summary>
        /// The raw phase values repeat the same 18-value ordering, starting at offset 24 + 18 × 4 =
        /// 96.
        /// </summary>
        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTxTopRx;

        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTxTopRy;

        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTxTopRz;

        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTyTopRx;

        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTyTopRy;

        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTyTopRz;

        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTzTopRx;

        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTzTopRy;

        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTzTopRz;

        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTxBotRx;

        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTxBotRy;

        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTxBotRz;

        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTyBotRx;

        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTyBotRy;

        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTyBotRz;

        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTzBotRx;

        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTzBotRy;

        [MarshalAs(UnmanagedType.R4)]
        public float RawPhaseTzBotRz;

        /// <summary>
        /// RawForce sits at offset 168 and Temperature at 172, ending the 176-byte block.
        /// </summary>
        [MarshalAs(UnmanagedType.R4)]
        public float RawForce;

        [MarshalAs(UnmanagedType.R4)]
        public float Temperature;
    }
}
