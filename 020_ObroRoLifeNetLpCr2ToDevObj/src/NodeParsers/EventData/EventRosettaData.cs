/*
 * Builds one analysis event that starts as Unknown. Marker retypes it, and the Decision inside
 * Result retypes it again, so whichever is read last sets the type. After Result, if the patient
 * record has a variable template for this event id, a waveform template is created. Its offset is
 * the time between this event and the TransThoracicImpedance event with the same sequence number.
 */
using System;
using System.Xml;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData.Common;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData
{
	internal class EventRosettaData : XmlNodeParser
	{
		private readonly IEvent _event;
		private readonly Event _parentEvent;
		/// <summary>
		/// Kept so the Result handler can look up the matching impedance event. It is zero if
		/// SequenceNumber has not been read yet.
		/// </summary>
		private byte _sequenceNumber;

		public EventRosettaData(Event parentEvent)
		{
			_event = parentEvent.AddEvent(EventType.Unknown, false);
			_parentEvent = parentEvent;
		}

		protected override bool ParseElement(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
				case "SequenceNumber":
					_sequenceNumber = (byte) xmlReader.ReadElementContentAsInt();
					_event.AddValue(EventValue.SequenceNumber, _sequenceNumber);
					return true;
				case "Marker":
					_event.Type = StringToEnumConverter.ToEventTypeRosettaAnalysisMarker(xmlReader.ReadElementContentAsString());
					return true;
				case "Result":
					xmlReader.ParseSubelements(ParseRosettaResult);

					// If Variable Templates is specified then set up the template offset
					if (_parentEvent.ParentCompletePatientRecord.IsVariableTemplateSpecified(_parentEvent.EventId))
                    {
                        CompletePatientRecord pr = _parentEvent.ParentCompletePatientRecord;
                        // The lookup uses the sequence number read so far, so SequenceNumber must
                        // come before Result for the match to work.
                        IEvent analysedEvent = pr.GetEvent(EventType.TransThoracicImpedance, _sequenceNumber);
                        if (analysedEvent != null)
                        {
                            // The offset is this event's time minus the analysed event's time; for
                            // example, 12:00:05 minus 12:00:02 gives 3 seconds. No template is set
                            // when no matching event exists.
                            _event.TemplateIndex = pr.CreateWaveformTemplate(_parentEvent.Lead, _event.DateTime - analysedEvent.DateTime);
                        }

                    }
					return true;
				case "Impedance":
					ImpedanceComplex impedance = new ImpedanceComplex(_parentEvent.AddEvent(EventType.Impedance, true), ImpedanceMeasurementType.RosettaAnalysisInitiated);
					impedance.Parse(xmlReader);
					return true;
				case "ResearchData":
					_event.AddValue(EventValue.ResearchData, xmlReader.ReadElementContentAsString());
					return true;
				default:
					return false;
			}
		}

		private bool ParseRosettaResult(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
				case "Decision":
					_event.Type = StringToEnumConverter.ToEventTypeRosettaDecision(xmlReader.ReadElementContentAsString());
					return true;
				case "ShockIndex":
					// ShockIndex is parsed as a decimal and converted to a double for storage.
					_event.AddValue(EventValue.ShockIndex, (double)xmlReader.ReadElementContentAsDecimal());
					return true;
				default:
					return false;
			}
		}

	}
}
