// Stands in for the interface IUserAnnotation of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
using System;

namespace ObroRo.Interop.ECGFilterLib
{
    public interface IUserAnnotation
    {
        DateTime DateTime { get; }
        string Description { get; }
        string Note { get; }
    }
}
