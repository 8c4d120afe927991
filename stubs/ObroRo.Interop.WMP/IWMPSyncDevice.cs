// Stand-in for ObroRo.Interop.WMP (interop of the Windows Media Player ActiveX control, not available here):
// the portable-device interface that the player's device events carry.
namespace ObroRo.Interop.WMP
{
    public interface IWMPSyncDevice
    {
    }
}
