using System;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    /// <summary>
    /// Represents the immutable sample interval structure.
    /// The sample interval is the most compact means for waveformEntity sample position indication because
    /// of various differences in sample rates, device even to UTC time conversions, device sampling shifts
    /// and so on.
    /// Despite the fact that the sample interval logically represents the half-open interval [startSampleNumber, endSampleNumber),
    /// the interval is internally kept as a half-closed interval to improve efficiency (energy and speed) for some kind of operations.
    /// Despite the fact that the structure supports negative start sample number values, any interval with a negative start sample
    /// value is meaningless - such negative value can be used solely for non-accurate temporary calculations or be introduced
    /// as a result of erroneous (tolerant) operations.
    /// </summary>
    public struct SampleInterval
    {
        /// <summary>
        /// Initializes a new instance of the structure with the specified start sample value and sample count value.
        /// </summary>
        /// <param name="startSample">The beginning sample number value of the interval.</param>
        /// <param name="sampleCount">The number of all the samples held in the interval.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown if the count of samples is negative.</exception>
        public SampleInterval(long startSample, long sampleCount) : this()
        {
            // A count of zero is allowed and makes an empty interval. A negative start is not
            // rejected.
            if (sampleCount < 0)
            {
                throw new ArgumentOutOfRangeException("sampleCount");
            }

            StartSample = startSample;
            SampleCount = sampleCount;
        }

        /// <summary>
        /// Gets the necessary less sample value of the interval.
        /// If the sample count is 0 (zero), start sample value is meaningless because it refers to no any sample within
        /// the interval.
        /// </summary>
        public long StartSample { get; private set; }

        /// <summary>
        /// Gets the necessary greater sample value of the interval.
        /// If the sample count is 0 (zero), end sample value is meaningless because it refers to no any sample
        /// within the interval.
        /// </summary>
        public long EndSample
        {
            // Inclusive end. [10, 3] covers 10..12, and an empty interval gives StartSample − 1.
            get { return StartSample + SampleCount - 1; }
        }

        /// <summary>
        /// Gets the number of samples held in the interval.
        /// </summary>
        public long SampleCount { get; private set; }

        /// <summary>
        /// Determines whether the specified sample number lies in the interval bounds.
        /// </summary>
        /// <param name="sampleNumber">The sample number value to check.</param>
        /// <returns>A value indicating whether the specified sample number lies in the interval bounds (true)
        /// or not (false).</returns>
        public bool Contains(long sampleNumber)
        {
            long relativeSampleNumber = sampleNumber - StartSample;
            // An empty interval contains no sample.
            return (relativeSampleNumber >= 0) && (relativeSampleNumber < SampleCount);
        }

        /// <summary>
        /// Determines whether this structure instance intersects the specified sample interval.
        /// </summary>
        /// <param name="interval">The sample interval to check.</param>
        /// <returns>A value indicating whether the current interval intersects the specified one
        /// (true) or not (false).</returns>
        public bool Intersects(SampleInterval interval)
        {
            // Inclusive bounds: [10, 5] (10..14) and [14, 3] (14..16) intersect because they share
            // sample 14.
            return (StartSample <= interval.EndSample) && (interval.StartSample <= EndSample);
        }

        /// <summary>
        /// Finds an intersection of the interval with the specified sample interval and returns the result of the
        /// operation.
        /// </summary>
        /// <param name="interval">The second sample interval.</param>
        /// <returns>The calculated interval as the result of the intersection operation.</returns>
        public SampleInterval? FindIntersection(SampleInterval interval)
        {
            // Example: [10, 5] and [12, 10] give start 12 and count min(14, 21) − 12 + 1 = 3, so
            // [12, 3].
            var necessaryStartSample = Math.Max(StartSample, interval.StartSample);
            var sampleCountValue = Math.Min(EndSample, interval.EndSample) - necessaryStartSample + 1;

            // Null rather than an empty interval when nothing overlaps.
            return sampleCountValue <= 0 ? (SampleInterval?)null : new SampleInterval(necessaryStartSample, sampleCountValue);
        }

        /// <summary>
        /// Outputs the string representation of the structure.
        /// The sample interval [startSampleNumber, endSampleNumber) is presented as a half-closed in performance reasons
        /// (startSampleNumber, SampleCount), where SampleCount - 1 = endSampleNumber - startSampleNumber.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Prints start and count, not the end sample.
            return string.Format("[{0}, {1}]", StartSample, SampleCount);
        }
    }
}
