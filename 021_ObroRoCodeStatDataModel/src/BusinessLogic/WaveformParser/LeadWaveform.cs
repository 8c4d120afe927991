using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser
{
    /// <summary>
    /// One lead's waveform, with sample 0 at power-on time. Converts between sample numbers,
    /// offsets from power-on and device time.
    /// </summary>
    public class LeadWaveform
    {
        readonly DateTime _powerOnDeviceTime;
        readonly LeadId _leadId;
        readonly double _sampleRateHz;
        readonly int _countsPerUnit;
        readonly ReadOnlyCollection<IWaveformSegment> _segments;

        bool _signalRangeIsCalculated;
        short? _signalRangeMin;
        short? _signalRangeMax;

        public LeadWaveform(IDeviceEpisode deviceEpisode, LeadId leadId)
        {
            if (deviceEpisode == null) throw new ArgumentNullException("deviceEpisode");

            _leadId = leadId;
            _powerOnDeviceTime = deviceEpisode.Report().PowerOnDateTime;

            IWaveform waveform;
            if (deviceEpisode.Report().Waveforms().FindLead((short)_leadId, out waveform))
            {
                // The stored rate is divided by 1000 to get Hz. For example, 250000 gives 250.0.
                _sampleRateHz = waveform.SampleRate / 1000.0;
                _countsPerUnit = waveform.CountsPerUnit;
                // Segments are sorted by start sample, and TryFindSegment returns the first one
                // containing the sample.
                _segments = waveform.Segments()
                    .Cast<ISegment>()
                    .Select(s => new DeviceEpisodeWaveformSegment(waveform, s) as IWaveformSegment)
                    .OrderBy(s => s.Interval.StartSample)
                    .ToList()
                    .AsReadOnly();
            }
            else
            {
                // A missing lead leaves no segments and a rate of 0, so IsSignalValid always
                // returns false.
                _segments = new List<IWaveformSegment>().AsReadOnly();
            }
        }

        public LeadWaveform(DateTime powerOnDeviceTime, LeadId leadId, double sampleRateHz, int countsPerUnit, IEnumerable<IWaveformSegment> segments)
        {
            if (segments == null) throw new ArgumentNullException("segments");

            _powerOnDeviceTime = powerOnDeviceTime;
            _leadId = leadId;
            _sampleRateHz = sampleRateHz;
            _countsPerUnit = countsPerUnit;

            // Segments are kept in the order given, without sorting.
            _segments = new ReadOnlyCollection<IWaveformSegment>(segments.ToArray());
        }

        /// <summary>
        /// Returns null when no segment contains the sample.
        /// </summary>
        IWaveformSegment TryFindSegment(long sampleNumber)
        {
            return Segments.FirstOrDefault(s => s.Interval.Contains(sampleNumber));
        }

        public LeadId LeadId
        {
            get { return _leadId; }
        }

        public double SampleRateHz
        {
            get { return _sampleRateHz; }
        }

        public int CountsPerUnit
        {
            get { return _countsPerUnit; }
        }

        public DateTime PowerOnDeviceTime
        {
            get { return _powerOnDeviceTime; }
        }

        public ReadOnlyCollection<IWaveformSegment> Segments
        {
            get { return _segments; }
        }

        public bool IsSignalValid(long sampleNumber)
        {
            var segment = TryFindSegment(sampleNumber);

            return segment != null && segment.IsSignalValid(sampleNumber);
        }

        public bool IsSignalValid(TimeSpan offsetFromPowerOn)
        {
            return IsSignalValid(OffsetFromPowerOnToSampleNumber(offsetFromPowerOn));
        }

        public bool IsSignalValid(DateTime deviceTime)
        {
            return IsSignalValid(DeviceTimeToSampleNumber(deviceTime));
        }

        public SignalRange? TryGetSignalRange()
        {
            // Computed once and cached. The segment list is read-only, so the cache stays valid.
            if (!_signalRangeIsCalculated)
            {
                foreach (var seg in Segments)
                {
                    var range = seg.TryGetSignalRange();

                    if (range != null)
                    {
                        // Min and max may come from different segments. Segments with no range are
                        // skipped.
                        if (!_signalRangeMin.HasValue || _signalRangeMin.Value > range.Value.MinValue)
                            _signalRangeMin = range.Value.MinValue;
                        if (!_signalRangeMax.HasValue || _signalRangeMax.Value < range.Value.MaxValue)
                            _signalRangeMax = range.Value.MaxValue;
                    }
                }
                _signalRangeIsCalculated = true;
            }

            // Returns null when no segment reports a range.
            if (_signalRangeMin.HasValue && _signalRangeMax.HasValue)
                return new SignalRange(_signalRangeMin.Value, _signalRangeMax.Value);
            return null;
        }

        /// <summary>
        /// Converts the given time span to sample count value.
        /// NOTE: The sample count value can refer to the sample interval half-open [startSampleNumber, endSampleNumber),
        /// so the sample at the endSampleNumber doesn't belong to the interval.
        /// </summary>
        /// <param name="ts">The time span to convert.</param>
        /// <returns>The sample count value.</returns>        
        public long TimeSpanToSampleCount(TimeSpan ts)
        {
            // Rounds to the nearest sample by adding 0.5 and truncating. At 250 Hz, 10 ms gives
            // 2.5 + 0.5 = 3. Truncation goes toward zero, so −10 ms gives −2.
            return (long)(ts.TotalSeconds * _sampleRateHz + 0.5);
        }

        /// <summary>
        /// Converts the given sample count value to a time span value.
        /// NOTE: The sample count value can refer to the sample interval half-open [startSampleNumber, endSampleNumber),
        /// so the sample at the endSampleNumber doesn't belong to the interval.
        /// </summary>
        /// <param name="sampleCount">The sample count value to convert.</param>
        /// <returns>The time span value.</returns>        
        public TimeSpan SampleCountToTimeSpan(long sampleCount)
        {
            // No rounding here: 3 samples at 250 Hz give 12 ms.
            return TimeSpan.FromSeconds(sampleCount / _sampleRateHz);
        }

        /// <summary>
        /// Calculate the sample number by the offset value from the power on time.
        /// </summary>
        /// <param name="offset">The offset from the power on mark.</param>
        /// <returns>The calculated sample number.</returns>
        public long OffsetFromPowerOnToSampleNumber(TimeSpan offset)
        {
            return TimeSpanToSampleCount(offset);
        }

        /// <summary>
        /// Calculate the offset from the power on time by the sample number.
        /// </summary>
        /// <param name="sampleNumber">The sample number.</param>
        /// <returns>The calculated offset value.</returns>
        public TimeSpan SampleNumberToOffsetFromPowerOn(long sampleNumber)
        {
            return SampleCountToTimeSpan(sampleNumber);
        }

        /// <summary>
        /// Calculate the sample number by the device DateTime.
        /// </summary>
        /// <param name="time">The device time.</param>
        /// <returns>The calculated sample number.</returns>
        public long DeviceTimeToSampleNumber(DateTime time)
        {
            // The round trip is not exact. At 250 Hz, 1.002 s after power-on becomes sample 251,
            // which converts back to 1.004 s.
            return OffsetFromPowerOnToSampleNumber(time - PowerOnDeviceTime);
        }

        /// <summary>
        /// Calculate the device DateTime by the sample number. 
        /// </summary>
        /// <param name="sampleNumber">The sample number.</param>
        /// <returns>The calculated device DateTime.</returns>
        public DateTime SampleNumberToDeviceTime(long sampleNumber)
        {
            return PowerOnDeviceTime + SampleNumberToOffsetFromPowerOn(sampleNumber);
        }

        /// <summary>
        /// Convert the given device time interval to the sample interval.
        /// </summary>
        /// <param name="interval">The device time interval to convert.</param>
        /// <returns>The sample interval.</returns>        
        public SampleInterval TimeIntervalToSampleInterval(TimeInterval interval)
        {
            // Start and count are rounded separately, so the end sample can differ by one from the
            // rounded end time.
            return new SampleInterval(DeviceTimeToSampleNumber(interval.StartTime),
                TimeSpanToSampleCount(interval.Duration));
        }

        /// <summary>
        /// Convert the given sample interval to the device time interval.
        /// </summary>
        /// <param name="interval">The sample interval to convert.</param>
        /// <returns>The device time interval.</returns>        
        public TimeInterval SampleIntervalToTimeInterval(SampleInterval interval)
        {
            return new TimeInterval(SampleNumberToDeviceTime(interval.StartSample),
                SampleCountToTimeSpan(interval.SampleCount));
        }
    }
}
