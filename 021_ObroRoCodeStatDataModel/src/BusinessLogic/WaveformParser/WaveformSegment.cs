namespace ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// A segment of a lead waveform.
    /// </summary>
    public abstract class WaveformSegment : IWaveformSegment
    {
        /// <summary>
        /// Specifies the area that this segment represents.
        /// </summary>
        private readonly SampleInterval _interval;

        /// <summary>
        /// The array of samples.
        /// </summary>
        private short[] _samples;

        /// <summary>
        /// The publicly visible readonly version of <see cref="_samples" />.
        /// </summary>
        private ReadOnlyCollection<short> _readOnlySamples;

        /// <summary>
        /// True, if the signal range has been calculated; false otherwise.
        /// </summary>
        private bool _signalRangeIsCalculated;

        /// <summary>
        /// Min Value of the signal.
        /// </summary>
        private short? _signalRangeMin;

        /// <summary>
        /// Max Value of the signal.
        /// </summary>
        private short? _signalRangeMax;

        /// <summary>
        /// Initializes a new instance of the <see cref="WaveformSegment" /> class.
        /// </summary>
        /// <param name="startSample">The index of the first sample.</param>
        /// <param name="numberOfSamples">Number of samples.</param>
        protected WaveformSegment(long startSample, long numberOfSamples)
        {
            // The interval is fixed at construction. Samples are loaded lazily on first access
            // through Samples, CopySamplesTo or IsSignalValid.
            _interval = new SampleInterval(startSample, numberOfSamples);
        }

        /// <summary>
        /// Gets the sample interval that this segment represents.
        /// </summary>
        public SampleInterval Interval
        {
            get
            {
                return _interval;
            }
        }

        /// <summary>
        /// Gets the samples.
        /// </summary>
        public ReadOnlyCollection<short> Samples
        {
            get
            {
                EnsureSamplesLoaded();
                return _readOnlySamples;
            }
        }

        /// <summary>
        /// Copies the specified number of samples from the <see cref="WaveformSegment" />'s samples to another array at the specified index.
        /// </summary>
        /// <param name="sourceIndex">The index into Samples to start copying at.</param>
        /// <param name="destinationArray">The destination for copied waveform values.</param>
        /// <param name="destinationIndex">The starting index for the waveform values in destinationArray.</param>
        /// <param name="length">The number of samples to copy.</param>
        public void CopySamplesTo(long sourceIndex, short[] destinationArray, long destinationIndex, long length)
        {
            EnsureSamplesLoaded();
            // sourceIndex is relative to this segment's first sample, not an absolute sample
            // number. Array.Copy throws if either range runs past its array.
            Array.Copy(_samples, sourceIndex, destinationArray, destinationIndex, length);
        }

        /// <summary>
        /// Determines whether the specified sample contains a valid value.
        /// </summary>
        /// <param name="sampleNumber">The sample to check.</param>
        /// <returns>True, if this sample is valid; false otherwise.</returns>
        public bool IsSignalValid(long sampleNumber)
        {
            // Converts an absolute sample number to an index into this segment. For example, with
            // start 1000, sample 1005 gives index 5.
            long sampleIndex = sampleNumber - _interval.StartSample;
            // Out-of-range numbers return false instead of throwing. The (int) cast is reached
            // only after the bounds checks pass.
            return sampleIndex >= 0 && sampleIndex < Samples.Count && Samples[(int)sampleIndex] != Constants.WaveformSampleValueInvalid;
        }

        /// <summary>
        /// Gets the minimum and maximum signal value.
        /// If all of the samples in this segment are invalid, then this will return <c>null</c>.
        /// </summary>
        /// <returns>The <see cref="SignalRange"/>.</returns>
        public SignalRange? TryGetSignalRange()
        {
            // The flag marks completion rather than the nullable fields, because a segment with no
            // valid samples leaves both fields null. That segment would otherwise be rescanned on
            // every call.
            if (!_signalRangeIsCalculated)
            {
                foreach (short sample in Samples)
                {
                    if (sample != Constants.WaveformSampleValueInvalid)
                    {
                        if (!_signalRangeMin.HasValue || _signalRangeMin.Value > sample)
                        {
                            _signalRangeMin = sample;
                        }
                        if (!_signalRangeMax.HasValue || _signalRangeMax.Value < sample)
                        {
                            _signalRangeMax = sample;
                        }
                    }
                }
                _signalRangeIsCalculated = true;
            }

            // Returns null for an empty or all-invalid segment. For example, samples {Invalid, 3,
            // -2} give a range of -2 to 3.
            return (_signalRangeMin == null || _signalRangeMax == null) ? (SignalRange?)null : new SignalRange(_signalRangeMin.Value, _signalRangeMax.Value);
        }

        /// <summary>
        /// Calls <see cref="LoadSamples()"/> if the <see cref="_samples"/> have not yet been loaded.
        /// </summary>
        private void EnsureSamplesLoaded()
        {
            // The wrapper is assigned last. If LoadSamples throws, nothing is cached and the next
            // access retries the load.
            if (_readOnlySamples != null)
            {
                return;
            }

            _samples = LoadSamples();
            // The wrapper shares the loaded array and exposes no way for callers to modify it.
            _readOnlySamples = new ReadOnlyCollection<short>(_samples);
        }

        /// <summary>
        /// Populates and returns the array with the appropriate data and invalid value where appropriate.
        /// </summary>
        /// <returns>An array of samples.</returns>
        protected abstract short[] LoadSamples();
    }
}
