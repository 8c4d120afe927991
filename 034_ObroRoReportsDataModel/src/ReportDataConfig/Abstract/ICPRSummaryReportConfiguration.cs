/*
 * Settings read when drawing a CPR summary report: page orientation, per-gauge settings looked up
 * by GaugeType, table column visibility, a statistical parameter and the case-selection criteria.
 * GaugeType numbers its members from zero in declaration order, so inserting a member shifts every
 * later value.
 */
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.ReportsDataModel.ReportDataConfig.Abstract
{
    public enum GaugeType
    {
        CPRRatio = 0,

        PromptedCPRRatio,

        CompressionsRatio,

        PromptedCompressionsRatio,

        CompressionRate,

        CompressionsPerMin,

        VentilationRate,

        VentilationsPerMin,

        CompressionDepth,

        InTargetDepthCompressions,

        FullRecoilCompressions,

        GoodCompressions
    }

    /// <summary>
    /// The interface encapsulates gauge configuration.
    /// </summary>
    public interface ICPRSummaryGaugeConfiguration
    {
        bool IsVisible { get; }

        double MaxValue { get; }

        double MinValue { get; }

        bool IsGoalVisible { get; }

        /// <summary>
        /// The scale bounds are members separate from MinValue and MaxValue, so a gauge's drawn
        /// scale and its value range can differ.
        /// </summary>
        double MinScaleValue { get; }

        double MaxScaleValue { get; }

        double LabelInterval { get; }
    }

    public interface ICPRSummaryReportConfiguration
    {
        bool IsReportLandscaped { get; }

        /// <summary>
        /// Gauges are not exposed as properties; callers request one GaugeType at a time.
        /// </summary>
        ICPRSummaryGaugeConfiguration GetGaugeConfiguration(GaugeType gaugeType);

        ICPRSummaryTableConfiguration TablesConfiguration { get; }

        string SatatisticalParameter { get; }

        ICPRSummaryCriteria Criteria { get; }
    }
}
