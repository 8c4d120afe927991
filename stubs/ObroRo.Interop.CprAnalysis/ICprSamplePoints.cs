// Stand-in for ObroRo.Interop.CprAnalysis (interop of the native CPR analysis component): ICprSamplePoints.
using System;

namespace ObroRo.Interop.CprAnalysis
{
    /// <summary>
    /// Per-sample state (valid data, CPR prompted) of the impedance signal the analysis runs on.
    /// </summary>
    public interface ICprSamplePoints
    {
        int Count { get; }

        DateTime SampleZeroDateTime { get; set; }

        double RatePerSec { get; set; }

        void Add(bool valid, bool promptingForCpr);

        void GetValues(int sampleNumber, out bool valid, out bool promptingForCpr);
    }
}
