// Stand-in for ObroRo.Interop.WMP (interop of the Windows Media Player ActiveX control, not available here):
// the player control's interface, with the members the AxWindowsMediaPlayer wrapper (023) calls.
namespace ObroRo.Interop.WMP
{
    public interface IWMPPlayer4
    {
        /// <summary>The media or playlist the player opens.</summary>
        string URL { get; set; }
        IWMPControls controls { get; }
        IWMPError error { get; }
    }
}
