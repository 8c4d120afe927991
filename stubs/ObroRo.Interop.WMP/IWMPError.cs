// Stand-in for ObroRo.Interop.WMP (interop of the Windows Media Player ActiveX control, not available here):
// the player's error list.
namespace ObroRo.Interop.WMP
{
    public interface IWMPError
    {
        IWMPErrorItem this[int dwIndex] { get; }
    }
}
