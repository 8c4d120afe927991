/*
 * Dual COM interface that adds model, serial, firmware and protocol details and a Key to
 * IDeviceInfo, and includes IDisposable so clients can release the device. In DeviceInfo,
 * ProtocolVersion is 0 when the version query failed, and Key is a new GUID for each instance.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.Device.Communication.Abstract;

namespace Discovery.Communication
{
    /// <summary>
    /// Interface for exposure of the device identification information of the Discovery device.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("D3B1275B-2BAD-4B97-A189-87A699564B92")]
    [ComVisible(true)]
    public interface ITrueCprDeviceInfo : IDeviceInfo, IDisposable
    {
        string DeviceModel { get; }

        string SerialNumber { get; }

        string McuSoftwareVersion { get; }

        string DspSoftwareVersion { get; }

        string DeviceHardwareVersion { get; }

        string GraphicsVersion { get; }

        string AudioVersion { get; }

        ushort ProtocolVersion { get; }

        string Key { get; }
    }
}
