// Stands in for the interface ILNDeviceLogs of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System.Collections;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface ILNDeviceLogs : IEnumerable
    {
        int Count { get; }
    }
}
