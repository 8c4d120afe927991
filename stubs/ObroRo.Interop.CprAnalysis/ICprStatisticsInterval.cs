// Stand-in for ObroRo.Interop.CprAnalysis (interop of the native CPR analysis component): ICprStatisticsInterval.
using System;

namespace ObroRo.Interop.CprAnalysis
{
    /// <summary>
    /// The figures of one interval (or of the whole report) computed by the statistical analysis.
    /// </summary>
    public interface ICprStatisticsInterval
    {
        DateTime StartTime { get; }

        DateTime EndTime { get; }

        DateTime CprStarted { get; }

        DateTime CprStopped { get; }

        int DisplayedNumber { get; }

        ICprStatisticsInterval_Type Type { get; }

        long StartEventRuntimeId { get; }

        long StopEventRuntimeId { get; }

        string ReasonCPRStopped { get; set; }

        string ResponsibleForCPR { get; set; }

        string Comments { get; set; }

        double TotalTimeValidSec { get; }

        double TotalTimeValidExSec { get; }

        double TotalTimeCprDuringValidSec { get; }

        double TotalTimePromptedCprSec { get; }

        double TotalTimeCprDuringPromptedCprSec { get; }

        double TotalTimeCompressionsDuringValidSec { get; }

        double TotalTimeCompressionsDuringPromptedCprSec { get; }

        double MedianCompressionRatePerMin { get; }

        double AverageCompressionRatePerMin { get; }

        double MedianVentilationRatePerMin { get; }

        double AverageVentilationRatePerMin { get; }

        int TotalCompressionCount { get; }

        double CompressionLongestPause { get; set; }

        int CompressionPauseCount { get; set; }

        int ShockCount { get; set; }

        bool AnyROSC { get; set; }

        short CompressionDepthMedian { get; set; }

        int TrueCPRCompressionCount { get; set; }

        int InTargetDepthCompressionCount { get; set; }

        int FullRecoilCompressionCount { get; set; }

        int GoodCompressionCount { get; set; }

        short AverageChestHeightHMethod { get; set; }

        short AverageChestHeightXDimension { get; set; }

        double AverageChestHeightRatioHMethod { get; set; }

        double AverageChestHeightRatioXDimension { get; set; }
    }
}
