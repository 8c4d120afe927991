/*
 * Walks the parsed log's records in order and sends each one to a handler chosen by its record
 * type. The shared fields _report, _device and _events point at whichever episode the latest
 * header selected, so every later record lands in that episode. A header with a non-zero LogId
 * sets up the session episode, with four waveforms and a status-flags stream. A header with LogId
 * 0 closes the session and switches to the system episode. Compression records append one 16-bit
 * sample to each of the five streams, and missing ticks are padded. After the last record, Convert
 * gives each session waveform one segment and one region mapping and commits the streams.
 */
using System;
using System.Collections.Generic;
using Discovery.LogParser;
using LifeNetTrueCPRToDevObj.Properties;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace LifeNetTrueCPRToDevObj
{
    /// <summary>
    /// Builds two episodes from one parsed log: a session episode (TrueCPR) and a system episode
    /// (REPORT_TYPE_TRUE_CPR_SYSTEM). An instance is single use, because Convert throws once either part has been
    /// seen.
    /// </summary>
    internal class LogToPdoConvertor
    {
        private const string DeviceModel = "TrueCPR";

        /// <summary>
        /// Builds the 14-digit start timestamp, a literal "00", then the device serial number. The
        /// displayed form leaves the serial number out.
        /// </summary>
        private const string PatientRecordIdFormat = "{0:yyyyMMddHHmmss}00{1}";
        private const string DisplayedPatientRecordIdFormat = "{0:yyyyMMddHHmmss}00";

        private const short TemplateIndex = -1;
        /// <summary>
        /// This value is used as the report's event ID and is also passed for every event that
        /// AddEvent creates.
        /// </summary>
        private const short ReportEventId = -1;

        // RecordSize = 2
        // CountsPerUnit = 10
        // SampleRateHz = 40
        // SampleRateMilliHz = 40000
        // BaseLineCutoff = 0
        // LowPassCutoff = 0 
        private const short WaveformTypeCompressionDepth = 221;
        private const short SampleSizeCompressionDepth = 2;
        private const int CountsPerUnitCompressionDepth = 10;
        private const int SampleRateCompressionDepthHz = 40;
        private const int SampleRateCompressionDepthMilliHz = 40000;
        private const int BaseLineCutoffCompressionDepth = 0;
        private const int LowPassCutoffCompressionDepth = 0;

        // RecordSize = 2
        // CountsPerUnit = 100
        // SampleRateHz = 40
        // SampleRateMilliHz = 40000
        // BaseLineCutoff = 0
        // LowPassCutoff = 0
        private const short WaveformTypeForce = 222;
        /// <summary>
        /// Force has no sample-rate constant of its own. InitializeWaveforms gives it, and the
        /// other three waveforms, SampleRateCompressionDepthMilliHz.
        /// </summary>
        private const short SampleSizeForce = 2;
        private const int CountsPerUnitForce = 100;
        private const int BaseLineCutoffForce = 0;
        private const int LowPassCutoffForce = 0;

        // RecordSize = 2
        // CountsPerUnit = 10
        // SampleRateHz = 40
        // SampleRateMilliHz = 40000
        // BaseLineCutoff = 0
        // LowPassCutoff = 0 
        private const short WaveformTypeXChestHeight = 223;
        private const short SampleSizeXChestHeight = 2;
        private const int CountsPerUnitXChestHeight = 10;
        private const int BaseLineCutoffXChestHeight = 0;
        private const int LowPassCutoffXChestHeight = 0;

        // RecordSize = 2
        // CountsPerUnit = 10
        // SampleRateHz = 40
        // SampleRateMilliHz = 40000
        // BaseLineCutoff = 0
        // LowPassCutoff = 0 
        private const short WaveformTypeHomeChestHeight = 224;
        private const short SampleSizeHomeChestHeight = 2;
        private const int CountsPerUnitHomeChestHeight = 10;
        private const int BaseLineCutoffHomeChestHeight = 0;
        private const int LowPassCutoffHomeChestHeight = 0;

        /// <summary>
        /// Each status flag is written as one 16-bit value by AddShortToStream, which matches this
        /// 2-byte record size.
        /// </summary>
        private const short RecordSizeStatusFlags = 2;

        private readonly IDeviceEpisode _deviceEpisodeSession;
        private readonly IDeviceEpisode _deviceEpisodeSystem;
        private readonly DiscoveryLog _discoveryLog;

        private IDeviceEpisode _deviceEpisode;
        private IReport _report;
        private IRegionMappings _regionMappings;
        private IDevice _device;
        private IWaveform _waveformCompressionDepth;
        private IWaveform _waveformForce;
        private IWaveform _waveformXChestHeight;
        private IWaveform _waveformHomeChestHeight;
        private IStream _streamCompressionDepth;
        private IStream _streamForce;
        private IStream _streamXChestHeight;
        private IStream _streamHomeChestHeight;
        private IStream _streamStatusFlags;
        /// <summary>
        /// Set to the session header's raw start time. A summary overwrites it only if it arrives
        /// before any compression record.
        /// </summary>
        private DateTime _firstCompressionRecordTime = DateTime.MinValue;
        private ITrueCPRData _trueCPRData;
        private ITrueCPRSummaries _trueCPRSummaries;
        private IEvents _events;
        /// <summary>
        /// Counts samples written to each stream, including padding samples, so all five streams
        /// hold this many 2-byte records.
        /// </summary>
        private int _compressionDepthSampleCount;
        private int _eventCount;
        private bool _sessionPartFound;
        private bool _systemPartFound;
        private bool _compressionRecordFound;
        private double _sessionDuration;
        /// <summary>
        /// The tick of the last compression within the current summary interval. ProcessLogSummary
        /// resets it to 0.
        /// </summary>
        private byte _lastCompressionTick;
        private string _deviceId;
        private string _patientRecordId;
        private string _displayedPatientRecordId;

        internal LogToPdoConvertor(IDeviceEpisode deviceEpisodeSession, IDeviceEpisode deviceEpisodeSystem, DiscoveryLog log)
        {
            _deviceEpisodeSession = deviceEpisodeSession;
            _deviceEpisodeSystem = deviceEpisodeSystem;
            _discoveryLog = log;
        }

        /// <summary>
        /// Repoints the shared fields at the given episode and gives its report a new GUID. Calls
        /// made after this write into that episode.
        /// </summary>
        private void InitializeEpisodeCommon(IDeviceEpisode deviceEpisode)
        {
            _deviceEpisode = deviceEpisode;
            _report = deviceEpisode.Report();
            _report.ReportGUID = Guid.NewGuid().ToString();
            _report.ReportEventID = ReportEventId;
            _device = deviceEpisode.Device();
            _device.Model = DeviceModel;
            _device.ModelType = DeviceModel;
            _events = deviceEpisode.Events();
        }

        private void InitializeSessionEpisode()
        {
            _sessionPartFound = true;

            InitializeEpisodeCommon(_deviceEpisodeSession);
            
            _report.ReportType = ReportType.REPORT_TYPE_TRUE_CPR;

            _regionMappings = _report.RegionMappings();

            _trueCPRData = _report.AdditionalData().TrueCPRData();
            _trueCPRData.StatusFlagsRecordSize = RecordSizeStatusFlags;
            _trueCPRData.StatusFlagsSampleRate = SampleRateCompressionDepthMilliHz;
            // Status flags are kept outside the waveforms, in the TrueCPR data. They use the same
            // 40 000 mHz rate, so each flag lines up with one compression-depth sample.
            _streamStatusFlags = (IStream) _trueCPRData.StatusFlagsStream();

            _trueCPRSummaries = _trueCPRData.TrueCPRSummaries();

            InitializeWaveforms();
        }

        private void InitializeWaveforms()
        {
            _waveformCompressionDepth = _report.Waveforms().Add(WaveformTypeCompressionDepth, SampleSizeCompressionDepth, CountsPerUnitCompressionDepth, SampleRateCompressionDepthMilliHz, BaseLineCutoffCompressionDepth, LowPassCutoffCompressionDepth, false);
            _streamCompressionDepth = (IStream)_waveformCompressionDepth.Stream();

            _waveformForce = _report.Waveforms().Add(WaveformTypeForce, SampleSizeForce, CountsPerUnitForce, SampleRateCompressionDepthMilliHz, BaseLineCutoffForce, LowPassCutoffForce, false);
            _streamForce = (IStream)_waveformForce.Stream();

            _waveformXChestHeight = _report.Waveforms().Add(WaveformTypeXChestHeight, SampleSizeXChestHeight, CountsPerUnitXChestHeight, SampleRateCompressionDepthMilliHz, BaseLineCutoffXChestHeight, LowPassCutoffXChestHeight, false);
            _streamXChestHeight = (IStream)_waveformXChestHeight.Stream();

            _waveformHomeChestHeight = _report.Waveforms().Add(WaveformTypeHomeChestHeight, SampleSizeHomeChestHeight, CountsPerUnitHomeChestHeight, SampleRateCompressionDepthMilliHz, BaseLineCutoffHomeChestHeight, LowPassCutoffHomeChestHeight, false);
            _streamHomeChestHeight = (IStream)_waveformHomeChestHeight.Stream();
        }

        private void InitializeSystemEpisode()
        {
            _systemPartFound = true;

            InitializeEpisodeCommon(_deviceEpisodeSystem);

            _report.ReportType = ReportType.REPORT_TYPE_TRUE_CPR_SYSTEM;
        }

        /// <summary>
        /// The found flags double as a used-instance guard: any earlier call that saw a header
        /// leaves one of them set. A record of another type matches no branch and is skipped.
        /// </summary>
        internal void Convert(out bool systemOnly)
        {
            if (_sessionPartFound || _systemPartFound)
            {
                throw new InvalidOperationException(NonLocalizableStrings.LogToPdoConvertorInvalidState);
            }

            foreach (var logRecord in _discoveryLog.Records)
            {
                var logHeader = logRecord as LogHeader;
                if (logHeader != null)
                {
                    ProcessLogHeader(logHeader);
                    continue;
                }
                var logCompression = logRecord as LogCompression;
                if (logCompression != null)
                {
                    ProcessLogCompression(logCompression);
                    continue;
                }
                var logSummary = logRecord as LogSummary;
                if (logSummary != null)
                {
                    ProcessLogSummary(logSummary);
                    continue;
                }
                var logEvent = logRecord as LogEvent;
                if (logEvent != null)
                {
                    ProcessLogEvent(logEvent);
                }
            }

            if (_sessionPartFound)
            {
                // The offset from the session's power-on time, in 40 Hz samples. Example: a first
                // compression 1.5 s after power-on gives 60. With no compression records the
                // waveforms start at sample 0.
                int waveformStartSampleNumber = _compressionRecordFound ? DateTimeToSampleNumber(_firstCompressionRecordTime, _deviceEpisodeSession) : 0; 
                FinalizeWaveform(_waveformCompressionDepth, waveformStartSampleNumber, TrueCPRRegionNumber.CompressionDepth);
                FinalizeWaveform(_waveformForce, waveformStartSampleNumber, TrueCPRRegionNumber.Force);
                FinalizeWaveform(_waveformXChestHeight, waveformStartSampleNumber, TrueCPRRegionNumber.XChestHeight);
                FinalizeWaveform(_waveformHomeChestHeight, waveformStartSampleNumber, TrueCPRRegionNumber.HomeChestHeight);

                _streamCompressionDepth.Commit(0);
                _streamForce.Commit(0);
                _streamXChestHeight.Commit(0);
                _streamHomeChestHeight.Commit(0);
                _streamStatusFlags.Commit(0);

                // The status-flags length is computed the same way as the waveform lengths:
                // samples times 2 bytes.
                _trueCPRData.StatusFlagsStreamLength = _compressionDepthSampleCount * _trueCPRData.StatusFlagsRecordSize;
            }

            systemOnly = !_sessionPartFound;
        }

        /// <summary>
        /// Every waveform gets the same single segment, covering all _compressionDepthSampleCount
        /// samples. The segment's end time is the first compression time plus the sample count
        /// divided by the rate in Hz. Example: 400 samples at 40 000 mHz last 10 s, and their
        /// stream length is 400 × 2 = 800 bytes.
        /// </summary>
        private void FinalizeWaveform(IWaveform waveform, int startSampleNumber, TrueCPRRegionNumber regionNumber)
        {
            int streamLength = _compressionDepthSampleCount * waveform.SampleSize;

            waveform.Segments().Add(startSampleNumber, _compressionDepthSampleCount, 0, streamLength, _firstCompressionRecordTime, _firstCompressionRecordTime.AddSeconds(_compressionDepthSampleCount/(waveform.SampleRate/1000.0)));
            waveform.StreamLength = streamLength;

            _regionMappings.Add(startSampleNumber, _compressionDepthSampleCount, waveform.LeadID, (short)regionNumber, 0);
        }

        private void ProcessLogHeader(LogHeader logHeader)
        {
            // A non-zero LogId marks the session part of the log. A LogId of 0 marks the system
            // part.
            if (logHeader.LogId != 0)
            {
                InitializeSessionEpisode();
                _report.PowerOnDateTime = logHeader.RawStartTimestamp;
                _trueCPRData.LogStatus = (ushort) logHeader.LogStatus;
                _trueCPRData.TotalLifetimeCompressions = logHeader.TotalLifetimeCompressions;
                _trueCPRData.TotalLifetimeOperation = logHeader.TotalLifetimeOperation;

                _firstCompressionRecordTime = logHeader.RawStartTimestamp;
                
                // The event time equals the PowerOnDateTime set just above, so SessionStart gets
                // sample number 0.
                AddEvent(EventType.SessionStart, logHeader.RawStartTimestamp, GetEventValueTypes(EventType.SessionStart));
            }
            else
            {
                var powerOnDateTime = logHeader.RawStartTimestamp;
                // This block runs while the shared fields still point at the session, so
                // ElapsedTime and SessionEnd go into the session report. It must stay ahead of
                // InitializeSystemEpisode. Example: a _sessionDuration of 90 s gives
                // ElapsedTime_days = 90 / 86400 ≈ 0.00104.
                if (_sessionPartFound)
                {
                    _report.ElapsedTime_days = TimeSpan.FromSeconds(_sessionDuration).TotalDays;
                    AddEvent(EventType.SessionEnd, _report.PowerOnDateTime.AddSeconds(_sessionDuration), GetEventValueTypes(EventType.SessionEnd));
                    powerOnDateTime = _report.PowerOnDateTime;
                }
                InitializeSystemEpisode();
                // When a session exists, the system report inherits the session's power-on time
                // instead of its own header's timestamp, so both episodes share the same
                // sample-number origin.
                _report.PowerOnDateTime = powerOnDateTime;
            }

            // The device ID and the patient record IDs come from the first header only. Serial
            // number, revisions and time correction come from each header as it arrives.
            if (_deviceId == null)
            {
                _deviceId = logHeader.DeviceId;
            }

            _device.DeviceDescription = _deviceId;
            _device.SerialNumber = logHeader.DeviceSerialNumber;
            _device.HardwareRevision = logHeader.HardwareVersion;
            _device.SoftwareRevision = logHeader.SoftwareVersion;

            // The correction is the adjusted start time minus the raw start time, in days.
            // Example: a 30-minute difference gives about 0.0208.
            _report.DeviceTimeCorrection_days = (logHeader.AdjustedStartTimestamp - logHeader.RawStartTimestamp).TotalDays;

            if (_patientRecordId == null)
            {
                _patientRecordId = string.Format(PatientRecordIdFormat, logHeader.RawStartTimestamp, logHeader.DeviceSerialNumber);
                _displayedPatientRecordId = string.Format(DisplayedPatientRecordIdFormat, logHeader.RawStartTimestamp);
            }

            _report.PatientRecordID = _patientRecordId;
            _report.DisplayedPatientRecordID = _displayedPatientRecordId;
        }

        private void ProcessLogEvent(LogEvent logEvent)
        {
            // Events that fail their CRC are dropped without using up an event number.
            if (logEvent.IncorrectCrc)
            {
                return;
            }
            var eventType = GetEventType(logEvent.DeviceEventType);
            AddEvent(eventType, logEvent.Timestamp, GetEventValueTypes(eventType), logEvent.Data);
        }

        /// <summary>
        /// Event numbers start at 1 and run on across both episodes, because _eventCount is never
        /// reset. Each event's sample number is measured from the current episode's
        /// PowerOnDateTime. Value types and eventDataArray line up by position, and None entries
        /// are skipped, so eventDataArray needs an entry at every position whose type is not None.
        /// </summary>
        private void AddEvent(EventType eventType, DateTime eventDateTime, IList<EventValue> eventValueTypes, params object[] eventDataArray)
        {
            var eventItem = _events.Add(eventType, (short)(++_eventCount), eventDateTime, ReportEventId,
                                        WaveformTypeCompressionDepth, DateTimeToSampleNumber(eventDateTime, _deviceEpisode),
                                        SampleRateCompressionDepthMilliHz);
            for (var i = 0; i < eventValueTypes.Count; i++)
            {
                if (eventValueTypes[i] != EventValue.None)
                {
                    eventItem.AddValue(eventValueTypes[i], eventDataArray[i]);
                }
            }
        }

        private static int DateTimeToSampleNumber(DateTime dateTime, IDeviceEpisode deviceEpisode)
        {
            // Example: 2.5 s after power-on gives 2.5 × 40 = 100. Times before power-on give
            // negative numbers.
            return (Int32) Math.Round((dateTime - deviceEpisode.Report().PowerOnDateTime).TotalSeconds*SampleRateCompressionDepthHz);
        }

        private static EventType GetEventType(ushort deviceEventType)
        {
            // Device codes are offsets into the manufacturer range. Example: code 3 maps to
            // ManufacturerRangeFirst + 3.
            return EventType.ManufacturerRangeFirst + deviceEventType;
        }

        /// <summary>
        /// Returns a one-entry list for each type listed in the switch. Both eSYSALIOPwrOn and
        /// UnexpectedPowerOn use PowerOnData. Any other defined type gets an empty list, so no
        /// values are attached to it. A value outside the enum gets Unknown, so the data of an
        /// unrecognised device code is still kept.
        /// </summary>
        private static IList<EventValue> GetEventValueTypes(EventType eventType)
        {
            EventValue eventValueType;
            switch (eventType)
            {
                case EventType.eSYSALIOPwrOff:
                    eventValueType = EventValue.PowerOffData;
                    break;
                case EventType.eSYSALIOPwrOn:
                    eventValueType = EventValue.PowerOnData;
                    break;
                case EventType.LogDataError:
                    eventValueType = EventValue.LogDataErrorData;
                    break;
                case EventType.ShallowCompressionDepthAlert:
                    eventValueType = EventValue.ShallowCompressionDepthAlertData;
                    break;
                case EventType.HalfSecondPingPongAlert:
                    eventValueType = EventValue.HalfSecondPingPongAlertData;
                    break;
                case EventType.DeepCompressionDepthAlert:
                    eventValueType = EventValue.DeepCompressionDepthAlertData;
                    break;
                case EventType.HandsTooHighAlert:
                    eventValueType = EventValue.HandsTooHighAlertData;
                    break;
                case EventType.IncompletePressAlert:
                    eventValueType = EventValue.IncompletePressAlertData;
                    break;
                case EventType.CompressionRateAlert:
                    eventValueType = EventValue.CompressionRateAlertData;
                    break;
                case EventType.HandsTooLowAlert:
                    eventValueType = EventValue.HandsTooLowAlertData;
                    break;
                case EventType.PowerOnBeginTimeChange:
                    eventValueType = EventValue.PowerOnBeginTimeChangeData;
                    break;
                case EventType.PowerOffBeginTimeChange:
                    eventValueType = EventValue.PowerOffBeginTimeChangeData;
                    break;
                case EventType.ShortSessionTimeout:
                    eventValueType = EventValue.ShortSessionTimeoutData;
                    break;
                case EventType.UnexpectedPowerOn:
                    eventValueType = EventValue.PowerOnData;
                    break;
                case EventType.DeviceFault:
                    eventValueType = EventValue.DeviceFaultData;
                    break;
                case EventType.LowBatteryAlert:
                    eventValueType = EventValue.LowBatteryAlertData;
                    break;
                default:
                    if (Enum.IsDefined(typeof(EventType), eventType))
                    {
                        return new EventValue[] { };
                    }
                    else
                    {
                        eventValueType = EventValue.Unknown;
                    }
                    break;
            }
            return new[] { eventValueType };
        }

        private void ProcessLogSummary(LogSummary logSummary)
        {
            _trueCPRSummaries.Add(
                logSummary.GoodCompressionsPercent, logSummary.GoodRecoilsPercent, logSummary.AverageCompressionRate, 
                logSummary.ActiveDurationCompressionsPercent, logSummary.TotalSessionPoweredOnTime, 
                logSummary.SessionCompressions, logSummary.BatteryVoltage, logSummary.BatteryTemperature, 
                logSummary.MinTransmitterCurrentForXCoil, logSummary.MinTransmitterCurrentForYCoil, logSummary.MinTransmitterCurrentForZCoil, 
                logSummary.MaxTransmitterCurrentForXCoil, logSummary.MaxTransmitterCurrentForYCoil, logSummary.MaxTransmitterCurrentForZCoil, 
                logSummary.ChestpadTemperature, logSummary.ForceSensorZeroLevel, logSummary.TotalElapsedCompressionEventTime);

            // Session duration only tracks summaries that come before the system part. It restarts
            // from the summary's powered-on time, and later compressions add 0.025 s each to it.
            if (_sessionPartFound && !_systemPartFound)
            {
                if (!_compressionRecordFound)
                {
                    _firstCompressionRecordTime = logSummary.Timestamp;
                }
                _sessionDuration = logSummary.TotalSessionPoweredOnTime;
            }

            // Handle the possibility that the Compression Summary is the last record in the log
            if (_lastCompressionTick != 0 && _lastCompressionTick < SampleRateCompressionDepthHz)
            {
                ProcessLogCompression(LogCompression.CreateCompressionWithNoData(SampleRateCompressionDepthHz));
            }

            _lastCompressionTick = 0;
        }

        /// <summary>
        /// If ticks were skipped, recursion first writes one no-data sample for each missing tick,
        /// then writes this record. Example: last tick 5 and new tick 8 give samples for ticks 6, 7
        /// and 8. Each sample adds 1/40 s, that is 0.025 s, to the session duration.
        /// </summary>
        private void ProcessLogCompression(LogCompression logCompression)
        {
            if (logCompression.TicksSinceLastSummary > _lastCompressionTick + 1)
            {
                ProcessLogCompression(LogCompression.CreateCompressionWithNoData((byte)(logCompression.TicksSinceLastSummary-1)));
            }
            AddShortToStream(_streamCompressionDepth, logCompression.Depth);
            AddShortToStream(_streamForce, logCompression.Force);
            AddShortToStream(_streamHomeChestHeight, logCompression.ChestHeightHMethod);
            AddShortToStream(_streamXChestHeight, logCompression.ChestHeightXDimension);
            AddShortToStream(_streamStatusFlags, (short) logCompression.LogStatus);
            _lastCompressionTick = logCompression.TicksSinceLastSummary;
            _sessionDuration += .025;
            _compressionRecordFound = true;
            ++_compressionDepthSampleCount;
        }

        /// <summary>
        /// Writes the value as two single-byte writes in BitConverter's byte order, little-endian
        /// on common platforms. That makes one 2-byte record, matching the waveform sample size and
        /// RecordSizeStatusFlags.
        /// </summary>
        private static void AddShortToStream(IStream stream, short val)
        {
            var bytes = BitConverter.GetBytes(val);
            uint bytesWritten = 0;
            stream.RemoteWrite(ref bytes[0], 1, ref bytesWritten);
            stream.RemoteWrite(ref bytes[1], 1, ref bytesWritten);
        }
    }
}
