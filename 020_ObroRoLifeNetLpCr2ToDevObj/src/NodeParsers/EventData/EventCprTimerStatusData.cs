/*
 * Adds a CPR timer status event from CPRTimerStatus and attaches TimerDuration to it.
 * TimerDuration writes to the event that CPRTimerStatus created, so it must come after it; before
 * then _event is null.
 */
using System.Xml;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData
{
	internal class EventCprTimerStatusData : XmlNodeParser
	{
		private readonly Event       _parentEvent;
		private          IEvent      _event;

		public EventCprTimerStatusData(Event parentEvent)
		{
			_parentEvent = parentEvent;
		}

		protected override bool ParseElement(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
				case "CPRTimerStatus":
					_event = _parentEvent.AddEvent(StringToEnumConverter.ToEventTypeCprTimerStatus(xmlReader.ReadElementContentAsString()), false);
					return true;
				case "TimerDuration":
					var duration = xmlReader.ReadElementContentAsTimeSpan();
					// The duration is stored in days as a double; for example, PT2M gives 2/1440,
					// about 0.00139.
					_event.AddValue(EventValue.CprTimerDuration, duration.TotalDays);
					return true;
				default:
					return false;
			}
		}
	}
}
