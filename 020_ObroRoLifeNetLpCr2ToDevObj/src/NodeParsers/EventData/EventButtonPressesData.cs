/*
 * Builds one event per ButtonPress element. The event is added as Unknown, then a nested
 * sub-element parser fills it from the ID and State children. _event carries the current press
 * from ParseElement into ParseButtonPress.
 */
using System.Xml;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;


namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData
{
	internal class EventButtonPressesData : XmlNodeParser
	{
        private IEvent _event;
		private readonly Event _parentEvent;

		public EventButtonPressesData(Event parentEvent)
		{
			_parentEvent = parentEvent;
		}

		protected override bool ParseElement(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
				case "ButtonPress":
                    // The type stays Unknown unless a State child follows, so a press with no
                    // State keeps EventType.Unknown.
                    _event = _parentEvent.AddEvent(EventType.Unknown, false);

                    xmlReader.ParseSubelements(ParseButtonPress);
				    return true;
				default:
					return false;
			}
		}

        private bool ParseButtonPress(XmlReader xmlReader)
        {
            switch (xmlReader.Name)
            {
                case "ID":
                    // The converted button id is narrowed to a byte before it is stored as the
                    // event value.
                    _event.AddValue(EventValue.RTS10ButtonId, (byte)StringToEnumConverter.ToButtonId(xmlReader.ReadElementContentAsString()));
                    return true;
                case "State":
                    _event.Type = StringToEnumConverter.ToEventTypeButtonState(xmlReader.ReadElementContentAsString());
                    return true;
                default:
                    return false;
            }
        }
    }
}
