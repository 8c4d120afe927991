using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using ObroRo.CodeStat.CprAnalysis.Entities;
using ObroRo.CodeStat.CprAnalysis.Exceptions;
using ObroRo.CodeStat.CprAnalysis.Resources;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser;

namespace ObroRo.CodeStat.CprAnalysis.Providers
{
	/// <summary>
	/// Provides waveform from LRE XML sources
	/// </summary>
	internal class LreWaveProvider : WaveProvider
	{
		public LreWaveProvider(XNode wavXml, XNode evtXml)
		{
			_wavXml = wavXml;
			_evtXml = evtXml;
		}

		public override ContinuousWave LoadContinuousWave(LeadId leadId)
		{
			// Only the impedance lead is supported; any other lead throws.
			if (leadId != LeadId.Impedance)
			{
				throw new NotSupportedException();
			}
			// The device model has to be read first because the scale correction depends on it.
			var deviceModel = ReadDeviceModel(_wavXml);
			var sampleRate = ReadSampleRate(_wavXml, leadId);
			var scaleFactor = ReadScaleFactor(_wavXml, deviceModel, leadId);
			var waveSegmentList = ReadWave(_wavXml, leadId);
			// The event file supplies power-on time and valid intervals; everything else comes
			// from the waveform file.
			var powerOnDeviceTime = ReadPowerOn(_evtXml);
			var validIntervals = ReadValidIntervals(_evtXml, sampleRate);
			return new ContinuousWave(deviceModel, sampleRate, scaleFactor, powerOnDeviceTime, waveSegmentList, validIntervals);
		}

		private readonly XNode _wavXml;

		private readonly XNode _evtXml;

		#region Time related fields

		private static double ReadSampleRate(XNode wavXml, LeadId leadId)
		{
			// Selects the Waveforms siblings that follow the Channel element whose text equals the
			// lead name, and takes the first SampleRate in document order. The explicit
			// XElement-to-double conversion throws if the element is missing or not numeric.
			var sampleRate = (double)wavXml.XPathSelectElement(string.Format("//RecordData/Channel[.='{0}']/following-sibling::Waveforms/XValues/SampleRate[1]", leadId));
			return sampleRate;
		}

		#endregion

		#region Scale related readers

		private static double ReadScaleFactor(XNode wavXml, string deviceModel, LeadId leadId)
		{
			var scaleFactor = (double)wavXml.XPathSelectElement(string.Format("//RecordData/Channel[.='{0}']/following-sibling::Waveforms/YValues/RealValue/Scale[1]", leadId));
			if (leadId == LeadId.Impedance)
			{
				scaleFactor = FixImpedanceScale(scaleFactor, deviceModel);
			}
			return scaleFactor;
		}

		#endregion

		#region Metadata readers

		private static string ReadDeviceModel(XNode wavXml)
		{
			// The cast yields null when Model is absent, which falls through to rate 1.0 in
			// FixImpedanceScale.
			var deviceModel = (string)wavXml.XPathSelectElement("/ECGRecord/Record/RecordingDevice/Model");
			return deviceModel;
		}

		private static DateTime ReadPowerOn(XNode evtXml)
		{
			var powerOnText = (string)evtXml.XPathSelectElement("/Report/PowerOn");
			DateTime powerOnDateTime;
			// The TryParse result is not checked. Missing or unparseable text yields
			// DateTime.MinValue, and RoundtripKind keeps any UTC or offset marker.
			DateTime.TryParse(powerOnText, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out powerOnDateTime);
			return powerOnDateTime;
		}

		#endregion

		#region Wave segment reader

