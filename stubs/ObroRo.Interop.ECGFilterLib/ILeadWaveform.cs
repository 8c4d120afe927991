// Stands in for the interface ILeadWaveform of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
namespace ObroRo.Interop.ECGFilterLib
{
    public interface ILeadWaveform
    {
        int BaseLineCutoff { get; }
        int CountsPerUnit { get; }
        bool IsPrefilteredByDevice { get; }
        LeadEnum LeadID { get; }
        int LowPassCutoff { get; }
        int SampleRate { get; }
        IWaveformSegments WaveformSegments { get; }
    }
}
