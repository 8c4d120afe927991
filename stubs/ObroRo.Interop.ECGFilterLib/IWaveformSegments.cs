// Stands in for the interface IWaveformSegments of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
using System.Collections;

namespace ObroRo.Interop.ECGFilterLib
{
    /// <summary>
    /// The index is one-based.
    /// </summary>
    public interface IWaveformSegments : IEnumerable
    {
        int Count { get; }
        IWaveformSegment this[int index] { get; }
    }
}
