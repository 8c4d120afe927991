// Stands in for the interface IEventTemplates of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System.Collections;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IEventTemplates : IEnumerable
    {
        IEventTemplate Add(int preEventSamples, int postEventSamples, int preResearchSamples, int postResearchSamples);
        int Count { get; }
    }
}
