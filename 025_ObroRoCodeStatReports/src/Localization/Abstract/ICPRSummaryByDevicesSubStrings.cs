/*
 * Header labels for a CPR summary grouped by device model, where most rate metrics have both a
 * HdrLabel and a per-minute unit label. ICPRSummaryIncidentsStrings declares the same column names
 * on its own, without inheriting from this interface, so a change here does not carry over there.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ICPRSummaryByDevicesSubStrings
    {
        string DeviceModelHdrLabel { get; }
        string CPRRatioHdrLabel { get; }
        string PromptedCPRRatioHdrLabel { get; }
        string CompressionRatioHdrLabel { get; }
        string PromptedCompressionRatioHdrLabel { get; }
        string CompressionRateHdrLabel { get; }
        string CompressionsPerMinHdrLabel { get; }
        string VentilationRateHdrLabel { get; }
        string VentilationsPerMinHdrLabel { get; }
        string CompressionDepthHdrLabel { get; }
        string InTargetDepthComprHdrLabel { get; }
        string FullRecoilComprHdrLabel { get; }
        string GoodComprHdrLabel { get; }
        string CPRSummaryLabel { get; }
   }
}
