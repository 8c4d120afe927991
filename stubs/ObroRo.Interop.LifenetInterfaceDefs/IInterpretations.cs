// Stands in for the interface IInterpretations of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System.Collections;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IInterpretations : IEnumerable
    {
        int Count { get; }
        string this[int index] { get; }
    }
}
