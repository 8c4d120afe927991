/*
 * Parses one Event element and turns it into events on the parent CompletePatientRecord. Through
 * XmlNodeParser.Parse, the eventid attribute is read first, and then each child element is
 * dispatched by name. EventTime sets the lead and sample number kept on this object. Each element
 * named with a _Data suffix goes to its own parser, which calls back into AddEvent. AddEvent reads
 * Lead and _sampleNumber when it is called, so EventTime must come before the data element, or the
 * events get the defaults, including sample number 0.
 */
using System.Xml;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers
{
	class Event : XmlNodeParser
	{
		/// <summary>
		/// Sample number read from EventTime. It stays 0 until that element is read, and every
		/// event this Event adds through the short AddEvent overload reuses it.
		/// </summary>
		long _sampleNumber;

		public EventId EventId { get; private set; }
		public LeadsType Lead { get; private set; }
		public CompletePatientRecord ParentCompletePatientRecord { get; private set; }

		public Event(CompletePatientRecord completePatientRecord)
		{
			ParentCompletePatientRecord = completePatientRecord;
		}

		protected override void ParseAttributes(XmlReader xmlReader)
		{
			// The indexer returns null when eventid is absent, and ToEventId then throws
			// ArgumentException, just as it does for an unknown id.
			EventId = xmlReader["eventid"].ToEventId();
		}

		/// <summary>
		/// Returning true tells ParseSubelements that the child was consumed, and returning false
		/// makes it skip the child. Each data parser consumes its own element through Parse.
		/// </summary>
		protected override bool ParseElement(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
				case "EventTime":
					xmlReader.ParseSubelements(ParseEventTime);
					break;

				case "Defib_Data":
					var eventDefibData = new EventData.EventDefibData(this);
					eventDefibData.Parse(xmlReader);
					break;

				case "SAS1_0_Data":
					var eventSas10Data = new EventData.EventSas10Data(this);
					eventSas10Data.Parse(xmlReader);
					break;

				case "FirstWaveform_Data":
					// The element's content is never read. The event is added at the EventTime
					// sample, and then returning false lets the caller skip the element.
					AddEvent(EventType.FirstNonEmptyFrame);
					return false;

				case "DevicePowerCycle_Data":
					var eventDevicePowerCycleData = new EventData.EventDevicePowerCycleData(this);
					eventDevicePowerCycleData.Parse(xmlReader);
					break;

				case "PadsStatus_Data":
					var eventPadsStatusData = new EventData.EventPadsStatusData(this);
					eventPadsStatusData.Parse(xmlReader);
					break;

				case "ChargeStatus_Data":
					var eventChargeStatusData = new EventData.EventChargeStatusData(this);
					eventChargeStatusData.Parse(xmlReader);
					break;

				case "PowerStatusEvents_Data":
					var eventPowerStatusEventsData = new EventData.EventPowerStatusEventsData(this);
					eventPowerStatusEventsData.Parse(xmlReader);
					break;

				case "ElectrodeConnectionStatus_Data":
					var eventElectrodeConnectionStatusData = new EventData.EventElectrodeConnectionStatusData(this);
					eventElectrodeConnectionStatusData.Parse(xmlReader);
					break;

				case "CPRTimerStatus_Data":
					var eventCprTimerStatusData = new EventData.EventCprTimerStatusData(this);
					eventCprTimerStatusData.Parse(xmlReader);
					break;

				case "MetronomeEvents_Data":
					var eventMetronomeEventsData = new EventData.EventMetronomeEventsData(this);
					eventMetronomeEventsData.Parse(xmlReader);
					break;

				case "ButtonPresses_Data":
					var eventButtonPressesData = new EventData.EventButtonPressesData(this);
					eventButtonPressesData.Parse(xmlReader);
					break;

				case "VoicePromptLanguage_Data":
					var eventVoicePromptLanguageData = new EventData.EventVoicePromptLanguageData(this);
					eventVoicePromptLanguageData.Parse(xmlReader);
					break;

				case "AdultPedMode_Data":
					var eventAdultPedModeData = new EventData.EventAdultPedModeData(this);
					eventAdultPedModeData.Parse(xmlReader);
					break;

				case "Rosetta_Data":
					var eventRosettaData = new EventData.EventRosettaData(this);
					eventRosettaData.Parse(xmlReader);
					break;

				case "CPRDetection_Data":
					var eventCprDetectionData = new EventData.EventCprDetectionData(this);
					eventCprDetectionData.Parse(xmlReader);
					break;

				case "Location_Data":
					// Location data is skipped, and no event is added for it.
					return false;

				case "OutOfMemory_Data":
					var eventOutOfMemoryData = new EventData.EventOutOfMemoryData(this);
					eventOutOfMemoryData.Parse(xmlReader);
					break;

				default:
					return false;
			}

			return true;
		}

		bool ParseEventTime(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
				case "Lead":
					// ReadElementContentAsString moves past the element, which is why returning
					// true is right here. An unknown lead name throws.
					Lead = xmlReader.ReadElementContentAsString().ToLeadsType();
					break;

				case "SampleNumber":
					_sampleNumber = xmlReader.ReadElementContentAsLong();
					break;

				default:
					return false;
			}

			return true;
		}

		/// <summary>
		/// Data parsers use this overload for events at the Event's own time.
		/// </summary>
		internal IEvent AddEvent(EventType eventType, bool noTemplate = false)
		{
			return AddEvent(eventType, _sampleNumber, noTemplate);
		}

		internal IEvent AddEvent(EventType eventType, long sampleNumber, bool noTemplate)
		{
			// With noTemplate the template index is -1. Otherwise the index is looked up for this
			// Event's EventId. The lead is always this Event's Lead.
			return ParentCompletePatientRecord.AddEvent(eventType, Lead, sampleNumber, noTemplate ? (short)-1 : ParentCompletePatientRecord.GetTemplateIndex(EventId));
		}
	}
}
