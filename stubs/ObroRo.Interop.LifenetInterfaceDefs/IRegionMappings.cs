// Stands in for the interface IRegionMappings of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System.Collections;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IRegionMappings : IEnumerable
    {
        IRegionMapping Add(int startSample, int numberOfSamples, short leadId, short regionNumber, short sequence);
        int Count { get; }
        IRegionMapping this[int index] { get; }
    }
}
