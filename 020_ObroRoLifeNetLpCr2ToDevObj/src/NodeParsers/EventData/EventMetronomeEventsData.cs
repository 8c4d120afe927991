/*
 * Creates a metronome event from Status and attaches CPR settings from the sibling elements to it.
 * Status must come first, because every other handled element writes to the event it creates and
 * _event is null until then.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData
{
	internal class EventMetronomeEventsData : XmlNodeParser
	{
		private readonly Event _parentEvent;
		private IEvent _event;

		public EventMetronomeEventsData(Event parentEvent)
		{
			_parentEvent = parentEvent;
		}

		protected override bool ParseElement(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
				case "Status":
					_event = _parentEvent.AddEvent(StringToEnumConverter.ToEventTypeMetronomeStatus(xmlReader.ReadElementContentAsString()), false);
					return true;
				case "CompressionsPerCPRInterval":
					// Compression and ventilation counts are cast to byte, so values above 255
					// wrap.
					_event.AddValue(EventValue.CprCompressionsPerInterval, (byte) xmlReader.ReadElementContentAsInt());
					return true;
				case "VentilationsPerCPRInterval":
					_event.AddValue(EventValue.CprVentilationsPerInterval, (byte) xmlReader.ReadElementContentAsInt());
					return true;
				case "VentilationPauseDuration":
					// The pause is truncated to whole seconds in a byte; for example, PT4.5S is
					// stored as 4.
					_event.AddValue(EventValue.CprVentilationPauseDuration, (byte) xmlReader.ReadElementContentAsTimeSpan().TotalSeconds);
					return true;
				case "Age":
					_event.AddValue(EventValue.CprAge, (byte)StringToEnumConverter.ToAdultYouth(xmlReader.ReadElementContentAsString()));
					return true;
				case "Airway":
					// Airway stores a fixed value without reading the element content, and returns
					// false.
					_event.AddValue(EventValue.CprAirway, (byte)2);
					return false;
				default:
					return false;
			}
		}
	}
}
