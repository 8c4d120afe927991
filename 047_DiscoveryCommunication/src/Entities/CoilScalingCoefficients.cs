/*
 * Holds 21 packed 4-byte floats (84 bytes) of coil scaling coefficients, which ICalibration sets
 * and gets as one block. Sequential layout with Pack = 1 makes declaration order the byte order,
 * so the fields must not be reordered.
 */
using System.Runtime.InteropServices;

namespace Discovery.Communication.Entities
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [ComVisible(true)]
    [Guid("83F88DFF-408F-4F48-B4A6-CCE9CECFCAE4")]
    public struct CoilScalingCoefficients
    {
        /// <summary>
        /// Nine B_Top values fill offsets 0 to 32. The R suffix varies fastest and the T suffix
        /// slowest, e.g. RxTx, RyTx, RzTx, then RxTy.
        /// </summary>
        [MarshalAs(UnmanagedType.R4)]
        public float B_TopRxTx;

        [MarshalAs(UnmanagedType.R4)]
        public float B_TopRyTx;

        [MarshalAs(UnmanagedType.R4)]
        public float B_TopRzTx;

        [MarshalAs(UnmanagedType.R4)]
        public float B_TopRxTy;

        [MarshalAs(UnmanagedType.R4)]
        public float B_TopRyTy;

        [MarshalAs(UnmanagedType.R4)]
        public float B_TopRzTy;

        [MarshalAs(UnmanagedType.R4)]
        public float B_TopRxTz;

        [MarshalAs(UnmanagedType.R4)]
        public float B_TopRyTz;

        [MarshalAs(UnmanagedType.R4)]
        public float B_TopRzTz;

        /// <summary>
        /// Nine A_Bottom values follow at offset 36 in the same order.
        /// </summary>
        [MarshalAs(UnmanagedType.R4)]
        public float A_BottomRxTx;

        [MarshalAs(UnmanagedType.R4)]
        public float A_BottomRyTx;

        [MarshalAs(UnmanagedType.R4)]
        public float A_BottomRzTx;

        [MarshalAs(UnmanagedType.R4)]
        public float A_BottomRxTy;

        [MarshalAs(UnmanagedType.R4)]
        public float A_BottomRyTy;

        [MarshalAs(UnmanagedType.R4)]
        public float A_BottomRzTy;

        [MarshalAs(UnmanagedType.R4)]
        public float A_BottomRxTz;

        [MarshalAs(UnmanagedType.R4)]
        public float A_BottomRyTz;

        [MarshalAs(UnmanagedType.R4)]
        public float A_BottomRzTz;

        /// <summary>
        /// Three Curr values close the block at offsets 72, 76 and 80.
        /// </summary>
        [MarshalAs(UnmanagedType.R4)]
        public float CurrTx;

        [MarshalAs(UnmanagedType.R4)]
        public float CurrTy;

        [MarshalAs(UnmanagedType.R4)]
        public float CurrTz;
    }
}
