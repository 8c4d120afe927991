using System;
using System.Runtime.InteropServices;

namespace ObroRo.Device.Communication.Abstract
{
    /// <summary>
    /// Tells the device controls that a device has been removed from the system.
    /// </summary>
    [ComVisible(false)]
    public interface IDeviceDisconnectionNotifier
    {
        /// <summary>
        /// Raised with the path of the removed device.
        /// </summary>
        event EventHandler<RemovedEventArgs> DeviceDisconnected;
    }
}
