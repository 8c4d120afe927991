/*
 * Turns a binary device log into an ordered list of typed records and can write that list to a CSV
 * file. The constructor reads records in one pass and dispatches on each record's leading type
 * byte. It carries timestamps forward: the last header's start time dates the summaries that
 * follow, and the last summary's time dates the compressions and error indicators after it. A
 * second pass over the finished list groups compressions into sessions bounded by inactivity-timer
 * events and inserts a CompressionSessionSummary after each timer-start event. SaveAsCsv writes
 * the records in list order and starts a new column block whenever the record type changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Common.MemoryUtilities;

namespace Discovery.LogParser
{
    public class DiscoveryLog
    {
        /// <summary>
        /// Marker for missing measurements; LogCompression's no-data factory fills every
        /// measurement with it.
        /// </summary>
        public static readonly short NoDataShort = short.MinValue;

        private const string CsvFileHeader = "TrueCPR Log";

        /// <summary>
        /// Entries are of unrelated classes (headers, compressions, events, summaries, error
        /// indicators, session summaries), so readers test each one with is or as.
        /// </summary>
        private readonly ArrayList _records = new ArrayList();

        public DiscoveryLog(Stream binaryData)
        {
            // Parsing must finish first, because post-processing walks the complete list and needs
            // the count of compression-end records found while parsing.
            var lifetimeCompressionCount = ParseBinaryData(binaryData);
            PostProcessLog(lifetimeCompressionCount);
        }

        public IEnumerable Records
        {
            get
            {
                // Returns a read-only wrapper over the live list, so callers can enumerate the
                // records but not add or remove them. Records come in file order, with session
                // summaries interleaved.
                return ArrayList.ReadOnly(_records);
            }
        }

        /// <summary>
        /// Reads records until the stream ends, an unknown type byte appears or a record is cut
        /// short, and returns how many compression-end records it parsed. Everything read before
        /// the stop stays in the list.
        /// </summary>
        private uint ParseBinaryData(Stream binaryData)
        {
            // Start time of the most recent header; summaries are dated from it. It stays
            // DateTime.MinValue if no header comes before a summary.
            var lastTimestamp = DateTime.MinValue;
            // Holds the timestamp of the most recent summary record, which is handed to the
            // compressions and error indicators that follow it.
            var firstCompressionTimestamp = DateTime.MinValue;
            // Counts every compression record, whether or not it ends a compression, so the first
            // one gets sample number 1.
            var sampleCount = 0u;
            var lifetimeCompressionCount = 0u;
            while (true)
            {
                var firstByte = binaryData.ReadByte();
                // ReadByte returns -1 at end of stream, which is the normal way out of the loop.
                if (firstByte < 0) { return lifetimeCompressionCount; }
                // Steps back so the record struct is read whole, type byte included. Setting
                // Position requires a seekable stream.
                binaryData.Position -= 1;

                bool dataRead;
                switch ((LogRecordType)(byte)firstByte)
                {
                    case LogRecordType.Header:
                        LogHeader lastLogHeader = null;
                        dataRead = ParseRecord<LogHeaderRaw, LogHeader>(binaryData,
                            logHeader => lastLogHeader = new LogHeader(logHeader));
                        if (dataRead)
                        {
                            lastTimestamp = lastLogHeader.RawStartTimestamp;
                        }
                        break;
                    case LogRecordType.Compression:
                        // Each case copies the shared state into its own local before the lambda
                        // captures it, so the record is built from the value current at this
                        // point.
                        var timestamp = firstCompressionTimestamp;
                        // Increments the shared counter and keeps the new value for this record.
                        var sampleCountCopy = sampleCount += 1;
                        LogCompression lastCompression = null;
                        dataRead = ParseRecord<LogCompressionRaw, LogCompression>(binaryData,
                            logCompression => lastCompression = new LogCompression(logCompression, timestamp, sampleCountCopy));
                        // Only completed compressions count toward the figure that PostProcessLog
                        // reconciles with the header's lifetime total.
                        if (dataRead && lastCompression.CompressionEnd)
                        {
                            lifetimeCompressionCount += 1;
                        }
                        break;
                    case LogRecordType.Event:
                        // Events carry their own device timestamp, so no carried-forward state is
                        // passed in.
                        dataRead = ParseRecord<LogEventRaw, LogEvent>(binaryData, logEvent => new LogEvent(logEvent));
                        break;
                    case LogRecordType.Summary:
                        LogSummary lastLogSummary = null;
                        var startTimestamp = lastTimestamp;
                        dataRead = ParseRecord<LogSummaryRaw, LogSummary>(binaryData,
                            logSummary => lastLogSummary = new LogSummary(logSummary, startTimestamp));
                        if (dataRead)
                        {
                            // From here on, compressions and error indicators are stamped with
                            // this summary's time.
                            firstCompressionTimestamp = lastLogSummary.Timestamp;
                        }
                        break;
                    case LogRecordType.ErrorIndicator:
                        var summaryTimestamp = firstCompressionTimestamp;
                        dataRead = ParseRecord<LogErrorIndicatorRaw, LogErrorIndicator>(binaryData,
                            logErrorIndicator => new LogErrorIndicator(logErrorIndicator, summaryTimestamp));
                        break;
                    default:
                        // Record sizes depend on the type, so after an unrecognised type byte
                        // there is no way to locate the next record, and parsing stops.
                        return lifetimeCompressionCount;
                }

                // A short read means the last record was incomplete; it was not added, and parsing
                // stops.
                if (!dataRead) { return lifetimeCompressionCount; }
            }
        }

        /// <summary>
        /// Computes one CompressionSessionSummary per inactivity-timer start event and inserts it
        /// right after that event. Compressions between two timer events form a session. Each
        /// compression is the span of records up to and including one marked CompressionEnd.
        /// </summary>
        private void PostProcessLog(uint lifeTimeCompressionCount)
        {
            foreach (var record in _records)
            {
                var lastHeader = record as LogHeader;
                if (lastHeader != null)
                {
                    // Turns the parsed count into the lifetime count from before this log, using
                    // the first header only. Example: a header total of 5000 with 300 parsed
                    // compression ends gives 4700, and a later session of 120 compressions then
                    // reports 4820. Without a header, the parsed count itself is the starting
                    // total.
                    lifeTimeCompressionCount = lastHeader.TotalLifetimeCompressions - lifeTimeCompressionCount;
                    break;
                }
            }

            var sessionCount = 0u;
            var currentDepth = (short)0;
            // short.MaxValue marks that no compression has ended yet; it is reported as 0 if the
            // session closes without one.
            var currentDepthMin = short.MaxValue;
            var currentDepthMax = (short)0;
            var currentDepthSum = 0;
            var currentCompressionCount = 0u;
            var firstCompressionTimestamp = DateTime.MinValue;
            var lastCompressionTimestamp = DateTime.MinValue;
            var currentChestHeightMMethod = (short)0;
            var currentChestHeightMDimension = (short)0;
            var currentChestHeightMMethodSum = 0;
            var currentChestHeightMDimensionSum = 0;
            var currentGoodCompressionsCount = 0.0;

            for (var i = 0; i < _records.Count; i += 1)
            {
                var logCompression = _records[i] as LogCompression;
                if (logCompression != null)
                {
                    if (logCompression.CompressionEnd)
                    {
                        // At a compression end, the peak depth seen during that compression is
                        // folded into min, max and sum, then cleared for the next compression. The
                        // end record's own Depth is not part of the peak.
                        if (currentDepthMin > currentDepth) { currentDepthMin = currentDepth; }
                        if (currentDepthMax < currentDepth) { currentDepthMax = currentDepth; }
                        currentDepthSum += currentDepth;
                        currentDepth = 0;

                        // The held chest heights are added to the sums before being replaced, so
                        // each end adds the value collected since the previous end. The
                        // replacement is found by scanning back from the record before this end,
                        // and it is what the next end adds. A recoiled end resets the held values
                        // to 0 so they can be picked up again below.
                        currentChestHeightMMethodSum += currentChestHeightMMethod;
                        currentChestHeightMDimensionSum += currentChestHeightMDimension;
                        currentChestHeightMMethod = logCompression.Recoiled ? (short)0 : FindChestHeight(i - 1, ch => ch.ChestHeightHMethod);
                        currentChestHeightMDimension = logCompression.Recoiled ? (short)0 : FindChestHeight(i - 1, ch => ch.ChestHeightXDimension);

                        currentCompressionCount += 1;
                        // Each tick counts as 25 ms after the compression's summary timestamp, so
                        // 80 ticks add 2 seconds.
                        lastCompressionTimestamp = logCompression.LastSummaryTimestamp.AddMilliseconds(logCompression.TicksSinceLastSummary * 1000.0 / 40);
                        // The first end in the session fixes the start of the span used for the
                        // rate.
                        if (firstCompressionTimestamp == DateTime.MinValue)
                        {
                            firstCompressionTimestamp = lastCompressionTimestamp;
                        }
                        if (logCompression.GoodRecoil) { currentGoodCompressionsCount += 1; }
                    }
                    else if (logCompression.Depth > currentDepth)
                    {
                        // Between ends, tracks the deepest reading of the current compression.
                        currentDepth = logCompression.Depth;
                    }

                    // While no height is held, takes the first positive height from a record that
                    // is not recoiled. This also runs for the end record itself.
                    if (currentChestHeightMMethod == 0 && !logCompression.Recoiled && logCompression.ChestHeightHMethod > 0)
                    {
                        currentChestHeightMMethod = logCompression.ChestHeightHMethod;
                    }
                    if (currentChestHeightMDimension == 0 && !logCompression.Recoiled && logCompression.ChestHeightXDimension > 0)
                    {
                        currentChestHeightMDimension = logCompression.ChestHeightXDimension;
                    }
                }

                var logEvent = _records[i] as LogEvent;
                // An inactivity-timer start closes the session that is open now.
                if (logEvent != null && logEvent.EventType == EventTypes.InactivityTimerStart)
                {
                    var depthMin = currentDepthMin == short.MaxValue ? (short)0 : currentDepthMin;
                    var depthMax = currentDepthMax;
                    // Division is done in long and then cast to short. Example: peaks of 50, 52
                    // and 54 sum to 156, and dividing by 3 gives an average of 52.
                    var depthAve = (short)(currentCompressionCount > 0 ? (long)currentDepthSum / currentCompressionCount : 0);
                    // Holds minutes, not seconds, so the rate is in compressions per minute.
                    // Example: 11 ends spanning 6 seconds give 10 / 0.1 = 100; the first end only
                    // opens the span, hence count minus one. A single compression gives a zero
                    // span and a rate of 0.
                    var firstCompressionSeconds = (lastCompressionTimestamp - firstCompressionTimestamp).TotalMinutes;
                    var compressionRate = currentCompressionCount > 0 && firstCompressionSeconds > 0
                        ? (currentCompressionCount - 1) / firstCompressionSeconds : 0;
                    // Adds this session to the running lifetime total, which carries across
                    // sessions and is never reset.
                    lifeTimeCompressionCount += currentCompressionCount;
                    var chestHeightM = currentCompressionCount > 0 ? (short)((long)currentChestHeightMMethodSum / currentCompressionCount) : (short)0;
                    var chestHeightX = currentCompressionCount > 0 ? (short)((long)currentChestHeightMDimensionSum / currentCompressionCount) : (short)0;
                    // The percentage is truncated to a whole number: 45 good recoils out of 60
                    // compressions gives 75.
                    var goodCompressions = currentCompressionCount > 0 ? (byte)(currentGoodCompressionsCount / currentCompressionCount * 100) : (byte)0;

                    var summary = new CompressionSessionSummary(sessionCount++, depthMin, depthMax, depthAve,
                        compressionRate, chestHeightM, chestHeightX, currentCompressionCount,
                        goodCompressions, lifeTimeCompressionCount);
                    // Inserting at ++i makes the loop step past the new summary instead of
                    // processing it.
                    _records.Insert(++i, summary);
                }

                // Both timer start and timer end clear the accumulators, so anything gathered
                // between a start and the next end is discarded when the end arrives.
                if (logEvent != null
                    && (logEvent.EventType == EventTypes.InactivityTimerStart
                        || logEvent.EventType == EventTypes.InactivityTimerEnd))
                {
                    currentDepth = 0;
                    currentDepthMin = short.MaxValue;
                    currentDepthMax = 0;
                    currentDepthSum = 0;
                    currentCompressionCount = 0;
                    firstCompressionTimestamp = DateTime.MinValue;
                    lastCompressionTimestamp = DateTime.MinValue;
                    currentChestHeightMMethod = 0;
                    currentChestHeightMDimension = 0;
                    currentChestHeightMMethodSum = 0;
                    currentChestHeightMDimensionSum = 0;
                    currentGoodCompressionsCount = 0;
                }
            }
        }

        /// <summary>
        /// Walks back from compressionEndIndex over compression records only, comparing each one
        /// with the later record seen before it. It returns the later record's height at the first
        /// point where the height rose going forward in time, which is the peak nearest the end.
        /// Example: heights 10, 30, 50, 40, 35 in time order, none an end, give 50. The walk also
        /// stops at an earlier compression-end record and returns that record's height. At the
        /// start of the list it returns the earliest height seen, or 0 if none was found, including
        /// when the index is -1.
        /// </summary>
        private short FindChestHeight(int compressionEndIndex, Func<LogCompression, short> getChestHeight)
        {
            LogCompression lastCompression = null;
            for (var i = compressionEndIndex; i >= 0; i -= 1)
            {
                var logCompression = _records[i] as LogCompression;
                if (logCompression != null)
                {
                    if (lastCompression == null)
                    {
                        lastCompression = logCompression;
                    }
                    else
                    {
                        short height;
                        if ((height = getChestHeight(lastCompression)) > getChestHeight(logCompression))
                        {
                            return height;
                        }
                        if (logCompression.CompressionEnd)
                        {
                            return getChestHeight(logCompression);
                        }
                        lastCompression = logCompression;
                    }
                }
            }

            return lastCompression == null ? default(short) : getChestHeight(lastCompression);
        }


        /// <summary>
        /// Reads exactly the marshalled size of TRaw, converts the bytes to the struct, lets the
        /// caller build the typed record and appends that record to the list. Returns false without
        /// adding anything when fewer bytes arrive.
        /// </summary>
        private bool ParseRecord<TRaw, TConverted>(Stream binaryData, Func<TRaw, TConverted> convertRawData)
        {
            var structSize = Marshal.SizeOf(typeof(TRaw));
            var buffer = new byte[structSize];
            if (binaryData.Read(buffer, 0, structSize) < structSize) { return false; }
            var rawData = MemoryUtility.BufferToStruct<TRaw>(buffer);
            // The converter is where each case in ParseBinaryData captures its record for
            // follow-up use.
            var data = convertRawData(rawData);
            _records.Add(data);
            return true;
        }

        /// <summary>
        /// Creates or overwrites the file, writes the title line, then writes every record in list
        /// order. Records of any class not tested below are skipped.
        /// </summary>
        public void SaveAsCsv(string fileName)
        {
            // Tracks the type of the previous row, so a group header is written only when the type
            // changes.
            LogRecordType lastRecordType = 0;
            // Types that have already had a group header; 5 is only the initial capacity.
            var writtenRecordTypes = new List<LogRecordType>(5);
            using (var file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                WriteHeaderToCsv(file);
                foreach (var item in _records)
                {
                    if (item is LogHeader)
                    {
                        WriteRecordToCsv((LogHeader)item, LogRecordType.Header, ref lastRecordType, writtenRecordTypes, file);
                    }
                    else if (item is LogCompression)
                    {
                        WriteRecordToCsv((LogCompression)item, LogRecordType.Compression, ref lastRecordType, writtenRecordTypes, file);
                    }
                    else if (item is LogEvent)
                    {
                        WriteRecordToCsv((LogEvent)item, LogRecordType.Event, ref lastRecordType, writtenRecordTypes, file);
                    }
                    else if (item is LogSummary)
                    {
                        WriteRecordToCsv((LogSummary)item, LogRecordType.Summary, ref lastRecordType, writtenRecordTypes, file);
                    }
                    else if (item is LogErrorIndicator)
                    {
                        WriteRecordToCsv((LogErrorIndicator)item, LogRecordType.ErrorIndicator, ref lastRecordType, writtenRecordTypes, file);
                    }
                    else if (item is CompressionSessionSummary)
                    {
                        WriteRecordToCsv((CompressionSessionSummary)item, LogRecordType.CompressionSessionSummary, ref lastRecordType, writtenRecordTypes, file);
                    }
                }
            }
        }

        private static void WriteHeaderToCsv(FileStream stream)
        {
            var csvHeader = new StringBuilder();
            csvHeader.AppendLine(CsvFileHeader);
            // Written as ASCII, so any non-ASCII character becomes a question mark.
            var output = Encoding.ASCII.GetBytes(csvHeader.ToString());
            stream.Write(output, 0, output.Length);
        }

        /// <summary>
        /// On a change of record type, writes a group header first. Only the first group of each
        /// type gets its type name in place of the first column header; later groups of the same
        /// type get the plain column header. Then writes the record as one CSV row.
        /// </summary>
        private static void WriteRecordToCsv<T>(T record, LogRecordType logRecordType, ref LogRecordType lastRecordType, IList<LogRecordType> writtenRecordTypes, Stream stream)
        {
            if (lastRecordType != logRecordType)
            {
                lastRecordType = logRecordType;
                var replaceFirstColumnHeader = !writtenRecordTypes.Contains(logRecordType);
                if (replaceFirstColumnHeader) { writtenRecordTypes.Add(logRecordType); }
                WriteGroupHeaderToCsv<T>(logRecordType.ToString(), stream, replaceFirstColumnHeader);
            }
            var output = MemoryUtility.StructToCsv(ref record, true);
            stream.Write(output, 0, output.Length);
        }

        /// <summary>
        /// Writes two lines: the type name preceded by a separator, then the column header built
        /// from T's fields.
        /// </summary>
        private static void WriteGroupHeaderToCsv<T>(string recordType, Stream stream, bool replaceFirstColumnHeader)
        {
            var csvGroupHeader = new StringBuilder();
            csvGroupHeader.Append(MemoryUtility.CsvSeparator);
            csvGroupHeader.AppendLine(recordType);
            var output = Encoding.ASCII.GetBytes(csvGroupHeader.ToString());
            stream.Write(output, 0, output.Length);
            output = MemoryUtility.StructToCsvHeader<T>(true, (replaceFirstColumnHeader ? recordType : null));
            stream.Write(output, 0, output.Length);
        }
    }
}
