/*
 * Adds an event to the parent whose type is converted from the ElectrodeConnectionStatus text, so
 * connection states become distinct event types. Other children are not handled.
 */
using System.Xml;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData
{
	internal class EventElectrodeConnectionStatusData : XmlNodeParser
	{
		private readonly Event _parentEvent;

		public EventElectrodeConnectionStatusData(Event parentEvent)
		{
			_parentEvent = parentEvent;
		}

		protected override bool ParseElement(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
				case "ElectrodeConnectionStatus":
					_parentEvent.AddEvent(StringToEnumConverter.ToEventTypeElectrodeConnectionStatus(xmlReader.ReadElementContentAsString()), false);
					return true;
				default:
					return false;
			}
		}
	}
}
