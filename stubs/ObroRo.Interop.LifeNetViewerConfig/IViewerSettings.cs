// Stand-in for ObroRo.Interop.LifeNetViewerConfig (interop of the native waveform viewer configuration, not available here):
// the viewer settings interface that hands out the scale table of a lead type.
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.LifeNetViewerConfig
{
    public interface IViewerSettings
    {
        IScaleInfos GetScaleInfos(Lead_Type leadType, Units units);
    }
}
