// Stand-in for ObroRo.Interop.CprAnalysis (interop of the native CPR analysis component): ICprEvent.
using System;

namespace ObroRo.Interop.CprAnalysis
{
    public interface ICprEvent
    {
        CprEventType Type { get; }

        DateTime DateTime { get; }

        /// <summary>
        /// Runtime id of the case event the analysis event was made from.
        /// </summary>
        long EventRuntimeId { get; set; }

        string GetEventValue(CprEventValue eventValue);

        void SetEventValue(CprEventValue eventValue, string pVal);
    }
}
