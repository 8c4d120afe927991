// Stands in for the interface IEvent of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
using System;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.ECGFilterLib
{
    public interface IEvent
    {
        EventType Type { get; set; }
        short ID { get; set; }
        DateTime DateTime { get; set; }
        short TemplateIndex { get; set; }
        short LeadID { get; set; }
        int SampleNumber { get; set; }
        int SampleRate { get; set; }
        int Count { get; }
        void AddValue(EventValue valueType, object val);
        object GetValue(EventValue valueType);
        void GetValueByIndex(int index, out EventValue valueType, out object retVal);
    }
}
