// Stand-in for ObroRo.Interop.LifeNetViewerConfig (interop of the native waveform viewer configuration, not available here):
// a collection of scales.
using System.Collections;

namespace ObroRo.Interop.LifeNetViewerConfig
{
    public interface IScaleInfos : IEnumerable
    {
        void Add(IScaleInfo scaleInfo);
    }
}
