// Stands in for UsbDeviceInfo of Discovery.UsbCommunication, the WinUSB device layer (not available here).
namespace Discovery.UsbCommunication
{
    /// <summary>
    /// A device found by <see cref="UsbDevice.GetDevices"/>.
    /// </summary>
    public class UsbDeviceInfo
    {
        public UsbDeviceInfo(string devicePath)
        {
            DevicePath = devicePath;
        }

        /// <summary>
        /// The system path that opens the device.
        /// </summary>
        public string DevicePath { get; private set; }
    }
}
