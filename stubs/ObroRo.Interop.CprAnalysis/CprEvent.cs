// Stand-in for ObroRo.Interop.CprAnalysis (interop of the native CPR analysis component): one event of CprEvents.
using System;
using System.Collections.Generic;

namespace ObroRo.Interop.CprAnalysis
{
    internal class CprEvent : ICprEvent
    {
        private readonly Dictionary<CprEventValue, string> _values = new Dictionary<CprEventValue, string>();

        public CprEvent(DateTime dateTime, CprEventType type)
        {
            DateTime = dateTime;
            Type = type;
        }

        public CprEventType Type { get; private set; }

        public DateTime DateTime { get; private set; }

        public long EventRuntimeId { get; set; }

        /// <summary>
        /// A value never set reads as an empty string.
        /// </summary>
        public string GetEventValue(CprEventValue eventValue)
        {
            string value;
            return _values.TryGetValue(eventValue, out value) ? value : string.Empty;
        }

        public void SetEventValue(CprEventValue eventValue, string pVal)
        {
            _values[eventValue] = pVal ?? string.Empty;
        }

        internal CprEvent Copy()
        {
            var copy = new CprEvent(DateTime, Type) { EventRuntimeId = EventRuntimeId };
            foreach (var value in _values)
                copy._values.Add(value.Key, value.Value);
            return copy;
        }
    }
}
