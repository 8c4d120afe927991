/*
 * Adds an event to the parent whose type is converted from the CycleType element text, so each
 * kind of power cycle becomes its own event type. Other children are not handled.
 */
using System.Xml;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData
{
	internal class EventDevicePowerCycleData : XmlNodeParser
	{
		private readonly Event _parentEvent;

		public EventDevicePowerCycleData(Event parentEvent)
		{
			_parentEvent = parentEvent;
		}

		protected override bool ParseElement(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
				case "CycleType":
					_parentEvent.AddEvent(StringToEnumConverter.ToEventTypePowerCycleType(xmlReader.ReadElementContentAsString()), false);
					return true;
				default:
					return false;
			}
		}
	}
}
