// Stands in for the interface IWaveformSegment of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
using System;

namespace ObroRo.Interop.ECGFilterLib
{
    public interface IWaveformSegment
    {
        ILeadWaveform LeadWaveform { get; }
        int NumberOfSamples { get; }
        int StartSamplePosition { get; }

        /// <summary>
        /// Hands the filtered samples of the segment (a short array of NumberOfSamples) back.
        /// </summary>
        void PutBuffer(Array buffer);
    }
}
