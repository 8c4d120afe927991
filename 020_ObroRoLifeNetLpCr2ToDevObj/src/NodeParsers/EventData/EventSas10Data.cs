/*
 * Builds a single SAS analysis event, created as Unknown in the constructor and retyped by Marker.
 * A shockable or not-shockable marker also takes the template index registered for this event id.
 * IntermediateResults goes to a nested parser that stores each analysis figure as a value on the
 * same event. Impedance instead gets its own separate Impedance event.
 */
using System;
using System.Xml;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData.Common;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData
{
	internal class EventSas10Data : XmlNodeParser
	{
		private readonly IEvent _event;
		private readonly Event _parentEvent;

		public EventSas10Data(Event parentEvent)
		{
			_parentEvent = parentEvent;
			_event       = parentEvent.AddEvent(EventType.Unknown, true);
		}

		protected override bool ParseElement(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
				case "SequenceNumber":
					_event.AddValue(EventValue.SequenceNumber, (byte) xmlReader.ReadElementContentAsInt());
					return true;
				case "Marker":
					_event.Type = StringToEnumConverter.ToEventTypeSas(xmlReader.ReadElementContentAsString());
					// Only the two decision markers carry a template index; other marker types
					// leave TemplateIndex unchanged.
					if (_event.Type == EventType.Sas10Shockable || _event.Type == EventType.Sas10NotShockable)
					{
						_event.TemplateIndex = _parentEvent.ParentCompletePatientRecord.GetTemplateIndex(_parentEvent.EventId);
					}
					return true;
				case "SegmentNumber":
					_event.AddValue(EventValue.SegmentNumber, (byte) xmlReader.ReadElementContentAsInt());
					return true;
				case "Impedance":
					// This impedance is tagged as measured when analysis was initiated, which
					// separates it from the shock-phase impedances.
					ImpedanceComplex impedance = new ImpedanceComplex(_parentEvent.AddEvent(EventType.Impedance, true), ImpedanceMeasurementType.AnalysisInitiated);
					impedance.Parse(xmlReader);
					return true;
				case "IntermediateResults":
					xmlReader.ParseSubelements(ParseSas10IntermediateResults);
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Handles the children of IntermediateResults and writes each one onto the same analysis
		/// event.
		/// </summary>
		private bool ParseSas10IntermediateResults(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
				case "Result":
					// Result, the histograms, average frequency, average amplitude and rate are
					// cast to ushort, so values outside 0 to 65535 wrap.
					_event.AddValue(EventValue.AnalysisResult, (ushort) xmlReader.ReadElementContentAsInt());
					return true;
				case "Histo1":
					_event.AddValue(EventValue.AnalysisHisto1, (ushort) xmlReader.ReadElementContentAsInt());
					return true;
				case "Histo2":
					_event.AddValue(EventValue.AnalysisHisto2, (ushort) xmlReader.ReadElementContentAsInt());
					return true;
				case "AveFreq":
					_event.AddValue(EventValue.AnalysisAveFreq, (ushort) xmlReader.ReadElementContentAsInt());
					return true;
				case "AveAmp":
					_event.AddValue(EventValue.AnalysisAveAmplitude, (ushort) xmlReader.ReadElementContentAsInt());
					return true;
				case "Rate":
					_event.AddValue(EventValue.AnalysisRate, (ushort) xmlReader.ReadElementContentAsInt());
					return true;
				case "PrNum":
					// The PR and NR counts and limits are narrowed to byte, so values above 255
					// wrap.
					_event.AddValue(EventValue.AnalysisPrCnt, (byte) xmlReader.ReadElementContentAsInt());
					return true;
				case "PrNumLim":
					_event.AddValue(EventValue.AnalysisPrLimit, (byte) xmlReader.ReadElementContentAsInt());
					return true;
				case "NrNum":
					_event.AddValue(EventValue.AnalysisNrCnt, (byte) xmlReader.ReadElementContentAsInt());
					return true;
				case "NrNumLim":
					_event.AddValue(EventValue.AnalysisNrLimit, (byte) xmlReader.ReadElementContentAsInt());
					return true;
				default:
					return false;
			}
		}
	}
}
