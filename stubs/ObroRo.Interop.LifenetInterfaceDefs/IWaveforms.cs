// Stands in for the interface IWaveforms of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System.Collections;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IWaveforms : IEnumerable
    {
        int Count { get; }
        IWaveform this[int index] { get; }
        IWaveform Add(short leadId, short sampleSize, int countsPerUnit, int sampleRate, int baseLineCutoff, int lowPassCutoff, bool dataIsFiltered);
        bool FindLead(short leadId, out IWaveform waveform);
    }
}
