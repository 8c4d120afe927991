// Stands in for the interface IEvent of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System;

namespace ObroRo.Interop.LifenetInterfaceDefs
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
        bool TryGetValue(EventValue valueType, ref object retVal);
    }
}
