/*
 * Decodes one raw compression sample into a record with a normalized status word, one boolean per
 * status flag, and the raw measurements. DiscoveryLog builds these while parsing and passes in the
 * timestamp of the last summary and a running sample number. It later reads Depth, the chest
 * heights, CompressionEnd, Recoiled and GoodRecoil to build session summaries.
 */
using System;
using Common.MemoryUtilities;

namespace Discovery.LogParser
{
    /// <summary>
    /// Bit values of the normalized status word; no member uses the value 1.
    /// </summary>
    [Flags]
    public enum CompressionLogStatuses : ushort
    {
        Intubated = 2,
        AudioOff = 4,
        BatteryLowLevel = 8,
        BackpadRepositionRequired = 16,
        Ventilation = 32,
        Interference = 64,
        Recoiled = 128,
        DataPresent = 256,
        RxSaturated = 512,
        CompressionEnd = 1024,
        DelayedRecoilEndTransition = 2048,
        CompressionsTooShallow = 4096,
        RecoilRequired = 8192,
        GoodRecoil = 16384,
    }

    public class LogCompression
    {
        /// <summary>
        /// Applied by XOR to the device's status word before masking; the result, not the raw word,
        /// drives every flag below.
        /// </summary>
        private const CompressionLogStatuses LogStatusConvertionMask = (CompressionLogStatuses)32781;
        /// <summary>
        /// Covers every named flag, so bits without a name are dropped after the XOR.
        /// </summary>
        private const CompressionLogStatuses LogStatusCutoffMask = CompressionLogStatuses.Intubated
            | CompressionLogStatuses.AudioOff
            | CompressionLogStatuses.BatteryLowLevel
            | CompressionLogStatuses.BackpadRepositionRequired
            | CompressionLogStatuses.Ventilation
            | CompressionLogStatuses.Interference
            | CompressionLogStatuses.Recoiled
            | CompressionLogStatuses.DataPresent
            | CompressionLogStatuses.RxSaturated
            | CompressionLogStatuses.CompressionEnd
            | CompressionLogStatuses.DelayedRecoilEndTransition
            | CompressionLogStatuses.CompressionsTooShallow
            | CompressionLogStatuses.RecoilRequired
            | CompressionLogStatuses.GoodRecoil;

        /// <summary>
        /// Only the constructors assign it.
        /// </summary>
        public CompressionLogStatuses LogStatus { get; private set; }
        public readonly LogRecordType RecordType;
        /// <summary>
        /// Raw type byte as read, kept alongside the cast RecordType.
        /// </summary>
        public readonly byte DeviceRecordType;
        public readonly DateTime LastSummaryTimestamp;
        /// <summary>
        /// DiscoveryLog counts each tick as 25 ms when timing compressions; a byte allows at most
        /// 255 ticks.
        /// </summary>
        public readonly byte TicksSinceLastSummary;
        /// <summary>
        /// 1-based position among all compression records parsed from the stream, set by
        /// DiscoveryLog.
        /// </summary>
        public readonly UInt32 SampleCount;
        public readonly bool Intubated;
        public readonly bool AudioOff;
        public readonly bool BatteryLowLevel;
        public readonly bool BackpadRepositionRequired;
        public readonly bool Ventilation;
        public readonly bool Interference;
        public readonly bool Recoiled;
        public readonly bool DataPresent;
        public readonly bool RxSaturated;
        public readonly bool CompressionEnd;
        public readonly bool DelayedRecoilEndTransition;
        public readonly bool CompressionsTooShallow;
        public readonly bool RecoilRequired;
        public readonly bool GoodRecoil;
        /// <summary>
        /// The status word exactly as stored by the device, before the XOR and masking.
        /// </summary>
        public readonly UInt16 DeviceLogStatus;
        public readonly Int16 Depth;
        public readonly Int16 Force;
        public readonly Int16 ChestHeightHMethod;
        public readonly Int16 ChestHeightXDimension;

        /// <summary>
        /// Builds a placeholder whose measurements all hold DiscoveryLog.NoDataShort; its flags
        /// stay false and its timestamps stay at their defaults.
        /// </summary>
        public static LogCompression CreateCompressionWithNoData(byte ticksSinceLastSummary)
        {
            return new LogCompression(ticksSinceLastSummary);
        }

