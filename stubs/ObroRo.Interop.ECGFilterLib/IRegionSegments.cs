// Stands in for the interface IRegionSegments of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
using System.Collections;

namespace ObroRo.Interop.ECGFilterLib
{
    /// <summary>
    /// The index is one-based.
    /// </summary>
    public interface IRegionSegments : IEnumerable
    {
        int Count { get; }
        IRegionSegment this[int index] { get; }
    }
}