		/// <summary>
		/// Reads waveform segments for a specific lead
		/// </summary>
		/// <param name="wavXml">The waveform library source</param>
		/// <param name="leadId">The lead to extract</param>
		/// <returns>An enumeration of segments</returns>
		/// <exception cref="ImpedanceDataException">Validity of device data</exception>
		private static IEnumerable<IWaveformSegment> ReadWave(XNode wavXml, LeadId leadId)
		{
			var segmentSource = wavXml.XPathSelectElements(string.Format("//RecordData/Channel[.='{0}']/following-sibling::Waveforms", leadId));
			var segments = new List<IWaveformSegment>();
			foreach (var segSource in segmentSource)
			{
				var xStart = (int)segSource.XPathSelectElement("XValues/StartSample");
				var xCount = (int)segSource.XPathSelectElement("XValues/NumberOfSamples");
				var yDataA = (string)segSource.XPathSelectElement("YValues/RealValue/Data");
				var yDataB = yDataA.Split(',');
				// The declared sample count must match the number of comma-separated values.
				// short.Parse also throws on non-numeric or out-of-range values.
				if (yDataB.Length != xCount)
				{
					throw new ImpedanceDataException(NonLocalizableStrings.ErrorImpedanceDataCorrupted);
				}
				var yDataC = (from v in yDataB select short.Parse(v.Trim())).ToArray();
				var segment = new LreWaveformSegment(xStart, xCount, yDataC);
				segments.Add(segment);
			}
			return segments;
		}

		#endregion

		#region Valid interval reader

		/// <summary>
		/// Creates valid intervals from the event report
		/// </summary>
		/// <param name="evtXml">The event XML source</param>
		/// <param name="sampleRate">The number of samples taken per second; used to scale time to integral sample positions</param>
		/// <returns>The valid intervals</returns>
		private static IEnumerable<SampleInterval> ReadValidIntervals(XNode evtXml, double sampleRate)
		{
			// Read events
			var events = evtXml.XPathSelectElements("//Event[@Type='ValidDataStateStart' or @Type='ValidDataStateStop' or @Type='ROSC' or @Type='EndROSC']");
			var eventList = new List<LreCprEvent>();
			foreach (var evt in events)
			{
				// Type names are matched case-insensitively. ROSC and EndROSC are read here but do
				// not affect the intervals.
				var eventType = (LreCprEventType)Enum.Parse(typeof(LreCprEventType), (string)evt.Attribute("Type"), true);
				var elapsedTime = (string)evt.XPathSelectElement("ElapsedTime");
				var deviceTime = (DateTime?)evt.XPathSelectElement("DeviceTime");
				var description = (string)evt.XPathSelectElement("Description");
				eventList.Add(new LreCprEvent(eventType, new LreCprTime(elapsedTime), deviceTime, description));
			}
			// Sorted events
			var ordered = (from x in eventList orderby x.ElapsedTime.TotalSeconds select x).ToArray();
			// Extract valid start points
			var validStarts = (from x in ordered where x.EventType == LreCprEventType.ValidDataStateStart select x.GetSampleIndex(sampleRate)).ToArray();
			var validEnds = (from x in ordered where x.EventType == LreCprEventType.ValidDataStateStop select x.GetSampleIndex(sampleRate)).ToArray();
			if (validStarts.Length != validEnds.Length)
			{
				throw new ImpedanceDataException(NonLocalizableStrings.ErrorWaveformUnequalStartEndRegions);
			}
			// The stop sample is inclusive. For example, a start at 100 and a stop at 149 give 50
			// samples.
			return validStarts.Select((v, i) => new SampleInterval(v, validEnds[i] - v + 1));
		}

		#endregion

		#region Quirks

		private static double FixImpedanceScale(double scale, string deviceModel)
		{
			// Scales above 0.5 are recomputed from the device model; models not listed keep rate
			// 1.0.
			if (scale > 0.5)
			{
				// The LRE export scaling factor has a bug where it does not mention the dependence of the 
				// sampling rate on the device type.  LifeWave logs this with scale ~ 1/(2000Hz), probably
				// as the floating output of integer LSB.  Given the scale factors of 512 LSB/ohm, plus
				// the sampling rates, we can back-calculate the exact scale factor (to the nearest %).
				double rate = 1.0;
				if ((deviceModel == "LP12") || (deviceModel == "LPK12") || (deviceModel == "LP15"))
				{
					rate = 0.5003663003663004;
				}
				else if (deviceModel == "LP500")
				{
					rate = 0.5;
				}
				else if (deviceModel == "LPCRP")
				{
					rate = 0.6252587991718427;
				}
				else if (deviceModel == "LP1000")
				{
					rate = 0.8495145631067962;
				}
                // For example, LP500 with scale 1.0 gives 1000 / MathTool.Round(500).
                return 1000.0 / MathTool.Round(1000.0 * rate / scale);
            }
            // For example, a scale of 0.002 becomes 2.0.
            return (1000.0 * scale);
		}

		#endregion

	}
}
