// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the coclass interface DeviceEpisode (`new DeviceEpisode()` makes a DeviceEpisodeClass).
using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.CaseAndDeviceFile
{
    [ComImport]
    [Guid("6f2b7f8e-3c1d-4e55-9a0b-2d7c4e1a9b31")]
    [CoClass(typeof(DeviceEpisodeClass))]
    public interface DeviceEpisode : IDeviceEpisode
    {
    }
}
