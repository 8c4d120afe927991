// Stands in for the interface IEventTemplates of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
using System.Collections;

namespace ObroRo.Interop.ECGFilterLib
{
    /// <summary>
    /// The index is one-based.
    /// </summary>
    public interface IEventTemplates : IEnumerable
    {
        int Count { get; }
        IEventTemplate this[int index] { get; }
        IEventTemplate Add(int preEventSamples, int postEventSamples, int preResearchSamples, int postResearchSamples);
    }
}
