// Stands in for the interface IRegions of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
using System.Collections;

namespace ObroRo.Interop.ECGFilterLib
{
    /// <summary>
    /// The index is one-based.
    /// </summary>
    public interface IRegions : IEnumerable
    {
        int Count { get; }
        IRegion this[int index] { get; }
        IRegion GetItemByRegionID(RegionEnum regionId);
    }
}
