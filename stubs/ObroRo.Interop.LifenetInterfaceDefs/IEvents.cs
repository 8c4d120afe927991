// Stands in for the interface IEvents of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System;
using System.Collections;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IEvents : IEnumerable
    {
        int Count { get; }
        IEvent this[int index] { get; }
        IEvent Add(EventType eventType, short eventId, DateTime dateTime, short templateIndex, short leadId, int sampleNumber, int sampleRate);
        bool FindEvent(short idVal, out IEvent retEvent);
        short FirstEventID { get; }
    }
}
