/*
 * Builds, for each impedance sample of an episode, one flag for valid impedance signal and one for
 * prompted CPR. Run loads the paddles ECG waveform and the impedance waveform from the episode
 * report through LoadWaveform. LoadWaveform sizes an array from the region mappings, prefills it,
 * and copies raw stream bytes into it through ComStreamRead. Run then passes the episode events,
 * the ECG and the impedance samples to a Loader in that sequence, and adds disconnection events
 * unless the device model is "LP500". GenerateProcessingRanges turns the Loader's answers into the
 * two flag arrays that are returned with the power-on time and the impedance rate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using ObroRo.CodeStat.CprAnalysis.Entities;
using ObroRo.CodeStat.CprAnalysis.Exceptions;
using ObroRo.CodeStat.CprAnalysis.Linq;
using ObroRo.CSS.ToolBox;
using ObroRo.Interop.LifenetInterfaceDefs;
using EventType = ObroRo.Interop.LifenetInterfaceDefs.EventType;
using ObroRo.CodeStat.CprAnalysis.Resources;

namespace ObroRo.CodeStat.CprAnalysis.Algorithm.Impedance
{
    public class ValidImpedanceDetector
    {
        /// <summary>
        /// Origin passed to IStream.Seek, so every seek position is counted from the start of the
        /// stream.
        /// </summary>
        private const int STREAM_SEEK_SET = 0;

        /// <summary>
        /// Throws ArgumentNullException for a null episode and ImpedanceDataException for too few
        /// impedance samples or unreadable waveforms. forcedSampleZeroTime is only passed on to
        /// Loader.LoadEvents.
        /// </summary>
        public CprSamplePointsEx Run(IDeviceEpisode deviceEpisode, DateTime forcedSampleZeroTime)
        {
            // Validate
            if (deviceEpisode == null)
            {
                throw new ArgumentNullException("deviceEpisode");
            }

            // Create default results
            var defaultResults = new CprSamplePointsEx();

            // Load the report information
            int numSamples;
            short[] sampleArray;
            double sampleRatePerSec;

            // Load the ECG array
            LoadWaveform(WaveformType.PaddlesEcg, deviceEpisode.Report(), out numSamples, out sampleRatePerSec, out sampleArray);
            var pEcg = new List<short>();
            for (long i = 0; i < numSamples; i++)
            {
                pEcg.Add(sampleArray[i]);
            }

            // Load the impedance array
            double impedanceSampleRate;
            LoadWaveform(WaveformType.Impedance, deviceEpisode.Report(), out numSamples, out impedanceSampleRate, out sampleArray);

            var events = deviceEpisode.Events();

            // The Loader receives the impedance sample count and both sample rates: the impedance
            // rate and the ECG rate.
            var loader = new Loader(numSamples, impedanceSampleRate, sampleRatePerSec);
            loader.LoadEvents(events, forcedSampleZeroTime);
            // MinSegmentLength is 250 samples, which is two seconds at 125 samples per second.
            // Shorter impedance data stops the run with an exception instead of returning results.
            if (loader.NumberImpedanceSamples < Constants.MinSegmentLength)
            {
                defaultResults.SampleZeroDateTime = loader.PowerOn;
                defaultResults.RatePerSec = 60.0;
                throw new ImpedanceDataException(NonLocalizableStrings.ErrorImpedanceSignalInadequate);
            }

            loader.LoadWaveforms(pEcg, sampleArray);
            // Only models other than "LP500" get disconnection events added before the ranges are
            // built.
            if (deviceEpisode.Device().Model != "LP500")
            {
                loader.AddDisconnectionEvents();
            }

            bool[] validTime;
            bool[] promptedCprTime;
            int lengthTimeArrays;
            GenerateProcessingRanges(loader, out validTime, out promptedCprTime, out lengthTimeArrays);

            // Fill in the results
            defaultResults.SampleZeroDateTime = loader.PowerOn;
            defaultResults.RatePerSec = loader.ImpedanceSampleRate;
            // Adds one (valid, prompted) pair per impedance sample, in sample order.
            for (int i = 0; i < loader.NumberImpedanceSamples; i++)
            {
                defaultResults.Add(validTime[i], promptedCprTime[i]);
            }

            return defaultResults;
        }


        /// <summary>
        /// validTime[i] is true where the Loader judges impedance sample i valid. promptedCprTime
        /// starts as the Loader's logical array, spanning from a rescue report annotation to a
        /// release, disconnection, stop-CPR or power-off event. It is then ANDed with validTime, so
        /// a sample counts as prompted only where it is also valid.
        /// </summary>
        private static void GenerateProcessingRanges(Loader data, out bool[] validTime, out bool[] promptedCprTime, out int lengthTimeArrays)
        {
            lengthTimeArrays = data.NumberImpedanceSamples;
            validTime = new bool[data.NumberImpedanceSamples];
            for (int i = 0; i < data.NumberImpedanceSamples; ++i)
                validTime[i] = data.IsValidImpedanceSignal(i);

            var tmpEventStarts = new EventType[] { EventType.eRescueReportAnnotation };
            var tmpEventEnds = new EventType[] { EventType.eRescuerReleaseAnnotation, EventType.ePatientDisconnection, EventType.eStopCPREvent, EventType.ePowerOffEvent };
            promptedCprTime = data.GenerateLogicalArray(tmpEventStarts, tmpEventEnds);
            for (int i = 0; i < data.NumberImpedanceSamples; ++i)
                promptedCprTime[i] = (validTime[i] && promptedCprTime[i]);
        }


        /// <summary>
        /// Makes two passes over the region mappings. The first pass finds the total length and the
        /// sample rate, and the second reads the data. If no matching lead is found, the rate stays
        /// at 125.0.
        /// </summary>
        private static void LoadWaveform(WaveformType waveformType, IReport report, out int numSamples, out double sampleRatePerSec, out short[] pSampleArray)
        {
            numSamples = 0;
            sampleRatePerSec = 125.0;

            // Validate the report type
            var reportType = report.ReportType;

            // Only the continuous complete, continuous summary and type 85 report types are
            // accepted; any other type throws.
            switch (reportType)
            {
                case ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE:
                case ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY:
                case ReportType.REPORT_TYPE_TYPE85:
                    break;
                default:
                    throw new ImpedanceDataException(String.Format(NonLocalizableStrings.ErrorImpedanceReportType, reportType));
            }
            // Pre-process the mapping to get the number of samples
            var mappings = report.RegionMappings();
            var mappingCount = mappings.Count;
            var waveforms = report.Waveforms();
            var getSampleRate = false;
            IRegionMapping mapping;
            // Mappings are indexed from 1 to Count inclusive.
            for (int i = 1; i <= mappingCount; i++)
            {
                mapping = mappings[i];
                // Impedance matches lead 246 in any region. ECG matches only paddles leads in
                // region 1.
                if ((waveformType == WaveformType.Impedance && IsImpedanceLead(mapping.LeadID)) ||
                    (waveformType == WaveformType.PaddlesEcg && mapping.RegionNumber == 1 && IsPaddlesLead(mapping.LeadID)))
                {
                    // The length is the largest mapping end. For example, mappings 0+1000 and
                    // 1500+500 give 2000 samples, and the gap 1000..1499 keeps its prefill value.
                    var segEndSample = mapping.StartSample + mapping.NumberOfSamples;
                    if (segEndSample > numSamples)
                    {
                        numSamples = segEndSample;
                    }
                    // The rate comes from the first matching lead found among the waveforms,
                    // scaled by 1/1000. For example, a SampleRate of 125000 gives 125.0.
                    if (!getSampleRate)
                    {
                        // Get the sample rate of the first lead
                        IWaveform waveform = null;
                        if (waveforms.FindLead(mapping.LeadID, out waveform))
                        {
                            sampleRatePerSec = waveform.SampleRate / 1000.0;
                            getSampleRate = true;
                        }
                    }
                }
            }

            // If no valid data, nothing to do
            if (numSamples <= 0)
            {
                pSampleArray = null;
                return;
            }

            // Limit the number of samples
            if (numSamples > 28800000)
            {
                throw new ImpedanceDataException(String.Format(NonLocalizableStrings.ErrorWaveformTooLarge, 28800000));
            }

            pSampleArray = new short[numSamples];
            // Mark any leads not in the mapping or there are no paddles as not available
            // Fill in ECG data using the actual paddles lead if available

            // Initialize the ECG waveform to fill unmapped data with '-32768'
            if (waveformType == WaveformType.PaddlesEcg)
            {
                InitEcgArray(pSampleArray, numSamples, sampleRatePerSec, 1, report);
            }
            else
            {
                for (int i = 0; i < numSamples; i++)
                {
                    pSampleArray[i] = Constants.NoData;
                }
            }

            IRegionMapping mapping2;
            for (int i = 1; i <= mappingCount; i++)
            {
                mapping2 = mappings[i];
                if ((waveformType == WaveformType.Impedance && IsImpedanceLead(mapping2.LeadID)) ||
                    (waveformType == WaveformType.PaddlesEcg && mapping2.RegionNumber == 1 && IsPaddlesLead(mapping2.LeadID)))
                {
                    // Find the waveform
                    IWaveform waveform = null;
                    var found = waveforms.FindLead(mapping2.LeadID, out waveform);
                    if (!found)
                    {
                        throw new ImpedanceDataException(String.Format(NonLocalizableStrings.ErrorWaveformNotFound, mapping2.LeadID));
                    }
                    // Find the segment
                    ISegment segment = null;
                    found = waveform.Segments().FindSegmentBySample(mapping2.StartSample, ref segment);
                    if (!found)
                    {
                        throw new ImpedanceDataException(NonLocalizableStrings.ErrorWaveformSegmentNotFound);
                    }
                    // Get the stream
                    var pStream = (IStream)waveform.Stream();
                    if (pStream == null)
                    {
                        throw new ImpedanceDataException(NonLocalizableStrings.ErrorWaveformOpenStream);
                    }
                    // streamOffset is the destination index in the array, while the seek uses the
                    // segment's own stream position. numSamplesToRead holds SampleSize ×
                    // NumberOfSamples and is passed as the byte count.
                    var streamOffset = mapping2.StartSample;
                    var numSamplesToRead = waveform.SampleSize * mapping2.NumberOfSamples;
                    pStream.Seek(segment.StreamPosition, STREAM_SEEK_SET, IntPtr.Zero);
                    int numBytesRead;
                    found = ComStreamRead(pStream, pSampleArray, streamOffset, numSamplesToRead, out numBytesRead);
                    // A failed read or a short read, where fewer bytes arrive than requested, both
                    // throw.
                    if (!found || (numSamplesToRead != numBytesRead))
                    {
                        throw new ImpedanceDataException(NonLocalizableStrings.ErrorWaveformReadStream);
                    }
                }
            }
        }

        /// <summary>
        /// Collects the paddles mappings of the region into segments, and the other leads of the
        /// region, rescaled to the paddles rate, into paddlesSegments. It then writes 0 before the
        /// first paddles segment and NoData everywhere else. Next it zeroes each non-paddles span
        /// up to the next paddles start, so those spans read as 0 rather than NoData. LoadWaveform
        /// later overwrites the paddles ranges with real data.
        /// </summary>
        private static void InitEcgArray(short[] pSampleArray, int numSamples, double paddlesSampleRateHz, short ecgRegion, IReport report)
        {
            //
            // Go through the ECG data to find the leads which are available
            //
            IWaveform waveform = null;
            var segments = new List<Segment>();
            var paddlesSegments = new List<Segment>();
            var mappings = report.RegionMappings();
            var waveforms = report.Waveforms();
            var mappingCount = mappings.Count;
            for (int i = 1; i <= mappingCount; i++)
            {
                var mapping = mappings[i];
                // Only check ECG data
                if (mapping.RegionNumber != ecgRegion)
                {
                    continue;
                }
                
                // Paddles leads just get added unconditionally 
                if (IsPaddlesLead(mapping.LeadID))
                {
                    // Save the segment
                    segments.Add(new Segment(mapping.StartSample, mapping.StartSample + mapping.NumberOfSamples - 1, mapping.StartSample));
                    continue;
                }

                // See what lead we have that matches the current mapping and resample the segment to match the sample 
                // rate of the paddles
                if (waveforms.FindLead(mapping.LeadID, out waveform))
                {
                    var sampleRate = waveform.SampleRate / 1000.0;
                    // Converts the start to the paddles rate and rounds it. For example, start 500
                    // at 250 samples per second with paddles at 125 gives 250.0. The end adds
                    // NumberOfSamples without rescaling.
                    var startSample = ((double)mapping.StartSample) / sampleRate * paddlesSampleRateHz;
                    int intStartSample = (int)(startSample + 0.5);

                    // The sort key keeps the unrounded start.
                    paddlesSegments.Add(new Segment(intStartSample, intStartSample + mapping.NumberOfSamples - 1, startSample));
                }
            }

            if (segments.Count == 0)
            {
                // Just set the entire waveform array to unavailable
                SetSamples(pSampleArray, numSamples, 0, numSamples - 1, 0);
                return;
            }

            // Sort the segments by start and end sample so we process the segments in order
            segments.Sort(Segment.SortPredicate);
            paddlesSegments.Sort(Segment.SortPredicate);

            //
            // Zero the ECG data before the paddles segments and mark the rest as no data
            //
            SetSamples(pSampleArray, numSamples, 0, segments.First().Start - 1, 0);
            SetSamples(pSampleArray, numSamples, segments.First().Start, numSamples - 1, Constants.NoData);

            var itrSegments = segments.GetBegin();

            var lastPadEnd = -1;
            var itrPadSegments = paddlesSegments.GetBegin();

            // Walks both sorted lists forward together, and itrSegments is never rewound. Example:
            // paddles segments start at 100 and 600, and another lead covers 300..449. The
            // iterator passes 100 and stops at 600, so nextPadStart = max(599, 449) = 599 and
            // indexes 300..599 become 0.
            while (itrPadSegments != paddlesSegments.GetEnd())
            {               
                // Scan to the first paddle segment that starts after the current PPG       
                while (itrSegments != segments.GetEnd() && itrSegments.Value.Start < itrPadSegments.Value.Start)
                {
                    itrSegments++;
                }

                // When no paddles segment starts later, zeroing runs to the end of the array.
                var nextPadStart = itrSegments != segments.GetEnd() ?
                                (itrSegments.Value.Start - 1).Max(itrPadSegments.Value.End) : numSamples - 1;

                // Sets 0 for this paddle segment
                SetSamples(pSampleArray, numSamples, (itrPadSegments.Value.Start).Max(lastPadEnd + 1), nextPadStart, 0);

                lastPadEnd = nextPadStart;
                ++itrPadSegments;
            }
        }

        /// <summary>
        /// Clamps the range to 0..numSamples-1. An empty range, such as 0..-1 when the first
        /// segment starts at 0, writes nothing.
        /// </summary>
        private static void SetSamples(short[] pSampleArray, int numSamples, int startSample, int endSample, short value)
        {
            endSample = endSample.Min(numSamples - 1);
            startSample = startSample.Max(0);
            for (int i = startSample; i <= endSample; i++)
            {
                pSampleArray[i] = value;
            }
        }


        /// <summary>
        /// Determine if the specified lead id is a valid paddles lead
        /// </summary>
        /// <param name="leadId">The lead id to test</param>
        private static bool IsPaddlesLead(short leadId)
        {
            switch (leadId)
            {
                case 73:
                case 220:
                case 238:
                case 252:
                case 253:
                case 254:
                case 255:
                    return true;
                default:
                    return false;
            }
        }


        /// <summary>
        /// Determine if the specified lead id is an impedance lead
        /// </summary>
        /// <param name="leadId">The lead id to test</param>
        private static bool IsImpedanceLead(short leadId)
        {
            return leadId == 246;
        }

        /// <summary>
        /// Reads into a temporary byte buffer, then turns each pair of bytes into a short at
        /// shortArrayOffset + i, using BitConverter's platform byte order. An odd trailing byte is
        /// dropped, so 7 bytes give 3 shorts. An exception is logged and returns false. If Read
        /// throws before writing the count, nRead stays 0 and nothing is copied.
        /// </summary>
        private static bool ComStreamRead(IStream stream, short[] shortArray, int shortArrayOffset, int numBytesToRead, out int numBytesRead)
        {
            bool success;
            var byteArray = new byte[numBytesToRead];
            // A one-element array lets the count be pinned with fixed and its address passed as
            // IStream.Read's bytes-read pointer.
            var nRead = new ulong[1];

            try
            {
                unsafe
                {
                    fixed (ulong* pnRead = nRead)
                    {
                        // Read the requested bytes from the stream
                        stream.Read(byteArray, numBytesToRead, (IntPtr)pnRead);
                    }
                }
                success = true;
            }
            catch (Exception e)
            {
                LogHelper.Logger.LogError(e);
                success = false;
            }
            finally
            {
                // Convert the bytes to a short
                numBytesRead = (int)nRead[0];
                var numShorts = numBytesRead / sizeof(short);
                for (var i = 0; i < numShorts; i++)
                {
                    shortArray[i + shortArrayOffset] = BitConverter.ToInt16(byteArray, i * sizeof(short));
                }
            }
            return success;
        }

        private static class Constants
        {
            /// <summary>
            /// Equal to short.MinValue; marks samples that carry no data.
            /// </summary>
            public const short NoData = -32768;
            /// <summary>
            /// The minimum number of impedance samples Run accepts.
            /// </summary>
            public const int MinSegmentLength = 250;
        }

        private enum WaveformType
        {
            Impedance,
            PaddlesEcg,
        }

        /// <summary>
        /// An inclusive sample range, ordered by a separate double key so that fractional rescaled
        /// starts sort precisely.
        /// </summary>
        private class Segment
        {
            private double SortKey { get; set; } // Temp int into double

            public int Start { get; private set; }
            public int End { get; private set; }

            public Segment(int start, int end, double sortKey)
            {
                Start = start;
                End = end;
                SortKey = sortKey;
            }

            /// <summary>
            /// Segment comparison predicate
            /// </summary>
            /// <param name="segment1">First segment</param>
            /// <param name="segment2">Second segment</param>
            /// <returns></returns>
            public static int SortPredicate(Segment segment1, Segment segment2)
            {
                // Compares only SortKey. Because List.Sort is unstable, segments with equal keys
                // have no guaranteed order.
                return segment1.SortKey.CompareTo(segment2.SortKey);
            }
        };
    }
}
