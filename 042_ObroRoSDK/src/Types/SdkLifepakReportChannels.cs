using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    #region SdkLifepakReportChannels

    /// <summary>
    /// This is a flags set, so channels combine by bitwise OR, e.g. Channel1 | Impedance = 0x6. Bit
    /// 0x1 has no member. Unknown is 0, so HasFlag(Unknown) is true for every value, and it must be
    /// tested with equality instead.
    /// </summary>
    [ComVisible(true)]
    [System.Flags]
    [Guid("0F41C37F-57DB-44FC-B367-99290F36AB7D")]
    public enum SdkLifepakReportChannels
    {
        /// <summary>
        /// The contents of the channel are unknown, or no device is connected.
        /// </summary>
        Unknown = 0x0,      // This value is to be used only when the device is disconnected, or when an error occurred

        /// <summary>
        /// The channel is being used for impedance monitoring.
        /// </summary>
        Impedance = 0x2,

        /// <summary>
        /// The channel is being used for ECG monitoring.
        /// </summary>
        Channel1 = 0x4,

        /// <summary>
        /// The channel is being used for ECG monitoring.
        /// </summary>
        Channel2 = 0x8,

        /// <summary>
        /// The channel is being used for ECG monitoring.
        /// </summary>
        Channel3 = 0x10,

        /// <summary>
        /// The channel is being used for compression depth monitoring.
        /// </summary>
        CompressionDepth = 0x20,
    }
    #endregion
}
