// Stands in for the interface IFilterAnnotation of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IFilterAnnotation
    {
        DateTime DateTime { get; }
        string Description { get; }
    }
}
