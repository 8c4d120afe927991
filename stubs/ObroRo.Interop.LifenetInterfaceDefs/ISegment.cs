// Stands in for the interface ISegment of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface ISegment
    {
        int AbsoluteSample { get; set; }
        int NumberOfSamples { get; set; }
        int StreamPosition { get; set; }
        int LengthInBytes { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
    }
}
