// Stand-in for ObroRo.Interop.LifeNetViewerConfig (interop of the native waveform viewer configuration, not available here):
// the coclass interface of the viewer settings.
namespace ObroRo.Interop.LifeNetViewerConfig
{
    public interface ViewerSettings : IViewerSettings
    {
    }
}
