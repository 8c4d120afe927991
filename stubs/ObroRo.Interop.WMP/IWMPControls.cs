// Stand-in for ObroRo.Interop.WMP (interop of the Windows Media Player ActiveX control, not available here):
// the player's transport controls.
namespace ObroRo.Interop.WMP
{
    public interface IWMPControls
    {
        /// <summary>
        /// In the type library isAvailable is a property indexed by the control's name ("stop", "pause", ...);
        /// C# declares no named indexed property, so it is a view with an indexer.
        /// </summary>
        IWMPControlsAvailability isAvailable { get; }
        void stop();
        void pause();
    }
}
