// Stands in for the interface IEventTemplate of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
namespace ObroRo.Interop.ECGFilterLib
{
    public interface IEventTemplate
    {
        int PreEventSamples { get; set; }
        int PostEventSamples { get; set; }
        int PreResearchSamples { get; set; }
        int PostResearchSamples { get; set; }
    }
}
