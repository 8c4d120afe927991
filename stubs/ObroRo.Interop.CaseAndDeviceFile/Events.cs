// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the events of a device episode, each with its values (kept with their type), and the event templates.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.CaseAndDeviceFile
{
    internal sealed class Events : ComCollection<Event>, IEvents
    {
        public IEvent this[int index]
        {
            get { return ItemAt(index); }
        }

        public IEvent Add(EventType eventType, short eventId, DateTime dateTime, short templateIndex, short leadId, int sampleNumber, int sampleRate)
        {
            var deviceEvent = new Event
            {
                Type = eventType,
                ID = eventId,
                DateTime = dateTime,
                TemplateIndex = templateIndex,
                LeadID = leadId,
                SampleNumber = sampleNumber,
                SampleRate = sampleRate
            };
            Items.Add(deviceEvent);
            return deviceEvent;
        }

        public bool FindEvent(short idVal, out IEvent retEvent)
        {
            retEvent = Items.FirstOrDefault(e => e.ID == idVal);
            return retEvent != null;
        }

        /// <summary>The id of the first event (0 with no events).</summary>
        public short FirstEventID
        {
            get { return Items.Count == 0 ? (short)0 : Items[0].ID; }
        }

        public XElement ToXml()
        {
            return new XElement("Events", Items.Select(e => e.ToXml()));
        }

        public void ReadXml(XElement element)
        {
            if (element != null)
            {
                Items.AddRange(element.Elements("Event").Select(Event.FromXml));
            }
        }
    }

    internal sealed class Event : IEvent
    {
        private readonly List<KeyValuePair<EventValue, object>> _values = new List<KeyValuePair<EventValue, object>>();

        public EventType Type { get; set; }

        public short ID { get; set; }

        public DateTime DateTime { get; set; }

        public short TemplateIndex { get; set; }

        public short LeadID { get; set; }

        public int SampleNumber { get; set; }

        public int SampleRate { get; set; }

        /// <summary>The number of values.</summary>
        public int Count
        {
            get { return _values.Count; }
        }

        public void AddValue(EventValue valueType, object val)
        {
            _values.Add(new KeyValuePair<EventValue, object>(valueType, val));
        }

        /// <summary>The first value of the type; null when the event has none.</summary>
        public object GetValue(EventValue valueType)
        {
            object value = null;
            TryGetValue(valueType, ref value);
            return value;
        }

        /// <summary>index runs from 1 to Count, as in the type library's collections.</summary>
        public void GetValueByIndex(int index, out EventValue valueType, out object retVal)
        {
            if (index < 1 || index > _values.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            valueType = _values[index - 1].Key;
            retVal = _values[index - 1].Value;
        }

        public bool TryGetValue(EventValue valueType, ref object retVal)
        {
            foreach (var value in _values)
            {
                if (value.Key == valueType)
                {
                    retVal = value.Value;
                    return true;
                }
            }
            return false;
        }

        public XElement ToXml()
        {
            var element = PlainFormat.WriteProperties(this, new XElement("Event"));
            foreach (var value in _values)
            {
                element.Add(PlainFormat.WriteValue(new XElement("Value", new XAttribute("Type", PlainFormat.Format(value.Key))), value.Value));
            }
            return element;
        }

        public static Event FromXml(XElement element)
        {
            var deviceEvent = new Event();
            PlainFormat.ReadProperties(deviceEvent, element);
            foreach (var valueElement in element.Elements("Value"))
            {
                deviceEvent.AddValue((EventValue)PlainFormat.Parse(typeof(EventValue), (string)valueElement.Attribute("Type")), PlainFormat.ReadValue(valueElement));
            }
            return deviceEvent;
        }
    }

    internal sealed class EventTemplates : ComCollection<EventTemplate>, IEventTemplates
    {
        public IEventTemplate Add(int preEventSamples, int postEventSamples, int preResearchSamples, int postResearchSamples)
        {
            var template = new EventTemplate
            {
                PreEventSamples = preEventSamples,
                PostEventSamples = postEventSamples,
                PreResearchSamples = preResearchSamples,
                PostResearchSamples = postResearchSamples
            };
            Items.Add(template);
            return template;
        }

        public XElement ToXml()
        {
            return new XElement("EventTemplates", Items.Select(t => PlainFormat.WriteProperties(t, new XElement("EventTemplate"))));
        }

        public void ReadXml(XElement element)
        {
            if (element == null)
            {
                return;
            }
            foreach (var templateElement in element.Elements("EventTemplate"))
            {
                var template = new EventTemplate();
                PlainFormat.ReadProperties(template, templateElement);
                Items.Add(template);
            }
        }
    }

    internal sealed class EventTemplate : IEventTemplate
    {
        public int PreEventSamples { get; set; }

        public int PostEventSamples { get; set; }

        public int PreResearchSamples { get; set; }

        public int PostResearchSamples { get; set; }
    }
}
