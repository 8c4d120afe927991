/*
 * Read-only COM-visible interfaces for CPR statistics results. The period list and the interval
 * list are both IEnumerable, but they redeclare GetEnumerator, the indexer and Count with DispIds
 * so automation clients can enumerate and index them. Each list carries one overall statistics
 * object. Period items wrap an interval-statistics object, so both lists share the same
 * ICprStatistics shape. ITrueCprStatistics is a separate flat set of figures. Both statistics
 * shapes expose full-recoil figures as methods next to a Can... flag, not as properties.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.SDK.CaseModel;

namespace ObroRo.SDK.CPR.Statistics
{
    [Guid("F368751B-03D2-4229-BD18-2B344CDE52DA")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICprPeriodStatistics
    {
        DateTime CprStarted { get; }

        DateTime CprStopped { get; }

        string ResponsibleForCpr { get; }

        string ReasonCprStopped { get; }

        string Comments { get; }

        /// <summary>
        /// Each period holds a single interval-statistics object, so period and minute results
        /// expose their figures through the same type.
        /// </summary>
        IIntervalCprStatistics IntervalStatistics { get; }
    }


    [Guid("B5C6B30D-F564-42DC-8739-88BCA81B5A33")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface ICprPeriodStatisticsList : System.Collections.Generic.IEnumerable<ICprPeriodStatistics>
    {
        /// <summary>
        /// new hides the generic enumerator so COM sees a non-generic one. DispID.NewEnum marks it
        /// as the enumeration member, and MarshalAs Interface returns it as an interface pointer.
        /// </summary>
        [DispId((int)DispID.NewEnum)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new System.Collections.IEnumerator GetEnumerator();

        /// <summary>
        /// DispID.Value makes the indexer the default member for late-bound callers.
        /// </summary>
        [DispId((int)DispID.Value)]
        ICprPeriodStatistics this[int index] { get; }

        [DispId((int)DispID.Count)]
        int Count { get; }

        /// <summary>
        /// Overall statistics belong to the list as a whole, not to any single item.
        /// </summary>
        IOverallCprStatistics OverallCprStatistics { get; }
    }


    [Guid("7EB52DF7-8FAB-4D65-BD8D-7A495CEF5D18")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICprStatistics
    {
        /// <summary>
        /// Durations are TimeSpan, counts are uint, and rates, ratios and percents are double.
        /// </summary>
        TimeSpan TotalTimeValid { get; }

        TimeSpan TotalTimeValidEx { get; }

        TimeSpan TotalTimeCprDuringValid { get; }

        TimeSpan TotalTimePromptedCpr { get; }

        TimeSpan TotalTimeCprDuringPromptedCpr { get; }

        TimeSpan TotalTimeCompressionsDuringValid { get; }

        TimeSpan TotalTimeCompressionsDuringPromptedCpr { get; }

        double MedianCompressionRate { get; }

        double AverageCompressionRate { get; }

        double MedianVentilationRate { get; }

        double AverageVentilationRate { get; }

        uint CompressionCount { get; }

        /// <summary>
        /// These TrueCpr-prefixed counts sit in the same object as the general compression figures.
        /// </summary>
        uint TrueCprCompressionCount { get; }

        double TrueCprCompressionDepthMedianMm { get; }

        uint WithTargetDepthTrueCprCompressionCount { get; }

        uint GoodTrueCprCompressionCount { get; }

        double CprRatio { get; }

        double PromptedCprRatio { get; }

        double CompressionsRatio {get;}

        double PromptedCompressionsRatio { get; }

        double WithTargetDepthTrueCprCompressionPercent { get; }

        double GoodTrueCprCompressionPercent { get; }

        /// <summary>
        /// This flag sits beside the two full-recoil methods that follow, which are methods unlike
        /// the other figures here.
        /// </summary>
        bool CanGetFullRecoilTrueCprCompressionsStatistics { get; }

        uint GetFullRecoilTrueCprCompressionCount();

        double GetFullRecoilTrueCprCompressionPercent();
    }


    [Guid("D2803FD3-1F54-4798-A3A2-2C9E38656E56")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IIntervalCprStatistics
    {
        DateTime StartTime { get; }

        DateTime EndTime { get; }

        /// <summary>
        /// The 'displayed number' is the one which is shown in reports.
        /// </summary>
        int DisplayedNumber { get; }

        ICprStatistics CprStatistics { get; }

        /// <summary>
        /// Takes values from SdkCprStatisticsIntervalType: Regular, ExtraVeryFirst or
        /// ExtraVeryLast.
        /// </summary>
        SdkCprStatisticsIntervalType IntervalType { get; }
    }


    [Guid("1E581A86-6CF5-4B7F-B8C3-BB3EF6CD3156")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IIntervalCprStatisticsList : System.Collections.Generic.IEnumerable<IIntervalCprStatistics>
    {
        /// <summary>
        /// Redeclared with the same DispIds and marshaling as the period list, so both lists
        /// enumerate alike from COM.
        /// </summary>
        [DispId((int) DispID.NewEnum)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new System.Collections.IEnumerator GetEnumerator();

        [DispId((int) DispID.Value)]
        IIntervalCprStatistics this[int index] { get; }

        [DispId((int) DispID.Count)]
        int Count { get; }

        /// <summary>
        /// As with the period list, the overall figures hang off the list, not off each interval.
        /// </summary>
        IOverallCprStatistics OverallCprStatistics { get; }
    }


    [Guid("02B0EC60-F342-4B45-8C6A-152E20114277")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOverallCprStatistics
    {
        /// <summary>
        /// Summarizes pauses, shocks and ROSC, and also holds an aggregated ICprStatistics.
        /// </summary>
        TimeSpan LongestPause { get; }
        uint LongPauseCount { get; }
        uint ShockCount { get; }
        bool AnyROSC { get; }
        ICprStatistics CprStatistics { get; }
    }


    /// <summary>
    /// Not derived from ICprStatistics. Depth figures carry an Mm suffix, and the first quartile,
    /// median and third quartile are each given separately.
    /// </summary>
    [Guid("B0069D9B-A1C8-4D8B-93BF-7D52179A6DE6")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITrueCprStatistics
    {
        TimeSpan CompressionsDuration { get; }
        TimeSpan CompressionPausesDuration { get; }
        uint CompressionCount { get; }
        uint GoodCompressionCount { get; }
        TimeSpan LongestPause { get; }
        uint LongPauseCount { get; }
        TimeSpan LongestIntervalWithoutGoodCompression { get; }
        double CompressionDepthFirstQuartileMm { get; }
        double CompressionDepthMedianMm { get; }
        double CompressionDepthThirdQuartileMm { get; }
        uint WithTargetDepthCompressionCount { get; }
        uint TooShallowCompressionCount { get; }
        uint TooDeepCompressionCount { get; }
        double MedianCompressionRate { get; }
        uint WithTargetRateCompressionCount { get; }
        uint TooSlowCompressionCount { get; }
        uint TooFastCompressionCount { get; }
        double CompressionsRatio { get; }

        /// <summary>
        /// Each percent property here has a count property of matching name above.
        /// </summary>
        double GoodCompressionPercent { get; }
        double WithTargetDepthCompressionPercent { get; }
        double TooShallowCompressionPercent { get; }
        double TooDeepCompressionPercent { get; }
        double WithTargetRateCompressionPercent { get; }
        double TooSlowCompressionPercent { get; }
        double TooFastCompressionPercent { get; }
        /// <summary>
        /// Gates the two full-recoil methods below, in the same way as the flag on ICprStatistics.
        /// </summary>
        bool CanGetFullRecoilCompressionsStatistics { get; }
        uint GetFullRecoilCompressionCount();
        double GetFullRecoilCompressionPercent();
    }
}
