using System.Runtime.InteropServices;

namespace ObroRo.Device.Communication.Abstract
{
    /// <summary>
    /// Identification of one connected device and its control.
    /// </summary>
    [ComVisible(true)]
    [Guid("5934E887-FE26-4796-8238-2A9CD7D5477F")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDeviceInfo
    {
        string DeviceId { get; }

        IDeviceControl DeviceControl { get; }
    }
}
