/*
 * Wraps a raw error-indicator record and adds the timestamp of the most recent summary, which
 * DiscoveryLog supplies. The raw fields are copied unchanged, with RecordType cast from the raw
 * byte and DeviceRecordType keeping the byte itself.
 */
using System;
using Common.MemoryUtilities;

namespace Discovery.LogParser
{
    public class LogErrorIndicator
    {
        public readonly LogRecordType RecordType;
        public readonly byte DeviceRecordType;
        public readonly DateTime LastSummaryTimestamp;
        public readonly byte Padding;
        public readonly UInt16 ErrorLine;
        public readonly string ErrorFile;

        internal LogErrorIndicator(LogErrorIndicatorRaw logErrorIndicatorRaw, DateTime lastSummaryTimestamp)
        {
            LastSummaryTimestamp = lastSummaryTimestamp;

            RecordType = (LogRecordType)logErrorIndicatorRaw.RecordType;
            DeviceRecordType = logErrorIndicatorRaw.RecordType;
            Padding = logErrorIndicatorRaw.Padding;
            ErrorLine = logErrorIndicatorRaw.ErrorLine;
            ErrorFile = logErrorIndicatorRaw.ErrorFile;
        }
    }
}
