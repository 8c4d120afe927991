// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the coclass interface DeviceEpisode.
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.CaseAndDeviceFile
{
    public interface DeviceEpisode : IDeviceEpisode
    {
    }
}
