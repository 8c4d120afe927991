/*
 * Two packed 4-byte floats (8 bytes) of force sensor coefficients; declaration order fixes the
 * byte layout.
 */
using System.Runtime.InteropServices;

namespace Discovery.Communication.Entities
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [ComVisible(true)]
    [Guid("FB0A05D6-077E-43BA-82BE-20B238E60EB0")]
    public struct ForceSensorCoefficients
    {
        [MarshalAs(UnmanagedType.R4)]
        public float NominalZeroReading;

        [MarshalAs(UnmanagedType.R4)]
        public float ActualOverMeasuredGainRatio;
    }
}
