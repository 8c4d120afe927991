// Stand-in for ObroRo.Interop.CprAnalysis (interop of the native CPR analysis component): the CprEvents coclass.
using System;
using System.Collections;
using System.Collections.Generic;

namespace ObroRo.Interop.CprAnalysis
{
    /// <summary>
    /// Keeps the events ordered by time; events at the same time stay in the order added.
    /// The index is zero-based.
    /// </summary>
    public class CprEvents : ICprEvents
    {
        private readonly List<ICprEvent> _events = new List<ICprEvent>();

        public int Count
        {
            get { return _events.Count; }
        }

        public ICprEvent this[int index]
        {
            get { return _events[index]; }
        }

        public ICprEvent Add(DateTime eventDateTime, CprEventType eventType)
        {
            var cprEvent = new CprEvent(eventDateTime, eventType);
            Insert(cprEvent);
            return cprEvent;
        }

        public ICprEvent AddCopy(ICprEvent pISourceEvent)
        {
            if (pISourceEvent == null)
                throw new ArgumentNullException("pISourceEvent");

            var source = pISourceEvent as CprEvent;
            CprEvent copy;
            if (source != null)
            {
                copy = source.Copy();
            }
            else
            {
                copy = new CprEvent(pISourceEvent.DateTime, pISourceEvent.Type) { EventRuntimeId = pISourceEvent.EventRuntimeId };
                foreach (CprEventValue valueType in Enum.GetValues(typeof(CprEventValue)))
                {
                    string value = pISourceEvent.GetEventValue(valueType);
                    if (!string.IsNullOrEmpty(value))
                        copy.SetEventValue(valueType, value);
                }
            }

            Insert(copy);
            return copy;
        }

        public void Delete(int index)
        {
            _events.RemoveAt(index);
        }

        public void Remove(ICprEvent cprEvent)
        {
            _events.Remove(cprEvent);
        }

        public IEnumerator GetEnumerator()
        {
            return _events.GetEnumerator();
        }

        private void Insert(ICprEvent cprEvent)
        {
            int index = _events.Count;
            while (index > 0 && _events[index - 1].DateTime > cprEvent.DateTime)
                index--;
            _events.Insert(index, cprEvent);
        }
    }
}
