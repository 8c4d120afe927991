// Stand-in for ObroRo.Interop.CprAnalysis (interop of the native CPR analysis component): IStatisticalAnalysis.
// The engine behind it is licensed: it is only created through the licensed-object launcher, which refuses.
using System;

namespace ObroRo.Interop.CprAnalysis
{
    public interface IStatisticalAnalysis
    {
        int Version { get; }

        int ReportMode { get; set; }

        double CprPauseThresholdTimeSec { get; set; }

        double CompressionPauseThresholdTimeSec { get; set; }

        double CompressionsBoundaryOffsetTimeSec { get; set; }

        double MinCumulativeCprOrCompressionDetectedTimeSec { get; set; }

        double MinCumulativeVentilationTimeSec { get; set; }

        int MinSequentialCompressions { get; set; }

        ICprStatisticsIntervals CalculateEx(string recordId, ICprEvents cprEvents, ICprSamplePoints samplePoints, int intervalTimeSpan, DateTime validSignalEndTime);
    }
}
