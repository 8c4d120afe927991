/*
 * Builds a WaveformSegmentWrapper for each segment that waveform.Segments() returns, in the order
 * returned, tied to the parent lead wrapper and the waveform.
 */
using System.Collections.Generic;
using System.Linq;
using ObroRo.Interop.ECGFilterLib;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ECGFilterManager.Wrappers
{
    internal class WaveformSegmentsWrapper : ComCollectionBase<IWaveformSegment>, IWaveformSegments
    {
        internal WaveformSegmentsWrapper(IWaveform waveform,LeadWaveformWrapper parent)
        {
            ItemCollection.AddRange(from ISegment segment in waveform.Segments()
                                    select new WaveformSegmentWrapper(parent, waveform, segment));
        }
    }
}
