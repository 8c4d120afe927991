/*
 * Adds an event to the parent whose type is converted from the Memory element text. Other children
 * are not handled.
 */
using System.Xml;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData
{
	internal class EventOutOfMemoryData : XmlNodeParser
	{
		private readonly Event _parentEvent;

		public EventOutOfMemoryData(Event parentEvent)
		{
			_parentEvent = parentEvent;
		}

		protected override bool ParseElement(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
				case "Memory":
					_parentEvent.AddEvent(StringToEnumConverter.ToEventTypeOutOfMemory(xmlReader.ReadElementContentAsString()), false);
					return true;
				default:
					return false;
			}
		}
	}
}
