// Stand-in for ObroRo.Interop.WMP (interop of the Windows Media Player ActiveX control, not available here):
// the enum WMPSyncState, which the player's events carry.
namespace ObroRo.Interop.WMP
{
    public enum WMPSyncState
    {
    }
}
