/*
 * Records CPR detection status events and tags each one with the device capabilities seen so far.
 * Each DeviceCapabilities element is OR-ed into a running flag set, so order matters. A CPRStatus
 * read before any DeviceCapabilities gets no capability bits, and capabilities read later do not
 * change events already added.
 */
using System.Xml;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData
{
	internal class EventCprDetectionData : XmlNodeParser
	{
		private readonly Event _parentEvent;

        private CprDetectionCapabilities _deviceCapabilities;

		public EventCprDetectionData(Event parentEvent)
		{
			_parentEvent = parentEvent;
		}

		protected override bool ParseElement(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
                case "DeviceCapabilities":
                    _deviceCapabilities |= StringToEnumConverter.ToCprDetectionCapabilities(xmlReader.ReadElementContentAsString());
			        return true;
                case "CPRStatus":
                    IEvent statusEvent = _parentEvent.AddEvent(StringToEnumConverter.ToEventTypeCprDetectionStatus(xmlReader.ReadElementContentAsString()), false);
                    // The flags are cast to a byte, so only capability bits that fit in eight bits
                    // reach the event value.
                    statusEvent.AddValue(EventValue.CprDetectionCapabilities, (byte)_deviceCapabilities);
			        return true;
				default:
					return false;
			}
		}
	}
}
