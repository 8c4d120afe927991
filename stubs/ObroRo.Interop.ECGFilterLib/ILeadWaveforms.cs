// Stands in for the interface ILeadWaveforms of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
using System.Collections;

namespace ObroRo.Interop.ECGFilterLib
{
    /// <summary>
    /// The index is one-based.
    /// </summary>
    public interface ILeadWaveforms : IEnumerable
    {
        int Count { get; }
        ILeadWaveform this[int index] { get; }
        ILeadWaveform GetItemByLeadID(LeadEnum leadId);
    }
}
