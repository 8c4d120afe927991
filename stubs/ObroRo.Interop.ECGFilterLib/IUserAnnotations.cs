// Stands in for the interface IUserAnnotations of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
using System.Collections;

namespace ObroRo.Interop.ECGFilterLib
{
    /// <summary>
    /// The index is one-based.
    /// </summary>
    public interface IUserAnnotations : IEnumerable
    {
        int Count { get; }
        IUserAnnotation this[int index] { get; }
    }
}
