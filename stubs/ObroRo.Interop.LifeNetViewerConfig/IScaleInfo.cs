// Stand-in for ObroRo.Interop.LifeNetViewerConfig (interop of the native waveform viewer configuration, not available here):
// one vertical scale of a waveform channel.
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.LifeNetViewerConfig
{
    public interface IScaleInfo
    {
        /// <summary>Vertical scale factor; 1 is the standard gain.</summary>
        float YScale { get; }
        /// <summary>The kind of lead the scale is for.</summary>
        Lead_Type LeadType { get; }
        string GetLabel();
        double GetLowerBound();
        double GetUpperBound();
    }
}
