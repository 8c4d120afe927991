using System.Runtime.InteropServices;

namespace ObroRo.Device.Communication.Abstract
{
    /// <summary>
    /// Events of a device manager for COM clients. Their names and signatures match the events of
    /// <see cref="DeviceManagerBase"/>.
    /// </summary>
    [ComVisible(true)]
    [Guid("3ABBEBF7-D1A9-449A-88EB-07B1C0E7330A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDeviceManagerEvents
    {
        [DispId(1)]
        void DeviceArrived(IDeviceInfo deviceInfo);

        [DispId(2)]
        void DeviceRemoved(string devicePath);
    }

    /// <summary>
    /// Handler of <see cref="IDeviceManagerEvents.DeviceArrived"/>.
    /// </summary>
    [ComVisible(false)]
    public delegate void DeviceArrivedEventHandler(IDeviceInfo deviceInfo);

    /// <summary>
    /// Handler of <see cref="IDeviceManagerEvents.DeviceRemoved"/>.
    /// </summary>
    [ComVisible(false)]
    public delegate void DeviceRemovedEventHandler(string devicePath);
}
