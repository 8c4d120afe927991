// Stand-in for ObroRo.Interop.CprAnalysis (interop of the native CPR analysis component): ICprEvents.
using System;
using System.Collections;

namespace ObroRo.Interop.CprAnalysis
{
    /// <summary>
    /// The events handed to the statistical analysis, enumerated in time order.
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
