// Stand-in for ObroRo.Interop.CprAnalysis (interop of the native CPR analysis component): ICprStatisticsIntervals.
using System.Collections.Generic;

namespace ObroRo.Interop.CprAnalysis
{
    /// <summary>
    /// The intervals computed by the statistical analysis, and the figures of the whole report.
    /// The index is one-based.
    /// </summary>
    public interface ICprStatisticsIntervals : IEnumerable<ICprStatisticsInterval>
    {
        int Count { get; }

        ICprStatisticsInterval this[int index] { get; }

        ICprStatisticsInterval OverallStatistics { get; }
    }
}
