/*
 * Reads a PowerStatusEvents_Data element. Each PowerEvent child becomes one event on the parent
 * Event at its EventTime sample, and any other child is skipped.
 */
using System.Xml;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData
{
	class EventPowerStatusEventsData : XmlNodeParser
	{
		readonly Event _parentEvent;

		public EventPowerStatusEventsData(Event parentEvent)
		{
			_parentEvent = parentEvent;
		}

		protected override bool ParseElement(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
				case "PowerEvent":
					_parentEvent.AddEvent(xmlReader.ReadElementContentAsString().ToEventTypePowerEvent());
                    break;

				default:
					return false;
			}

			return true;
		}
	}
}
