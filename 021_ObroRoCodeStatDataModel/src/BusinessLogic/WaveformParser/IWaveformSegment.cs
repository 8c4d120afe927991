namespace ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser
{
    using ObroRo.CodeStatDataModel.Entities.Enumerations;
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Defines the generic interface to the attached Waveform.
    /// </summary>
    public interface IWaveformSegment
    {
        /// <summary>
        /// Represents the interval between samples. For a continuous waveform such as Brush Waveform,
        /// the this represents the sample interval between samples in the waveform.
        /// </summary>
        SampleInterval Interval { get; }

        /// <summary>
        /// Provides the actual ECG Data samples in this Waveform Segment.
        /// </summary>
        ReadOnlyCollection<Int16> Samples { get; }

        /// <summary>
        /// Copies the content consecutive samples from the segment to destination array.
        /// </summary>
        /// <param name="sourceIndex">First sample from the segment to be copied.</param>
        /// <param name="destinationArray">Array to which total number of samples from the segment is being copied.</param>
        /// <param name="destinationIndex">First index of the destination array to be overwritten.</param>
        /// <param name="length">Number of samples to be copied.</param>
        void CopySamplesTo(
            Int64 sourceIndex,
            Int16[] destinationArray,
            Int64 destinationIndex,
            Int64 length);

        /// <summary>
        /// Returns whether the signal at <paramref name="sampleNumber"/> is not corrupted, nor missing.
        /// </summary>
        Boolean IsSignalValid(
            Int64 sampleNumber);

        /// <summary>
        /// Returns the minimum and maximum signal values as <see cref="Nullable{SignalRange}"/>. In case of Corruped Segment, this returns null value.
        /// </summary>
        /// <returns></returns>
        SignalRange? TryGetSignalRange();
    }
}
