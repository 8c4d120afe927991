// Stands in for the interface IFilterAnnotations of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System;
using System.Collections;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IFilterAnnotations : IEnumerable
    {
        IFilterAnnotation Add(DateTime dateTime, string description);
        IFilterAnnotation AddBySampleNumber(int sampleNumber, int sampleRate, string description);
    }
}
