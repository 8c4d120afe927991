using System.Runtime.InteropServices;

namespace ObroRo.Device.Communication.Abstract
{
    /// <summary>
    /// State of a record held by a device.
    /// </summary>
    [ComVisible(true)]
    [Guid("A638B8EE-F45C-4A5D-9B2E-9950C97B121E")]
    public enum RecordStatus
    {
        /// <summary>
        /// The record is on the device and has still to be downloaded.
        /// </summary>
        NeedDownload = 0
    }
}
