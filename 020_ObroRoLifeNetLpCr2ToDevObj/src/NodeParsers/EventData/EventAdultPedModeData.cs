/*
 * Turns the Mode child of an adult/pediatric mode event into a new event on the parent, with the
 * event type converted from the element text. Any other child element is reported as not handled.
 */
using System.Xml;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData
{
	internal class EventAdultPedModeData : XmlNodeParser
	{
		private readonly Event _parentEvent;

		public EventAdultPedModeData(Event parentEvent)
		{
			_parentEvent = parentEvent;
		}

		protected override bool ParseElement(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
				case "Mode":
					_parentEvent.AddEvent(StringToEnumConverter.ToEventTypeAdultPed(xmlReader.ReadElementContentAsString()), false);
					return true;
				default:
					return false;
			}
		}
	}
}
