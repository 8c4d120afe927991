/*
 * Decodes the raw log header. It normalizes the status word into LogStatuses flags with one
 * boolean per flag, converts the device start times to DateTime, and copies identifiers, address
 * offsets, lifetime counters and the CRC. DiscoveryLog dates later summary records from
 * RawStartTimestamp. The first header's TotalLifetimeCompressions sets the lifetime total that
 * session summaries count up from.
 */
using System;
using Common.MemoryUtilities;

namespace Discovery.LogParser
{
    public class LogHeader
    {
        /// <summary>
        /// The status word is XORed with the conversion mask, then ANDed with the cutoff mask, so
        /// bits outside the cutoff are always 0 in LogStatus. These are static readonly fields, not
        /// constants.
        /// </summary>
        public static readonly LogStatuses LogStatusConvertionMask = (LogStatuses)65023;
        public static readonly LogStatuses LogStatusCutoffMask = (LogStatuses)4095;

        /// <summary>
        /// Normalized status; the raw word stays in DeviceLogStatus.
        /// </summary>
        public LogStatuses LogStatus { get; private set; }
        public readonly LogRecordType RecordType;
        /// <summary>
        /// Raw type byte, kept alongside the cast RecordType.
        /// </summary>
        public readonly byte DeviceRecordType;
        public readonly byte HeaderKey;
        public readonly bool Qualified;
        public readonly bool Finalized;
        public readonly bool Repaired;
        public readonly bool Erased;
        public readonly bool UnexpectedReset;
        public readonly bool ServiceMode;
        public readonly bool EventReviewMode;
        public readonly bool Downloaded;
        public readonly bool Intubated;
        public readonly bool AudioOff;
        public readonly bool BatteryLowLevel;
        public readonly UInt16 DeviceLogStatus;
        public readonly UInt32 StartAddressOffset;
        public readonly UInt32 EndAddressOffset;
        public readonly UInt32 EndAddressSpace;
        public readonly UInt32 LogId;
        public readonly DateTime RawStartTimestamp;
        public readonly UInt32 DeviceRawStartTimestamp;
        public readonly DateTime AdjustedStartTimestamp;
        public readonly UInt32 DeviceAdjustedStartTimestamp;
        public readonly string DeviceId;
        public readonly string DeviceSerialNumber;
        public readonly string SoftwareVersion;
        public readonly string HardwareVersion;
        public readonly UInt32 LastSummaryAddress;
        public readonly UInt32 TotalLifetimeOperation;
        public readonly UInt32 TotalLifetimeCompressions;
        public readonly UInt32 HeaderCrc;

        internal LogHeader(LogHeaderRaw logHeaderRaw)
        {
            RecordType = (LogRecordType)logHeaderRaw.RecordType;
            DeviceRecordType = logHeaderRaw.RecordType;
            HeaderKey = logHeaderRaw.HeaderKey;

            LogStatus = (LogStatuses)(UInt16)(((UInt16)(logHeaderRaw.LogStatus ^ (UInt16)LogStatusConvertionMask))
                & (UInt16)LogStatusCutoffMask);
            // Each flag is read from the normalized LogStatus, so it reflects the XOR with the
            // conversion mask rather than the raw bit.
            Qualified = ((LogStatuses)((UInt16)LogStatus & (UInt16)LogStatuses.Qualified)) != 0;
            Finalized = ((LogStatuses)((UInt16)LogStatus & (UInt16)LogStatuses.Finalized)) != 0;
            Repaired = ((LogStatuses)((UInt16)LogStatus & (UInt16)LogStatuses.Repaired)) != 0;
            Erased = ((LogStatuses)((UInt16)LogStatus & (UInt16)LogStatuses.Erased)) != 0;
            UnexpectedReset = ((LogStatuses)((UInt16)LogStatus & (UInt16)LogStatuses.UnexpectedReset)) != 0;
            ServiceMode = ((LogStatuses)((UInt16)LogStatus & (UInt16)LogStatuses.ServiceMode)) != 0;
            EventReviewMode = ((LogStatuses)((UInt16)LogStatus & (UInt16)LogStatuses.EventReviewMode)) != 0;
            Downloaded = ((LogStatuses)((UInt16)LogStatus & (UInt16)LogStatuses.Downloaded)) != 0;
            Intubated = ((LogStatuses)((UInt16)LogStatus & (UInt16)LogStatuses.Intubated)) != 0;
            AudioOff = ((LogStatuses)((UInt16)LogStatus & (UInt16)LogStatuses.AudioOff)) != 0;
            BatteryLowLevel = ((LogStatuses)((UInt16)LogStatus & (UInt16)LogStatuses.BatteryLowLevel)) != 0;

            DeviceLogStatus = logHeaderRaw.LogStatus;
            StartAddressOffset = logHeaderRaw.StartAddressOffset;
            EndAddressOffset = logHeaderRaw.EndAddressOffset;
            EndAddressSpace = logHeaderRaw.EndAddressSpace;
            LogId = logHeaderRaw.LogId;
            // Device times are counts of seconds, turned into DateTime by MemoryUtility; the raw
            // counts are kept in the Device fields.
            RawStartTimestamp = MemoryUtility.SecondsToDateTime(logHeaderRaw.RawStartTimestamp);
            DeviceRawStartTimestamp = logHeaderRaw.RawStartTimestamp;
            // When the device field is UInt32.MaxValue, the raw start time is used instead;
            // DeviceAdjustedStartTimestamp still keeps the raw value.
            AdjustedStartTimestamp = logHeaderRaw.AdjustedStartTimestamp == UInt32.MaxValue
                ? RawStartTimestamp : MemoryUtility.SecondsToDateTime(logHeaderRaw.AdjustedStartTimestamp);
            DeviceAdjustedStartTimestamp = logHeaderRaw.AdjustedStartTimestamp;
            DeviceId = logHeaderRaw.DeviceId;
            DeviceSerialNumber = logHeaderRaw.SerialNumber;
            SoftwareVersion = logHeaderRaw.SoftwareVersion;
            HardwareVersion = logHeaderRaw.HardwareVersion;
            LastSummaryAddress = logHeaderRaw.LastSummaryAddress;
            TotalLifetimeOperation = logHeaderRaw.TotalLifetimeOperation;
            // DiscoveryLog subtracts the compressions parsed from this log from this total to get
            // the count from before the log.
            TotalLifetimeCompressions = logHeaderRaw.TotalLifetimeCompressions;
            HeaderCrc = logHeaderRaw.HeaderCrc;
        }
    }
}