        private LogCompression(byte ticksSinceLastSummary)
        {
            TicksSinceLastSummary = ticksSinceLastSummary;
            Depth = DiscoveryLog.NoDataShort;
            Force = DiscoveryLog.NoDataShort;
            ChestHeightHMethod = DiscoveryLog.NoDataShort;
            ChestHeightXDimension = DiscoveryLog.NoDataShort;
            // Casting short.MinValue to UInt16 sets only the top bit, which no named flag uses, so
            // no flag reads as set.
            LogStatus = (CompressionLogStatuses)(UInt16)DiscoveryLog.NoDataShort;
        }

        internal LogCompression(LogCompressionRaw logCompressionRaw, DateTime lastSummaryTimestamp, UInt32 sampleCount)
        {
            // Timestamp of the preceding summary, or DateTime.MinValue when none came first.
            LastSummaryTimestamp = lastSummaryTimestamp;

            RecordType = (LogRecordType)logCompressionRaw.RecordType;
            DeviceRecordType = logCompressionRaw.RecordType;
            TicksSinceLastSummary = logCompressionRaw.TicksSinceLastSummary;
            SampleCount = sampleCount;

            // Example: if the XOR leaves CompressionEnd and Recoiled set, LogStatus is exactly
            // those two, and only those two booleans below are true.
            LogStatus = (CompressionLogStatuses)(UInt16)(((UInt16)(logCompressionRaw.LogStatus ^
                (UInt16)LogStatusConvertionMask)) & (UInt16)LogStatusCutoffMask);
            // Each boolean tests one bit of the normalized LogStatus, not of the raw device word.
            Intubated = ((CompressionLogStatuses)((UInt16)LogStatus & (UInt16)CompressionLogStatuses.Intubated)) != 0;
            AudioOff = ((CompressionLogStatuses)((UInt16)LogStatus & (UInt16)CompressionLogStatuses.AudioOff)) != 0;
            BatteryLowLevel = ((CompressionLogStatuses)((UInt16)LogStatus & (UInt16)CompressionLogStatuses.BatteryLowLevel)) != 0;
            BackpadRepositionRequired = ((CompressionLogStatuses)((UInt16)LogStatus & (UInt16)CompressionLogStatuses.BackpadRepositionRequired)) != 0;
            Ventilation = ((CompressionLogStatuses)((UInt16)LogStatus & (UInt16)CompressionLogStatuses.Ventilation)) != 0;
            Interference = ((CompressionLogStatuses)((UInt16)LogStatus & (UInt16)CompressionLogStatuses.Interference)) != 0;
            Recoiled = ((CompressionLogStatuses)((UInt16)LogStatus & (UInt16)CompressionLogStatuses.Recoiled)) != 0;
            DataPresent = ((CompressionLogStatuses)((UInt16)LogStatus & (UInt16)CompressionLogStatuses.DataPresent)) != 0;
            RxSaturated = ((CompressionLogStatuses)((UInt16)LogStatus & (UInt16)CompressionLogStatuses.RxSaturated)) != 0;
            CompressionEnd = ((CompressionLogStatuses)((UInt16)LogStatus & (UInt16)CompressionLogStatuses.CompressionEnd)) != 0;
            DelayedRecoilEndTransition = ((CompressionLogStatuses)((UInt16)LogStatus & (UInt16)CompressionLogStatuses.DelayedRecoilEndTransition)) != 0;
            CompressionsTooShallow = ((CompressionLogStatuses)((UInt16)LogStatus & (UInt16)CompressionLogStatuses.CompressionsTooShallow)) != 0;
            RecoilRequired = ((CompressionLogStatuses)((UInt16)LogStatus & (UInt16)CompressionLogStatuses.RecoilRequired)) != 0;
            GoodRecoil = ((CompressionLogStatuses)((UInt16)LogStatus & (UInt16)CompressionLogStatuses.GoodRecoil)) != 0;

            DeviceLogStatus = logCompressionRaw.LogStatus;
            // Measurements are copied unchanged, with no scaling and no no-data check.
            Depth = logCompressionRaw.Depth;
            Force = logCompressionRaw.Force;
            ChestHeightHMethod = logCompressionRaw.ChestHeightHMethod;
            ChestHeightXDimension = logCompressionRaw.ChestHeightXDimension;
        }
    }
}
