
/*
 * Read-only contract for CPR quality statistics. Each of its fifteen measures comes as a typed
 * value (double, or bool for AnyROSC) and a separate string member. Every measure except longest
 * pause, number of shocks and ROSC also has a gauge string with 25th and 75th percentile values.
 * IDeviceCPRStatisticsEntity extends this contract with a device model, and CPR summary report
 * data groups its statistics by that model.
 */
namespace ObroRo.ReportsDataModel.Entities.Abstract {
    public interface ICPRStatisticsEntity{
        double CPRRatio { get; }

        string CPRRatioString { get; }

        double PromptedCPRRatio { get; }

        string PromptedCPRRatioString { get; }

        double CompressionsRatio { get; }

        /// <summary>
        /// Here and in the prompted variant below, the string member is CompressionRatioString
        /// while the value is CompressionsRatio, so implementations and bindings must use each name
        /// exactly as written.
        /// </summary>
        string CompressionRatioString { get; }

        double PromptedCompressionsRatio { get; }

        string PromptedCompressionRatioString { get; }

        double CompressionRate { get; }

        string CompressionRateString { get; }

        double CompressionsPerMinute { get; }

        string CompressionsPerMinuteString { get; }

        double VentilationRate { get; }

        string VentilationRateString { get; }

        double VentilationsPerMinute { get; }

        string VentilationsPerMinuteString { get; }

        double CompressionDepth { get; }

        string CompressionDepthString { get; }

        double InTargetDepthCompressions { get; }

        string InTargetDepthCompressionsString { get; }

        double FullRecoilCompressions { get; }

        string FullRecoilCompressionsString { get; }

        double GoodCompressions { get; }

        string GoodCompressionsString { get; }

        double LongestPause { get; }

        string LongestPauseString { get; }

        /// <summary>
        /// The shock count is declared as a double like the rates and ratios, not as an integer.
        /// </summary>
        double NumberOfShocks { get; }

        string NumberOfShocksString { get; }

        /// <summary>
        /// AnyROSC is the only bool measure and has no gauge or percentile members.
        /// </summary>
        bool AnyROSC { get; }

        string AnyROSCString { get; }


        // gauge stings

        string CPRRatioGaugeString { get; }

        /// <summary>
        /// The CPRRatio percentile pair is spelled Pecentile, unlike every later pair, so code that
        /// binds these members by name must match each spelling as it stands.
        /// </summary>
        double CPRRatio25Pecentile { get; }

        double CPRRatio75Pecentile { get; }

        string PromptedCPRRatioGaugeString { get; }

        double PromptedCPRRatio25Percentile { get; }

        double PromptedCPRRatio75Percentile { get; }

        string CompressionsRatioGaugeString { get; }

        double CompressionsRatio25Percentile { get; }

        double CompressionsRatio75Percentile { get; }

        string PromptedCompressionsRatioGaugeString { get; }

        double PromptedCompressionsRatio25Percentile { get; }

        double PromptedCompressionsRatio75Percentile { get; }

        string CompressionRateGaugeString { get; }

        double CompressionRate25Percentile { get; }

        double CompressionRate75Percentile { get; }

        string CompressionsPerMinuteGaugeString { get; }

        double CompressionsPerMinute25Percentile { get; }

        double CompressionsPerMinute75Percentile { get; }

        string VentilationRateGaugeString { get; }

        double VentilationRate25Percentile { get; }

        double VentilationRate75Percentile { get; }

        string VentilationsPerMinuteGaugeString { get; }

        double VentilationsPerMinute25Percentile { get; }

        double VentilationsPerMinute75Percentile { get; }

        string CompressionDepthGaugeString { get; }

        double CompressionDepth25Percentile { get; }

        double CompressionDepth75Percentile { get; }

        string InTargetDepthCompressionsGaugeString { get; }

        double InTargetDepthCompressions25Percentile { get; }

        double InTargetDepthCompressions75Percentile { get; }

        string FullRecoilCompressionsGaugeString { get; }

        double FullRecoilCompressions25Percentile { get; }

        double FullRecoilCompressions75Percentile { get; }

        string GoodCompressionsGaugeString { get; }

        double GoodCompressions25Percentile { get; }

        double GoodCompressions75Percentile { get; }

        }
}
