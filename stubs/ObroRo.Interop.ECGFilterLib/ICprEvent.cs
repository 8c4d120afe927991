// Stands in for the interface ICprEvent of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
using System;

namespace ObroRo.Interop.ECGFilterLib
{
    public interface ICprEvent
    {
        CprEventType Type { get; }
        DateTime DateTime { get; }
        int EventId { get; set; }
        string GetEventValue(CprEventValue eventValue);
        void SetEventValue(CprEventValue eventValue, string pVal);
    }
}
