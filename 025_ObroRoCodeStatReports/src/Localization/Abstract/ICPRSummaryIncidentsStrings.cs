/*
 * Header labels for a per-incident CPR summary table. It has incident id and case start columns,
 * then device-model and CPR metric columns with the same names as in
 * ICPRSummaryByDevicesSubStrings. The final columns cover pauses, shocks, ROSC and edits.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ICPRSummaryIncidentsStrings
    {
        string IncidentIdHdrLabel { get; }
        string CaseStartHdrLabel { get; }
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
        /// <summary>
        /// None of the columns from here down, nor the incident id and case start columns, exist in
        /// ICPRSummaryByDevicesSubStrings.
        /// </summary>
        string LongestPauseHdrLabel { get; }
        string NumberOfShocksHdrLabel { get; }
        string AnyROSCHdrLabel { get; }
        string CPREditedLabelHdrLabel { get; }
    }
}
