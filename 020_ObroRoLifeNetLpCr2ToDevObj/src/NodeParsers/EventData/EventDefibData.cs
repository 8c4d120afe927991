/*
 * Maps a defibrillation record to events on the parent. The constructor creates one Defibrillation
 * event, and most child elements add a value to it. Each of the three impedance elements instead
 * creates its own Impedance event and parses it with a helper. SampleNumberPostShockStart also
 * spawns a DefibPostPulseStart event at that sample, which shares the defib event's template
 * index.
 */
using System.Xml;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData.Common;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData
{
	internal class EventDefibData : XmlNodeParser
	{
		private readonly Event  _parentEvent;
		private readonly IEvent _event;

		public EventDefibData(Event parentEvent)
		{
			_parentEvent = parentEvent;
			// Created before any element is read, so every handler below can write to it whatever
			// the element order.
			_event       = parentEvent.AddEvent(EventType.Defibrillation, false);
		}

		protected override bool ParseElement(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
				case "SequenceNumber":
					_event.AddValue(EventValue.SequenceNumber, (byte) xmlReader.ReadElementContentAsInt());
					return true;
				case "SelectedEnergy":
					Energy energy = new Energy();
					energy.Parse(xmlReader);
					// The parsed energy value is narrowed to a short for storage.
					_event.AddValue(EventValue.EV_DEFIB_ENERGY, (short) energy.Value);
					return true;
				case "SampleNumberPostShockStart":
					// Read as a long and narrowed to an int. The same number is stored on the
					// defib event and used as the sample position of the post-shock event.
					int sampleNumber = (int) xmlReader.ReadElementContentAsLong();
					_event.AddValue(EventValue.DefibSampleNumberPostShockStart, sampleNumber);
					AddPostShockEvent(sampleNumber);
					return true;
				case "WaveformType":
					_event.AddValue(EventValue.DefibWaveformType, (byte) StringToEnumConverter.ToWaveformType(xmlReader.ReadElementContentAsString()));
					return true;
				case "DeliveryStatus":
					_event.AddValue(EventValue.DefibDeliveryStatus, (short) StringToEnumConverter.ToDefibDeliveryStatus(xmlReader.ReadElementContentAsString()));
					return true;
				case "ImpedancePreShock":
					// Pre-shock and post-shock use the complex impedance parser, while
					// during-shock uses the magnitude-only one. The measurement type passed in
					// marks which phase each Impedance event belongs to.
					ImpedanceComplex impedancePreShock = new ImpedanceComplex(_parentEvent.AddEvent(EventType.Impedance, true), ImpedanceMeasurementType.PreShock);
					impedancePreShock.Parse(xmlReader);
					return true;
				case "ImpedanceDuringShock":
					ImpedanceMagnitude impedanceDuring = new ImpedanceMagnitude(_parentEvent.AddEvent(EventType.Impedance, true), ImpedanceMeasurementType.Defibrillation);
					impedanceDuring.Parse(xmlReader);
					return true;
				case "ImpedancePostShock":
					ImpedanceComplex impedancePostShock = new ImpedanceComplex(_parentEvent.AddEvent(EventType.Impedance, true), ImpedanceMeasurementType.PostShock);
					impedancePostShock.Parse(xmlReader);
					return true;
				default:
					return false;
			}
		}

		private void AddPostShockEvent(long sampleNumberPostShockStart)
		{
			IEvent postShockEvent = _parentEvent.AddEvent(EventType.DefibPostPulseStart, sampleNumberPostShockStart, true);
			// Copies the defib event's TemplateIndex as it is at this moment, so both events point
			// at the same waveform template.
			postShockEvent.TemplateIndex = _event.TemplateIndex;
		}
	}
}
