// Stand-in for ObroRo.Interop.LifeNetViewerConfig (interop of the native waveform viewer configuration, not available here):
// the creatable viewer settings. The scale tables live in the native viewer configuration, which can't be had,
// so this stand-in knows no scales: every table it hands out is empty.
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.LifeNetViewerConfig
{
    public class ViewerSettingsClass : ViewerSettings
    {
        public IScaleInfos GetScaleInfos(Lead_Type leadType, Units units)
        {
            return new ScaleInfosClass();
        }
    }
}
