// Stands in for the interface ICprEvents of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
using System;
using System.Collections;

namespace ObroRo.Interop.ECGFilterLib
{
    /// <summary>
    /// The index is one-based.
    /// </summary>
    public interface ICprEvents : IEnumerable
    {
        int Count { get; }
        ICprEvent this[int index] { get; }
        ICprEvent Add(DateTime eventDateTime, CprEventType eventType);
        ICprEvent AddCopy(ICprEvent pISourceEvent);
        void Delete(int index);
        void Remove(ICprEvent cprEvent);
    }
}
