// Stand-in for ObroRo.Interop.WMP (interop of the Windows Media Player ActiveX control, not available here):
// one entry of the player's error list.
namespace ObroRo.Interop.WMP
{
    public interface IWMPErrorItem
    {
        string errorDescription { get; }
    }
}
