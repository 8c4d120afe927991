using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers
{
    /// <summary>
    /// Base class of root xml node that represents one Patient Records.
    /// </summary>
    internal partial class CompletePatientRecord : XmlNodeParser
    {
        /// <summary>
        /// Orders segments by lead type, then by starting sample number. Nulls sort before
        /// everything else.
        /// </summary>
        private class WaveformSegmentComparer : IComparer<WaveformSegment>
        {
            int IComparer<WaveformSegment>.Compare(WaveformSegment segment1, WaveformSegment segment2)
            {
                if ((segment1 == null) && (segment2 == null))
                {
                    return 0;
                }
                else if (segment1 == null)
                {
                    return -1;
                }
                else if (segment2 == null)
                {
                    return 1;
                }
                else if ((segment1.LeadType == segment2.LeadType) && (segment1.StartingSampleNumber == segment2.StartingSampleNumber))
                {
                    // Two separate segments with same lead id and same starting sample number?
                    // Shouldn't happen with valid data.  Without this extra call to HashCode(),
                    // this function declares them as equivalent, which messes up the follow-on
                    // assumptions in GetOrderedWaveformSegments().
                    return segment1.GetHashCode().CompareTo(segment2.GetHashCode());
                }
                else if ((segment1.LeadType > segment2.LeadType) || ((segment1.LeadType == segment2.LeadType) && (segment1.StartingSampleNumber > segment2.StartingSampleNumber)))
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
        }


        /// <summary>
        /// One shared instance is enough because the comparer keeps no state.
        /// </summary>
        private static readonly WaveformSegmentComparer SegmentComparer = new WaveformSegmentComparer();

        private readonly IDeviceEpisode _deviceEpisode; // report has one or more device episodes, device episode has
        private readonly TimeZoneInfo _timeZone;

        private readonly IReport _report; // report contains waveforms that contains waveform segments
        private readonly IEvents _events; // device episode contains events
        private readonly IWaveforms _waveforms;
        private readonly IRegionMappings _regionMappings;

        private PatientRecordAbstract _abstract; // template
        /// <summary>
        /// The largest end time over all segments of any lead, in days.
        /// </summary>
        private double _reportDurationDays; // length of one lead in days
        /// <summary>
        /// Counts down from 32767. See ResetEventId and GenerateNewEventId.
        /// </summary>
        private short _lastEventId;

        /// <summary>
        /// Region number mapped to the next sequence number to use for that region.
        /// </summary>
        private readonly Dictionary<short, short> _regionSequences = new Dictionary<short, short>();


        /// <param name="deviceEpisode">Device episode</param>
        /// <param name="timeZone">device timezone</param>
        public CompletePatientRecord(IDeviceEpisode deviceEpisode, TimeZoneInfo timeZone)
        {
            _deviceEpisode = deviceEpisode;
            _timeZone = timeZone;
            _events = deviceEpisode.Events();
            _report = deviceEpisode.Report();
            _waveforms = _report.Waveforms();
            _regionMappings = _report.RegionMappings();

            // Every record instance gets a fresh GUID, so converting the same file twice gives
            // different report ids.
            _report.ReportGUID = Guid.NewGuid().ToString();
            _report.ReportType = ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE;
        }


        protected override void ParseAttributes(XmlReader xmlReader)
        {
            string dprid = xmlReader["dprid"];
            _report.PatientRecordID = dprid;
            // Throws if the dprid attribute is missing or shorter than 16 characters.
            _report.DisplayedPatientRecordID = dprid.Substring(0, 16);
        }


        protected override bool ParseElement(XmlReader xmlReader)
        {
            switch (xmlReader.Name)
            {
                case "Abstract":
                    {
                        // Abstract must be parsed before Events and WaveformSegments. GetLeadData,
                        // GetTemplateIndex and IsVariableTemplateSpecified all read _abstract and
                        // fail while it is null.
                        _abstract = new PatientRecordAbstract(_deviceEpisode, _timeZone);
                        _abstract.Parse(xmlReader);
                        return true;
                    }

                case "Events":
                    {
                        // Event ids are stored into the LP-CR2 PDO file with first value = 32767 and decrement by one on each subsequent value.
                        // On LifeNet starting value is 1 increase by one on each subsequent value.
                        ResetEventId();
                        xmlReader.ParseSubelements(ParseEvents);
                        return true;
                    }

                case "WaveformSegments":
                    {
                        // Waveform segments normally appear largest first in xml, we'll parse and save all waveform segments on disk
                        var waveformSegments = new SortedSet<WaveformSegment>(SegmentComparer);
                        xmlReader.ParseSubelements((reader) => { return ParseWaveformSegments(reader, waveformSegments); });
                        // Saving waits until every segment is parsed, so contiguous runs are found
                        // across the whole element.
                        SaveWaveformSegments(waveformSegments);
                        _report.ElapsedTime_days = _reportDurationDays;

                        return true;
                    }

                case "WaveformStatusInformation":
                    {
                        xmlReader.ParseSubelements(ParseWaveformStatusInformation);
                        return true;
                    }
            }

            return false;
        }


        /// <summary>
        /// Walks the sorted segments and merges runs that are contiguous within one lead into a
        /// single segment entry and region mapping. Each segment is still passed individually to
        /// SaveSegmentToWaveform. For example, lead segments starting at 0 (1000 samples) and 1000
        /// (500 samples) give one entry: start 0, count 1500. A following segment starting at 2000
        /// opens a new entry.
        /// </summary>
        private void SaveWaveformSegments(IEnumerable<WaveformSegment> waveformSegments)
        {
            // SortedSet will use Comparer's object as a sorting criteria, not the Equal method
            // The first item in the Enumerable will be the smallest item
            WaveformSegment smallestSegment = waveformSegments.FirstOrDefault();
            if (smallestSegment == null)
            {
                return;
            }

            SaveSegmentToWaveform(smallestSegment);

            int startingSampleNumber = (int)smallestSegment.StartingSampleNumber; // LifeNet uses ints for Waveform segment registry
            int numberOfSamples = smallestSegment.NumberOfSamplesInSegment;

            // and the rest of the elements
            foreach (WaveformSegment waveformSegment in waveformSegments.Skip(1))
            {
                // Some part of code in XML generation of WF segments adds region by region separately for each lead (for example if two LPCR2 region fall inside
                // the same 100 seconds region boundary then system will create two different 0xFF18 with the same starting sample but with different sample count).
                // This causes XML generation failures. Logically next segment should not only fall in a different lead, but in a new position within the same lead
                // Iterating through the sorted sizes we will find the next size with a different lead , and then we will create
                // another (0x1012) containing the same position in the file, but  a different starting sample and length
                if (smallestSegment.LeadType == waveformSegment.LeadType &&
                    smallestSegment.StartingSampleNumber + smallestSegment.NumberOfSamplesInSegment == waveformSegment.StartingSampleNumber)
                {
                    numberOfSamples += waveformSegment.NumberOfSamplesInSegment;
                }
                else
                {
                    // save previous segment
                    SaveSegmentInfo(smallestSegment.LeadType, startingSampleNumber, numberOfSamples);
                    // then move to next one
                    startingSampleNumber = (int)waveformSegment.StartingSampleNumber;
                    numberOfSamples = waveformSegment.NumberOfSamplesInSegment;
                }

                SaveSegmentToWaveform(waveformSegment);
                // From here on this holds the previous segment, not the smallest one.
                smallestSegment = waveformSegment; // remember the smallest element to verify the next one in LINQ
            }

            // save last segment
            SaveSegmentInfo(smallestSegment.LeadType, startingSampleNumber, numberOfSamples);
        }


        /// <summary>
        /// Writes the segment's samples at the end of its lead's waveform stream (the waveform is
        /// created on first use). Segments come in lead and sample order, so each lead's bytes lie
        /// where SaveSegmentInfo records its runs.
        /// </summary>
        private void SaveSegmentToWaveform(WaveformSegment waveformSegment)
        {
            byte[] samples = waveformSegment.BinarySamplesBuffer;
            if (samples.Length == 0)
            {
                return;
            }

            IWaveform waveform = GetWaveform(waveformSegment.LeadType, GetLeadData(waveformSegment.LeadType).SampleSize);
            var stream = (ObroRo.Interop.CaseAndDeviceFile.IStream)waveform.Stream();
            // Origin 2 seeks from the end of the data written so far.
            var newPosition = new ObroRo.Interop.CaseAndDeviceFile._ULARGE_INTEGER();
            stream.RemoteSeek(new ObroRo.Interop.CaseAndDeviceFile._LARGE_INTEGER(), 2, ref newPosition);
            uint bytesWritten = 0;
            stream.RemoteWrite(ref samples[0], (uint)samples.Length, ref bytesWritten);
            stream.Commit(0);
        }


        /// <summary>
        /// Appends one merged run at the current end of the lead's stream. With 2-byte samples,
        /// runs of 1000 and 500 samples land at positions 0 (2000 bytes) and 2000 (1000 bytes),
        /// leaving StreamLength at 3000.
        /// </summary>
        private void SaveSegmentInfo(Enumerations.LeadsType leadType, int startingSampleNumber, int numberOfSamples)
        {
            Structures.LeadData leadData = GetLeadData(leadType);
            IWaveform waveform = GetWaveform(leadType, leadData.SampleSize); // Waveform to store in (and create if doesn't exist)

            int bytesInSegment = numberOfSamples * leadData.SampleSize;
            int pdoStreamPosition = waveform.StreamLength; // a position in stream where we write next bunch of data

            // IWaveformSegments has it's own Add method to create EventSegmentInfo and add it to collection
            waveform.Segments().Add(startingSampleNumber,
                                    numberOfSamples,
                                    pdoStreamPosition,
                                    bytesInSegment,
                                    LeadSampleNumberToDeviceTime(leadType, startingSampleNumber),
                                    LeadSampleNumberToDeviceTime(leadType, startingSampleNumber + numberOfSamples));

            // Add  Region mapping (0xFF1B)
            short sequenceNumber = 1;
            short regionNumber = GetRegionNumberFromLead(leadType);
            
            if (_regionSequences.ContainsKey(regionNumber))
            {
                sequenceNumber = _regionSequences[regionNumber];
            }

            _regionMappings.Add(startingSampleNumber, numberOfSamples, (short)leadType, regionNumber, sequenceNumber);
            _regionSequences[regionNumber] = (short)(sequenceNumber + 1);

            waveform.StreamLength = pdoStreamPosition + bytesInSegment; // data is physically written by 0xFF18 event, but we have to update stream length here
        }


        /// <summary>
        /// Helper function that allows us to create region number based on lead number.  We create a "virtual lead number" for region number.  We used
        /// to just copy the lead number into region number until PWaves was used.  Now the Region Number is used to determine separate PQRST envelopes.
        /// Since PWaves is two separate waveforms, the "Primary Leads" leads (the ones that measure "Lead Voltage") and the "Secondary Leads" (the ones
        /// that measure impedance), have the same lead numbers but a different Region Numbers.  Primary leads have region numbers = lead number, while
        /// secondary leads don't.  We can use any region number as long as it doesn't collide with the "Primary Leads" region numbers.  This function will
        /// generate a region number for all values that don't collide with the primary leads.
        /// </summary>
        public static short GetRegionNumberFromLead(Enumerations.LeadsType leadType)
        {
            switch (leadType)
            {
                case Enumerations.LeadsType.PatientImpedanceResistive246:
                    {
                        return 0;
                    }

                case Enumerations.LeadsType.PaddlesQuikCombo254:
                    {
                        return 1;
                    }

                case Enumerations.LeadsType.RosettaFilteredEcgPaddles220:
                    {
                        return 2;
                    }

                default:
                    {
                        throw new ArgumentException(Resources.NonLocalizableStrings.UnexpectedLead);
                    }
            }
        }


        private bool ParseWaveformSegments(XmlReader xmlReader, ICollection<WaveformSegment> waveformSegments)
        {
            switch (xmlReader.Name)
            {
                case "WaveformSegment":
                    {
                        var waveformSegment = new WaveformSegment(this);
                        waveformSegment.Parse(xmlReader);
                        // Calculate the longest lead duration
                        _reportDurationDays = Math.Max(_reportDurationDays,
                            LeadSampleNumberToDuration(waveformSegment.LeadType, waveformSegment.StartingSampleNumber + waveformSegment.NumberOfSamplesInSegment)
                            .TotalDays);
                        waveformSegments.Add(waveformSegment);
                        return true;
                    }
            }

            return false;
        }


        private bool ParseWaveformStatusInformation(XmlReader xmlReader)
        {
            switch (xmlReader.Name)
            {
                case "WaveformStatus":
                    {
                        var waveformStatus = new WaveformStatus(this);
                        waveformStatus.Parse(xmlReader);
                        return true;
                    }
            }

            return false;
        }


        private bool ParseEvents(XmlReader xmlReader)
        {
            switch (xmlReader.Name)
            {
                case "Event":
                    {
                        var patientRecordEvent = new Event(this);
                        patientRecordEvent.Parse(xmlReader);
                        return true;
                    }
            }

            return false;
        }


        private void ResetEventId()
        {
            _lastEventId = Int16.MaxValue; // 0x7FFF (First event is 32767)
        }


        internal short GenerateNewEventId()
        {
            // Post-decrement returns the current value first, so the ids run 32767, 32766, and so
            // on.
            return _lastEventId--;
        }


        /// <summary>
        /// Convert amount of samples to item in timer.
        /// </summary>
        private TimeSpan LeadSampleNumberToDuration(Enumerations.LeadsType lead, long sampleNumber)
        {
            // SampleRate is a double, so the division is fractional: 500 samples at 250 Hz give 2
            // s. A zero rate yields infinity, and FromSeconds then throws.
            return TimeSpan.FromSeconds(sampleNumber / GetLeadData(lead).SampleRate);
        }


        /// <summary>
        /// Convert item from timer into amount of samples
        /// </summary>
        private int DurationToLeadSampleNumber(Enumerations.LeadsType lead, TimeSpan duration)
        {
            // Truncates toward zero. For example, 1.999 s at 250 Hz is 499.75, which becomes 499.
            return (int)(duration.TotalSeconds * GetLeadData(lead).SampleRate);
        }


        internal DateTime LeadSampleNumberToDeviceTime(Enumerations.LeadsType lead, long sampleNumber)
        {
            // Device time is the report's power-on time plus the sample offset, so PowerOnDateTime
            // must be set before any conversion.
            return _report.PowerOnDateTime + LeadSampleNumberToDuration(lead, sampleNumber);
        }


        /// <summary>
        /// Returns the 1-based position of the first template with this event id, or -1 when none
        /// matches.
        /// </summary>
        internal short GetTemplateIndex(Enumerations.EventId eventId)
        {
            short index = 1;
            foreach (EventWaveformTemplate eventWaveformTemplate in _abstract.EventWaveformTemplates)
            {
                if (eventWaveformTemplate.EventId == eventId)
                {
                    return index;
                }

                index++;
            }

            return -1;
        }


        internal bool IsVariableTemplateSpecified(Enumerations.EventId eventId)
        {
            return _abstract.VariableEventWaveformTemplates.Any(t => t.EventId == eventId);
        }


        /// <summary>
        /// Creates new waveform template
        /// </summary>
        /// <remarks>
        /// Waveform template is quite similar to event. Template defines where to start to swap and how long. Event refers to the template index and contains starting
        /// sample number. Template can contain several events.
        /// </remarks>
        /// <returns>Index of newly created template.</returns>
        internal short CreateWaveformTemplate(Enumerations.LeadsType lead, TimeSpan timePrior)
        {
            // Template defines trigger sample, so we should convert length from events to template
            var templates = _deviceEpisode.EventTemplates();
            // Worked example: a 2 s prior time at 250 Hz gives 500 samples, so the trigger sample
            // is 501.
            templates.Add(DurationToLeadSampleNumber(lead, timePrior) + 1, 0, 0, 0);
            // The new count is returned as the template's 1-based index.
            return (short)templates.Count;
        }


        private int GetSampleRateMilliHz(Enumerations.LeadsType lead)
        {
            return HertzToMilliHertz(GetLeadData(lead).SampleRate);
        }


        private static int HertzToMilliHertz(double hertz)
        {
            // Rounds to the nearest milliHertz. For example, 250 Hz becomes 250000, and 99.9996 Hz
            // becomes 100000.
            return (int)(hertz * 1000 + .5);
        }


        internal Structures.LeadData GetLeadData(Enumerations.LeadsType lead)
        {
            // First() throws if the Abstract lists no lead of this type.
            return _abstract.Leads.Select(l => l.LeadData).Where(ld => ld.Lead == lead).First();
        }


        private IWaveform GetWaveform(Enumerations.LeadsType lead, short sampleSize)
        {
            IWaveform waveform;
            // A waveform is created once per lead and reused afterwards, so its StreamLength
            // accumulates across runs.
            if (!_waveforms.FindLead((short)lead, out waveform))
            {
                Structures.LeadData leadData = GetLeadData(lead);
                int valuePerBit = leadData.AmplitudeValuePerBitUnits.XmlValueToPdoValue(leadData.AmplitudeValuePerBit);
                waveform = _waveforms.Add((short)lead,
                    sampleSize,
                    valuePerBit,
                    HertzToMilliHertz(leadData.SampleRate),
                    (int)(leadData.HighPassFrequencyResponse * 10000 + .5),
                    (int)(leadData.LowPassFrequencyResponse * 10000 + .5),
                    false);
            }
            return waveform;
        }


        internal IEvent AddEvent(ObroRo.Interop.LifenetInterfaceDefs.EventType eventType, Enumerations.LeadsType lead, long sampleNumber, short templateIndex = -1)
        {
            return _events.Add(eventType, GenerateNewEventId(), LeadSampleNumberToDeviceTime(lead, sampleNumber), templateIndex, (short)lead, (int)sampleNumber, GetSampleRateMilliHz(lead));
        }


        /// <summary>
        /// Returns the last event in the set of events with the specified nested event id that matches the specified sequence number.
        /// </summary>
        /// <param name="eventType">The event type.</param>
        /// <param name="sequenceNumber">The event sequence number.</param>
        internal IEvent GetEvent(ObroRo.Interop.LifenetInterfaceDefs.EventType eventType, byte sequenceNumber)
        {
            // Scanning stops at the first event in enumeration order that matches. The unboxing
            // cast throws if the stored sequence number is not a boxed byte.
            object seqNum = default(object);
            foreach (IEvent evnt in _events)
            {
                if (evnt.Type == eventType && evnt.TryGetValue(ObroRo.Interop.LifenetInterfaceDefs.EventValue.SequenceNumber, ref seqNum) && (byte)seqNum == sequenceNumber)
                {
                    return evnt;
                }
            }

            return null;
        }
    }
}
