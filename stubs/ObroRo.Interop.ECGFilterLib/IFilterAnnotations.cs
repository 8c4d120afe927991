// Stands in for the interface IFilterAnnotations of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
using System;
using System.Collections;

namespace ObroRo.Interop.ECGFilterLib
{
    /// <summary>
    /// The annotations a filter adds to its filtered report. The index is one-based.
    /// </summary>
    public interface IFilterAnnotations : IEnumerable
    {
        int Count { get; }
        IFilterAnnotation this[int index] { get; }
        IFilterAnnotation Add(DateTime dateTime, string description);
        IFilterAnnotation AddBySampleNumber(int sampleNumber, int sampleRate, string description);
    }
}
