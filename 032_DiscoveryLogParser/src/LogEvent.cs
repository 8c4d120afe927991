/*
 * Decodes a raw event record. It maps the type code to EventTypes, turns the device seconds count
 * into a DateTime, attaches a ServiceCodes value to service-code events and checks the record's
 * CRC. DiscoveryLog uses InactivityTimerStart and InactivityTimerEnd events to split compressions
 * into sessions.
 */
using System;
using Common.MemoryUtilities;

namespace Discovery.LogParser
{
    public enum EventTypes : ushort
    {
        InitializationComplete = 0,
        BatteryLow = 1,
        BackpadOutOfPositionDetected = 2,
        BackpadOutOfPositionResolved = 3,
        ElectricalInterferenceDetected = 4,
        ElectricalInterferenceResolved = 5,
        SystemStateChange = 6,
        DataLogFull = 7,
        ServiceCode = 8,
        VentilationPhaseInitiated = 9,
        InactivityTimerStart = 10,
        InactivityTimerEnd = 11,
        BatteryMeasurementUnloaded = 12,
        BatteryMeasurementLoaded = 13,
        BatteryAdcLoaded = 14,
        BatteryAdcUnloaded = 15,
        AudioOn = 16,
        AudioOff = 17,
        IntubatedModeInitiated = 18,
        NonIntubatedModeInitiated = 19,
        UsbConnected = 20,
        CrcModuleCheckFailed = 21,
        HibernationTempStateMachineFailed = 22,
        FlashManagerQueueOverrun = 23,
        EventLogSizeMismatchOnReadout = 24,
        RtcEventGetOrSetTime = 25,
        WatchdogSequenceCalledOutOfOrder = 26,
        MainLoopOverrun = 27,
        DspUpgradeFailedByteCheck = 28,
        DspUpgradeTimeoutWritingBootloader = 29,
        DspUpgradeTimeoutErasingFlash = 30,
        DspUpgradeTimeoutErasingFlashResponse = 31,
        DspUpgradeTimeoutReprogrammingFlash = 32,
        DspUpgradeTimeoutListeningForFlashReprogram = 33,
        UsbModeChange = 34,
        UsbBulkTxIdleTimeout = 35,
        UsbBulkTxSpaceTimeout = 36,
        UsbBufferReset = 37,
        SystemShutdownDueToTimeout = 38,
        ShutdownByButtonPress = 39,
        ShutdownPower = 40,
        AutoZeroNotAchieved = 41,
        ForceSensorTempRelatedAutozero = 42,
    };

    public class LogEvent
    {
        public readonly LogRecordType RecordType;
        public readonly byte DeviceRecordType;
        public readonly byte DummyByte;
        public readonly EventTypes EventType;
        public readonly ushort DeviceEventType;
        public readonly UInt32 Data;
        /// <summary>
        /// Null for every event type except ServiceCode.
        /// </summary>
        public readonly ServiceCodes? ServiceCode;
        public readonly DateTime Timestamp;
        public readonly UInt32 DeviceTimestamp;
        public readonly UInt32 EventCrc;
        public readonly bool IncorrectCrc;

        internal LogEvent(LogEventRaw logEventRaw)
        {
            RecordType = (LogRecordType)logEventRaw.RecordType;
            DeviceRecordType = logEventRaw.RecordType;
            DummyByte = logEventRaw.DummyByte;
            DeviceEventType = logEventRaw.EventType;
            // Codes outside the enum still cast without error and keep their number;
            // DeviceEventType holds the raw code.
            EventType = (EventTypes)DeviceEventType;
            Data = logEventRaw.Data;
            if (EventType == EventTypes.ServiceCode)
            {
                // For service-code events, the Data field is read as a service code.
                ServiceCode = (ServiceCodes)Data;
            }
            Timestamp = MemoryUtility.SecondsToDateTime(logEventRaw.Timestamp);
            DeviceTimestamp = logEventRaw.Timestamp;
            EventCrc = logEventRaw.EventCrc;

            // The raw struct is serialized, passed to the CRC calculator and read back.
            // IncorrectCrc is true when the EventCrc read back differs from the one stored in the
            // record.
            var tempArray = MemoryUtility.StructToBuffer(ref logEventRaw);
            var crcCalculator = new Crc32();
            crcCalculator.Calculate(tempArray, 0);
            var logEvent = MemoryUtility.BufferToStruct<LogEventRaw>(tempArray);
            IncorrectCrc = logEventRaw.EventCrc != logEvent.EventCrc;
        }
    }
}
