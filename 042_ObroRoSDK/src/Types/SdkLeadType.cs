/*
 * Numbers lead types for COM with explicit values 0–7, so stored numbers do not depend on member
 * order.
 */
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    [ComVisible(true)]
    [Guid("4B7694E3-D871-47F2-9644-D4ABEE8CD894")]
    public enum SdkLeadType
    {
        /// <summary>
        /// No value is specified.
        /// </summary>
        Unknown = 0,
        ECG = 1,
        Impedance = 2,
        CO2 = 3,
        IP = 4,
        SP02 = 5,
        CompressionDepth = 6,
        CompressionRate = 7
    }
}
