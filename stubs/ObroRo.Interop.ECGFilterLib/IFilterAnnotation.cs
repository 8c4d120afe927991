// Stands in for the interface IFilterAnnotation of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
using System;

namespace ObroRo.Interop.ECGFilterLib
{
    public interface IFilterAnnotation
    {
        DateTime DateTime { get; set; }
        string Description { get; set; }
    }
}
