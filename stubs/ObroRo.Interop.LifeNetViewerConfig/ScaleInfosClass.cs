// Stand-in for ObroRo.Interop.LifeNetViewerConfig (interop of the native waveform viewer configuration, not available here):
// the creatable scale collection, kept in insertion order.
using System.Collections;
using System.Collections.Generic;

namespace ObroRo.Interop.LifeNetViewerConfig
{
    public class ScaleInfosClass : IScaleInfos
    {
        private readonly List<IScaleInfo> _scaleInfos = new List<IScaleInfo>();

        public void Add(IScaleInfo scaleInfo)
        {
            _scaleInfos.Add(scaleInfo);
        }

        public IEnumerator GetEnumerator()
        {
            return _scaleInfos.GetEnumerator();
        }
    }
}
