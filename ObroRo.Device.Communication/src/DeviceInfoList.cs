using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObroRo.Device.Communication.Abstract;

namespace ObroRo.Device.Communication
{
    /// <summary>
    /// The devices found by a device manager.
    /// </summary>
    [ComVisible(true)]
    [Guid("C76F3E5B-0D24-42A1-85CF-8965512C3435")]
    public class DeviceInfoList : List<IDeviceInfo>
    {
    }
}
