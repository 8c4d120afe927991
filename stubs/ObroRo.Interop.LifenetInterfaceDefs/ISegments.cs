// Stands in for the interface ISegments of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System;
using System.Collections;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface ISegments : IEnumerable
    {
        int Count { get; }
        ISegment this[int index] { get; }
        ISegment Add(int absoluteSample, int numberOfSamples, int streamPosition, int lengthInBytes, DateTime startDate, DateTime endDate);
        bool FindSegmentBySample(int sampleNumber, ref ISegment segment);
    }
}
