// Stands in for UsbDevice of Discovery.UsbCommunication, the WinUSB device layer (not available here).
// There is no WinUSB driver here: no device is found and none can be opened by path. A device
// layer of another kind derives from this class and supplies the interfaces and control transfers.
using System;
using System.Collections.Generic;

namespace Discovery.UsbCommunication
{
    /// <summary>
    /// An opened USB device.
    /// </summary>
    public class UsbDevice : IDisposable
    {
        private readonly List<UsbInterface> _interfaces;

        /// <summary>
        /// Gets the devices that expose the device interface class <paramref name="interfaceGuid"/>.
        /// Only the WinUSB driver exposes them, so none is found here.
        /// </summary>
        public static UsbDeviceInfo[] GetDevices(Guid interfaceGuid)
        {
            return new UsbDeviceInfo[0];
        }

        /// <summary>
        /// Opens the device at <paramref name="devicePath"/> through the WinUSB driver.
        /// </summary>
        public UsbDevice(string devicePath)
        {
            throw new UsbException(string.Format("The USB device '{0}' cannot be opened: no WinUSB driver.", devicePath));
        }

        protected UsbDevice(IEnumerable<UsbInterface> interfaces)
        {
            _interfaces = new List<UsbInterface>(interfaces);
        }

        public IList<UsbInterface> Interfaces
        {
            get { return _interfaces; }
        }

        /// <summary>
        /// Sends a control request of type device-to-host on endpoint 0 and reads
        /// <paramref name="length"/> bytes of its reply into <paramref name="buffer"/>.
        /// </summary>
        public virtual void ControlIn(byte requestType, byte request, ushort value, ushort index, byte[] buffer, int length)
        {
            throw new UsbException("The device does not answer control requests.");
        }

        public virtual void Dispose()
        {
        }
    }
}
