/*
 * Decodes a raw summary record, copying each statistic unchanged and deriving its Timestamp from
 * the header start time passed in. DiscoveryLog then stamps the compressions and error indicators
 * that follow with that Timestamp.
 */
using System;
using Common.MemoryUtilities;

namespace Discovery.LogParser
{
    public class LogSummary
    {
        public readonly LogRecordType RecordType;
        public readonly byte DeviceRecordType;
        public readonly DateTime Timestamp;
        public readonly byte GoodCompressionsPercent;
        public readonly byte GoodRecoilsPercent;
        public readonly byte AverageCompressionRate;
        public readonly byte ActiveDurationCompressionsPercent;
        public readonly byte DummyByte;
        public readonly UInt16 TotalSessionPoweredOnTime;
        public readonly UInt16 SessionCompressions;
        public readonly Int16 BatteryVoltage;
        public readonly Int16 BatteryTemperature;
        public readonly Int16 MinTransmitterCurrentForXCoil;
        public readonly Int16 MinTransmitterCurrentForYCoil;
        public readonly Int16 MinTransmitterCurrentForZCoil;
        public readonly Int16 MaxTransmitterCurrentForXCoil;
        public readonly Int16 MaxTransmitterCurrentForYCoil;
        public readonly Int16 MaxTransmitterCurrentForZCoil;
        public readonly Int16 ChestpadTemperature;
        public readonly Int16 ForceSensorZeroLevel;
        public readonly UInt16 TotalElapsedCompressionEventTime;
        public readonly UInt32 IncrementalCrc;

        /// <summary>
        /// headerTimestamp is the RawStartTimestamp of the last header parsed, or DateTime.MinValue
        /// if no header came before.
        /// </summary>
        internal LogSummary(LogSummaryRaw logSummaryRaw, DateTime headerTimestamp)
        {
            // The powered-on time is counted in seconds from the header start: a value of 90
            // places the summary 1 minute 30 seconds after it. As a UInt16, it reaches at most
            // 65535 seconds.
            Timestamp = headerTimestamp.AddSeconds(logSummaryRaw.TotalSessionPoweredOnTime);

            RecordType = (LogRecordType)logSummaryRaw.RecordType;
            DeviceRecordType = logSummaryRaw.RecordType;
            GoodCompressionsPercent = logSummaryRaw.GoodCompressionsPercent;
            GoodRecoilsPercent = logSummaryRaw.GoodRecoilsPercent;
            AverageCompressionRate = logSummaryRaw.AverageCompressionRate;
            ActiveDurationCompressionsPercent = logSummaryRaw.ActiveDurationCompressionsPercent;
            DummyByte = logSummaryRaw.DummyByte;
            // Kept as the raw seconds count as well as folded into Timestamp.
            TotalSessionPoweredOnTime = logSummaryRaw.TotalSessionPoweredOnTime;
            SessionCompressions = logSummaryRaw.SessionCompressions;
            BatteryVoltage = logSummaryRaw.BatteryVoltage;
            BatteryTemperature = logSummaryRaw.BatteryTemperature;
            MinTransmitterCurrentForXCoil = logSummaryRaw.MinTransmitterCurrentForXCoil;
            MinTransmitterCurrentForYCoil = logSummaryRaw.MinTransmitterCurrentForYCoil;
            MinTransmitterCurrentForZCoil = logSummaryRaw.MinTransmitterCurrentForZCoil;
            MaxTransmitterCurrentForXCoil = logSummaryRaw.MaxTransmitterCurrentForXCoil;
            MaxTransmitterCurrentForYCoil = logSummaryRaw.MaxTransmitterCurrentForYCoil;
            MaxTransmitterCurrentForZCoil = logSummaryRaw.MaxTransmitterCurrentForZCoil;
            ChestpadTemperature = logSummaryRaw.ChestpadTemperature;
            ForceSensorZeroLevel = logSummaryRaw.ForceSensorZeroLevel;
            TotalElapsedCompressionEventTime = logSummaryRaw.TotalElapsedCompressionEventTime;
            // Copied as stored; nothing here checks it against the record's contents.
            IncrementalCrc = logSummaryRaw.IncrementalCrc;
        }
    }
}
