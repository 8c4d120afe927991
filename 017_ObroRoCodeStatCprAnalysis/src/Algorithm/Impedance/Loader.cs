/*
 * Builds a cleaned impedance trace in which every unusable sample holds BadValue, and answers
 * per-sample validity questions from it. LoadEvents must run first: it rescales event sample
 * numbers onto the impedance timeline and sets PowerOn. LoadWaveforms then marks samples bad from
 * the ECG, from lead-loss spans, from saturated values and from the stretch before the first
 * pause, and records long bad runs as disconnect segments. AddDisconnectionEvents adds those
 * segments back into the event list as lead-loss events, and GenerateLogicalArray combines the
 * events with IsValidImpedanceSignal to build a per-sample mask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.CprAnalysis.Exceptions;
using ObroRo.CodeStat.CprAnalysis.Linq;
using ObroRo.CodeStat.CprAnalysis.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.CprAnalysis.Algorithm.Impedance
{
	internal class Loader
	{
		private static class Constants
		{
			/// <summary>
			/// Marker stored for any impedance sample that must not be used; validity checks and
			/// the disconnect scan test for it.
			/// </summary>
			public const short BadValue = -32768;
			/// <summary>
			/// Impedance samples at this value are rewritten to BadValue.
			/// </summary>
			public const short BadValueUpper = 32767;
			/// <summary>
			/// A bad run becomes a disconnect segment only when end minus start exceeds this, so it
			/// needs at least nine samples.
			/// </summary>
			public const int WidestGap = 7;
		}

        private class LoaderEvent
        {
            public EventType EventType { get; private set; }
            public int Sample { get; private set; }
            public DateTime DateTime { get; private set; }

            public LoaderEvent(EventType eventType, int sampleNumber)
            {
                EventType = eventType;
                Sample = sampleNumber;
                DateTime = DateTime.MinValue;
            }

            public LoaderEvent(EventType eventType, int sampleNumber, DateTime dateTime)
            {
                EventType = eventType;
                Sample = sampleNumber;
                DateTime = dateTime;
            }
        }

		/// <summary>
		/// Inclusive sample range of a long run of bad impedance samples.
		/// </summary>
		private struct LoaderSegment
		{
			public readonly int Start;
			public readonly int End;

			public LoaderSegment(int start, int end)
			{
				Start = start;
				End = end;
			}
		}

        private LoaderEvent[] _events;
        private readonly double _ecgSampleRate;
        private readonly double _impedanceSampleRate;
        private readonly int _numberImpedanceSamples;
        private IList<double> _dvOrigImpedance;

        public DateTime PowerOn { get; private set; }

	    public double ImpedanceSampleRate
	    {
            get { return _impedanceSampleRate; }
	    }

        public int NumberImpedanceSamples
        {
            get { return _numberImpedanceSamples; }
        }

    	private readonly IList<LoaderSegment> _dsegDisconnects = new List<LoaderSegment>();

		public Loader(int numberImpedanceSamples, double impedanceSampleRate, double ecgSampleRate)
		{
			_numberImpedanceSamples = numberImpedanceSamples;
			_impedanceSampleRate = impedanceSampleRate;
			_ecgSampleRate = ecgSampleRate;
		}

		public void LoadEvents(IEvents episodeEvents, DateTime forcedPowerOnTime)
		{
            if (forcedPowerOnTime != DateTime.MinValue)
            {
                PowerOn = forcedPowerOnTime;
            }
            _events = new LoaderEvent[episodeEvents.Count];

            for (var i = 0; i < episodeEvents.Count; i++)
			{
				// The event collection is read with indices starting at 1.
				IEvent episodeEvent = episodeEvents[i + 1];
				
				var numberImpedanceSamplesPerSecond = episodeEvent.SampleRate / 1000d;
				// Example: a SampleRate of 2000 gives 2 per millisecond; with an impedance rate of
				// 100 the factor is 50, so event sample 10 becomes impedance sample 500, truncated
				// by the cast.
				var scaleFactor = _impedanceSampleRate / numberImpedanceSamplesPerSecond;
				var loaderEvent = new LoaderEvent(episodeEvent.Type, (int)(episodeEvent.SampleNumber * scaleFactor), episodeEvent.DateTime);

                // A forced time always wins; otherwise only the first power-on event sets PowerOn.
                if (loaderEvent.EventType == EventType.eSYSALIOPwrOn && PowerOn == DateTime.MinValue && forcedPowerOnTime == DateTime.MinValue)
                {
                    PowerOn = loaderEvent.DateTime;
                }

                _events[i] = loaderEvent;
            }
		}

		public void LoadWaveforms(IList<short> ecgWaveform, IList<short> impedanceWaveform)
		{
			if (NumberImpedanceSamples < 2 || NumberImpedanceSamples != impedanceWaveform.Count)
			{
                throw new ImpedanceDataException(string.Format(NonLocalizableStrings.ErrorImpedanceSignalTooShort, NumberImpedanceSamples));
			}

			_dvOrigImpedance = impedanceWaveform.Select(v => (double)v).ToList();

			var invalidSamples = FindInvalidImpedanceSamples(ecgWaveform);
			for (var sample = 0; sample < NumberImpedanceSamples; sample++)
			{
                if (invalidSamples[sample])
                {
                    _dvOrigImpedance[sample] = Constants.BadValue;
                }
            }

            var sampleStarts = new int[NumberImpedanceSamples];
            var sampleEnds = new int[NumberImpedanceSamples];
			var inLeadLoss = false;
			var nLeadStart = 0;
            var nLeadEnd = 0;
            var eventIndex = 0;

			while (eventIndex < _events.Length)
			{
				// The first event always opens a span, whatever its type. After that, a start
				// counts only outside a span and an end only inside one, so repeated starts or
				// ends are ignored.
				if (eventIndex == 0 || !inLeadLoss && _events[eventIndex].EventType == EventType.EVENT_LL_START)
				{
				    sampleStarts[nLeadStart++] = _events[eventIndex].Sample;
					inLeadLoss = true;
				}
				else if (inLeadLoss && _events[eventIndex].EventType == EventType.EVENT_LL_END)
				{
                    sampleEnds[nLeadEnd++] = _events[eventIndex].Sample;
					inLeadLoss = false;
				}

				eventIndex++;
			}

			// A final start with no matching end is dropped.
			if (nLeadStart > nLeadEnd)
			{
				nLeadStart = nLeadEnd;
			}

			for (var nLead = 0; nLead < nLeadStart; nLead++)
			{
			    var start = sampleStarts[nLead];
			    var end = sampleEnds[nLead];

			    // Spans include their end sample and are cut off at the end of the trace.
			    for (var nSample = start; nSample <= end; nSample++ )
			    {
			        if (nSample >= NumberImpedanceSamples)
			        {
			            break;
			        }
			        
			        _dvOrigImpedance[nSample] = Constants.BadValue;
			    }
			}

			for (var i = 0; i < NumberImpedanceSamples; i++)
			{
                if (_dvOrigImpedance[i] == Constants.BadValueUpper)
				{
					_dvOrigImpedance[i] = Constants.BadValue;
				}
			}

			// The pause prefix is blanked only after this scan, so it does not add to disconnect
			// segments.
			FillDisconnections(_dvOrigImpedance);


			var nSampleEnd = _events
            	.Where(e => e.EventType == EventType.EVENT_PAUSE)
            	.Select(e => e.Sample)
            	.FirstOrDefault();

			// FirstOrDefault gives 0 when there is no pause event, and a pause at sample 0 has the
			// same effect: nothing is blanked. Otherwise every sample before the first pause,
			// capped at the trace length, becomes bad.
			if (nSampleEnd != 0)
			{
				nSampleEnd = Math.Min(NumberImpedanceSamples, nSampleEnd);
				for (var nSample = 0; nSample < nSampleEnd; nSample++)
				{
					_dvOrigImpedance[nSample] = Constants.BadValue;
				}
			}
		}

	    public void AddDisconnectionEvents()
		{
			var loaderEventsList = new List<LoaderEvent>();
			loaderEventsList.AddRange(_events);

			// Depends on LoadWaveforms having filled the segments.
			for (var iter = _dsegDisconnects.GetBegin(); iter < _dsegDisconnects.GetEnd(); ++iter)
			{
				var segment = iter.Value;

				loaderEventsList.Add(new LoaderEvent(EventType.EVENT_LL_START, segment.Start));
				loaderEventsList.Add(new LoaderEvent(EventType.EVENT_LL_END, segment.End));
			}

			// List.Sort is not stable, so events that share a sample may change their relative
			// order.
			loaderEventsList.Sort(EventSort);
			_events = loaderEventsList.ToArray();
		}

		public bool IsValidImpedanceSignal(int nSample)
		{
			// Out-of-range indices count as invalid instead of throwing.
			if (nSample < 0 || nSample >= NumberImpedanceSamples)
			{
				return false;
			}

			if (_dvOrigImpedance[nSample] == Constants.BadValue)
			{
				return false;
			}
			return true;
		}

		public bool[] GenerateLogicalArray(EventType[] startTypes, EventType[] endTypes)
		{
			var nSampleStart = new int[NumberImpedanceSamples];
			var nSampleEnd = new int[NumberImpedanceSamples];

			var lookingForStart = true;
			var nStart = 0;
			var nEnd = 0;
			// The loop alternates between waiting for any of startTypes and any of endTypes;
			// positions are capped at NumberImpedanceSamples.
			foreach (var e in _events)
			{
				if (lookingForStart)
				{
				    var isStartEvent = false;
					for (var nEvent = 0; nEvent < startTypes.Length; nEvent++)
					{
						isStartEvent |= e.EventType == startTypes[nEvent];
					}

					if (isStartEvent)
					{
						nSampleStart[nStart] = Math.Min(NumberImpedanceSamples, e.Sample);
						lookingForStart = false;
						nStart++;
					}
				}
				else
				{
				    var isEndEvent = false;
					for (var nEvent = 0; nEvent < endTypes.Length; nEvent++)
					{
						isEndEvent |= e.EventType == endTypes[nEvent];
					}

					if (isEndEvent)
					{
						nSampleEnd[nEnd] = Math.Min(NumberImpedanceSamples, e.Sample);
						lookingForStart = true;
						nEnd++;
					}
				}
			}

			// A range still open after the last event is closed at the last sample.
			if (nStart > nEnd)
			{
				nSampleEnd[nEnd] = NumberImpedanceSamples - 1;
			}

			var rbArray = new bool[NumberImpedanceSamples];
			for (var nRange = 0; nRange < nStart; nRange++)
			{
				var startSample = nSampleStart[nRange];

				// Ranges are half-open: a start at 10 and an end at 15 cover samples 10 to 14, and
				// each is set only if valid. Samples outside every range stay false.
				for (var nSample = startSample; nSample < nSampleEnd[nRange]; nSample++)
				{
					rbArray[nSample] = IsValidImpedanceSignal(nSample);
				}
			}
			return rbArray;
		}

		/// <summary>
		/// A run starts at sample 0 if that sample is bad, or right after a good-to-bad step. It
		/// ends at the last sample if that is bad, or right before a bad-to-good step. Starts and
		/// ends alternate, so start i pairs with end i. Example: the run 20..28 gives 8, which
		/// exceeds WidestGap, so it is kept, while 20..27 is not.
		/// </summary>
		private void FillDisconnections(IList<double> samples)
		{
			_dsegDisconnects.Clear();

            var startSamples = new int[NumberImpedanceSamples];
            var endSamples = new int[NumberImpedanceSamples];
		    var starts = 0;
			var ends = 0;

			for (var sample = 0; sample < NumberImpedanceSamples; sample++)
			{
				if (sample == 0 && samples[sample] == Constants.BadValue)
				{
					startSamples[starts++] = sample;
				}
				if (sample < NumberImpedanceSamples - 1 && ((int)samples[sample] != Constants.BadValue) && (samples[sample + 1] == Constants.BadValue))
				{
					startSamples[starts++] = sample + 1;
				}
				else if (sample == NumberImpedanceSamples - 1 && ((int)samples[sample] == Constants.BadValue))
				{
					endSamples[ends++] = sample;
				}
				else if (sample < NumberImpedanceSamples - 1 && ((int)samples[sample] == Constants.BadValue) && (samples[sample + 1] != Constants.BadValue))
				{
					endSamples[ends++] = sample;
				}
			}

			for (var i = 0; i < starts; i++)
			{
				if (endSamples[i] - startSamples[i] > Constants.WidestGap)
				{
					var segment = new LoaderSegment(startSamples[i], endSamples[i]);
					_dsegDisconnects.Add(segment);
				}
			}
		}

		private IList<bool> FindInvalidImpedanceSamples(IList<short> ecgWaveform)
		{
			var result = new List<bool>(NumberImpedanceSamples);

			// Impedance sample i covers ECG samples (int)(i*ratio) to (int)((i+1)*ratio); with a
			// ratio of 4, sample 2 covers 8 to 12.
			var ratio = _ecgSampleRate / _impedanceSampleRate;

			for (var i = 0; i < NumberImpedanceSamples; i++)
			{
				var invalid = IsEcgSegmentInvalid(ecgWaveform,
	                              (int)(i * ratio),
	                              (int)((i + 1) * ratio));
				result.Add(invalid);
			}
			return result;
		}

		/// <summary>
		/// Checks ECG samples from start up to but not including end, or only start when the two
		/// are equal, so 8 to 12 checks 8 to 11. A range wholly past the ECG's end counts as valid.
		/// </summary>
		private static bool IsEcgSegmentInvalid(IList<short> ecgWaveform, int startEcgSample, int endEcgSample)
		{
			startEcgSample = Math.Max(0, startEcgSample);
			endEcgSample = Math.Min(ecgWaveform.Count - 1, endEcgSample);

			if (startEcgSample > endEcgSample)
				return false;

			bool found;
			var j = startEcgSample;
			do
			{
				found = (ecgWaveform[j] == Constants.BadValue);
				if (found)
				{
					break;
				}
			} while (++j < endEcgSample);
			return found;
		}

		/// <summary>
		/// Orders events by ascending impedance sample.
		/// </summary>
		private static int EventSort(LoaderEvent event1, LoaderEvent event2)
		{
			return event1.Sample.CompareTo(event2.Sample);
		}
	}
}
