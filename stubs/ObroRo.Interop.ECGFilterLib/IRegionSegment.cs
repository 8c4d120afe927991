// Stands in for the interface IRegionSegment of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
namespace ObroRo.Interop.ECGFilterLib
{
    public interface IRegionSegment
    {
        LeadEnum LeadID { get; }

        /// <summary>
        /// One-based index into the lead's waveform segments.
        /// </summary>
        int WaveformSegmentIndex { get; }
    }
}
