/*
 * Captures at construction which columns a CPR summary table in a report should show. Most flags
 * are read from the CPR configuration settings, while the depth, recoil and good-compression flags
 * come from the TrueCPR settings. It also exposes how many of these columns are visible as
 * VisibleColumnCount.
 */
using System;
using System.Linq;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportDataConfig
{
    /// <remarks>This class holds information how to print the compression summary table in an Report</remarks>
    internal class CPRSummaryTableConfig : ICPRSummaryTableConfiguration
    {
        /// <summary>
        /// Neither settings argument is null-checked; both are read here and not stored.
        /// </summary>
        internal CPRSummaryTableConfig(ICprConfigurationSettings cprConfiguration, ITrueCprConfigurationSettings trueCprConfiguration)
        {
            IsCompressionRateVisible = cprConfiguration.IsCompressionRateVisible;
            IsCompressionsMinuteVisible = cprConfiguration.IsCompressionsMinuteVisible;
            IsCompressionsRatioVisible = cprConfiguration.IsCompressionsRatioVisible;
            IsCPRRatioVisible = cprConfiguration.IsCPRRatioVisible;
            IsPromptedCPRRatioVisible = cprConfiguration.IsPromptedCPRRatioVisible;
            IsPromptedCompressionsRatioVisible = cprConfiguration.IsPromptedCompressionsRatioVisible;
            IsVentilationRateVisible = cprConfiguration.IsVentilationRateVisible;
            IsVentilationsMinuteVisible = cprConfiguration.IsVentilationsMinuteVisible;

            IsCompressionDepthVisible = trueCprConfiguration.IsCompressionDepthVisible;
            // Several properties take differently named settings; for example,
            // IsInTargetDepthCompressionsVisible comes from
            // IsCompressionDepthPercentageInTargetVisible.
            IsInTargetDepthCompressionsVisible = trueCprConfiguration.IsCompressionDepthPercentageInTargetVisible;
            IsFullRecoilCompressionsVisible = trueCprConfiguration.IsCompressionsWithFullRecoilVisible;
            IsGoodCompressionsVisible = trueCprConfiguration.IsGoodCompressionsVisible;
            // The longest pause flag comes from the CPR settings' SummaryLongestPauseVisible
            // member, not from the TrueCPR ones.
            IsLongestPauseVisible = cprConfiguration.SummaryLongestPauseVisible;

            // The array lists all thirteen visibility flags; a new column flag must be added here
            // as well, or VisibleColumnCount will leave it out.
            bool[] visibleColumns = new[] {IsCompressionDepthVisible,
                                           IsInTargetDepthCompressionsVisible,
                                           IsFullRecoilCompressionsVisible,
                                           IsGoodCompressionsVisible,
                                           IsVentilationsMinuteVisible,
                                           IsVentilationRateVisible,
                                           IsPromptedCompressionsRatioVisible,
                                           IsPromptedCPRRatioVisible,
                                           IsCPRRatioVisible,
                                           IsCompressionsRatioVisible,
                                           IsCompressionsMinuteVisible,
                                           IsCompressionRateVisible,
                                           IsLongestPauseVisible };

            // Counts the true entries; for example, if only compression rate and longest pause are
            // visible the count is 2, and with every flag false it is 0.
            VisibleColumnCount = visibleColumns.Where(it => it).Count();
        }

        /// <summary>
        /// Each flag is fixed at construction, so later changes to the settings objects are not
        /// reflected.
        /// </summary>
        public bool IsCompressionRateVisible { get; private set; }

        public bool IsCompressionsMinuteVisible { get; private set; }

        public bool IsCompressionsRatioVisible { get; private set; }

        public bool IsCPRRatioVisible { get; private set; }

        public bool IsPromptedCompressionsRatioVisible { get; private set; }

        public bool IsPromptedCPRRatioVisible { get; private set; }

        public bool IsVentilationRateVisible { get; private set; }

        public bool IsVentilationsMinuteVisible { get; private set; }

        public bool IsCompressionDepthVisible { get; private set; }

        public bool IsInTargetDepthCompressionsVisible { get; private set; }

        public bool IsFullRecoilCompressionsVisible { get; private set; }

        public bool IsGoodCompressionsVisible { get; private set; }

        public bool IsLongestPauseVisible { get; private set; }

        /// <summary>
        /// Number of visible columns among the thirteen flags above, from 0 to 13.
        /// </summary>
        public int VisibleColumnCount { get; private set; }
    }
}
