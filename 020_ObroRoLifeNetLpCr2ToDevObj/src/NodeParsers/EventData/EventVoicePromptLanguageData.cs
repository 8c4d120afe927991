/*
 * Creates a LanguageRegion event in the constructor and stores the LanguageRegion element text on
 * it as a string value. The event exists even when that element is absent.
 */
using System.Xml;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData
{
    internal class EventVoicePromptLanguageData : XmlNodeParser
	{
        private readonly IEvent _event;

		public EventVoicePromptLanguageData(Event parentEvent)
		{
            _event = parentEvent.AddEvent(EventType.LanguageRegion, false);
		}

		protected override bool ParseElement(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
			    case "LanguageRegion":
                    _event.AddValue(EventValue.LanguageRegion, xmlReader.ReadElementContentAsString());
                    return true;
                default:
			        return false;
			}
		}
	}
}
