// Stand-in for ObroRo.Interop.WMP (interop of the Windows Media Player ActiveX control, not available here):
// the indexed property IWMPControls.isAvailable, as a view with an indexer.
namespace ObroRo.Interop.WMP
{
    public interface IWMPControlsAvailability
    {
        /// <summary>Whether the control named bstrItem ("stop", "pause", ...) can be used now.</summary>
        bool this[string bstrItem] { get; }
    }
}
