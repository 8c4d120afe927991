// Stands in for the interface IEvents of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
using System;
using System.Collections;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.ECGFilterLib
{
    /// <summary>
    /// The index is one-based.
    /// </summary>
    public interface IEvents : IEnumerable
    {
        int Count { get; }
        IEvent this[int index] { get; }
        IEvent Add(EventType eventType, short eventId, DateTime dateTime, short templateIndex, short leadId, int sampleNumber, int sampleRate);
        bool FindEvent(short idVal, out IEvent retEvent);
        short FirstEventID { get; }
    }
}
