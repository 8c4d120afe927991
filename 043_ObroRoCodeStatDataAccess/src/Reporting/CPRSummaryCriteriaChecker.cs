/*
 * Decides whether a case's CPR statistics pass the summary criteria chosen for a report. The
 * constructor keeps the criteria and fetches two groups of configured limits from the
 * application-wide configuration service, holding them in fields. IsMatch picks a branch by the
 * criteria's case filter. For the two criteria-based filters it runs CheckStatisticValues, which
 * tests each statistic selected in the flags against its configured range through IsValueSatisfy.
 */
using System;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStatDataAccess.Reporting
{
    public class CPRSummaryCriteriaChecker
    {
        private readonly ICPRSummaryCriteria _criteria;

        /// <summary>
        /// Limits for the ratio and rate statistics, from CPR ratio through ventilations per
        /// minute.
        /// </summary>
        private readonly ICprConfigurationSettings _cprSettings;

        /// <summary>
        /// Limits for compression depth, in-target depth, good compressions and full recoil.
        /// </summary>
        private readonly ITrueCprConfigurationSettings _trueCprSettings;

        public CPRSummaryCriteriaChecker(ICPRSummaryCriteria criteria)
        {
            if (criteria == null)
            {
                throw new ArgumentNullException("criteria");
            }

            _criteria = criteria;

            // Both settings lookups run here, so the configuration service must be registered
            // before a checker is created. The same lookup path is walked once per settings group.
            _cprSettings = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration; 
            _trueCprSettings=  ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration; 
        }

        public bool IsMatch(ICPRStatisticsEntity statistics)
        {
            // All and WithoutCPR accept every statistics object without reading it, so statistics
            // is only read for the two criteria filters.
            switch (_criteria.CaseFilter)
            {
                case CPRSummaryCaseFilter.All:
                case CPRSummaryCaseFilter.WithoutCPR:
                    return true;
                case CPRSummaryCaseFilter.MatchCriteria:
                    return CheckStatisticValues(statistics, _criteria.StatisticsToEvaluate);

                case CPRSummaryCaseFilter.DoNotMatchCriteria:
                    // A case passes this filter if at least one selected statistic is NaN or out
                    // of range. With no statistic flag set, CheckStatisticValues returns true, so
                    // this filter then rejects every case.
                    return !CheckStatisticValues(statistics, _criteria.StatisticsToEvaluate);

                default:
                    // Any filter value other than the four handled above throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Combines the selected statistics with AND: every flag set in statisticsToEvaluate must
        /// pass its range check. The first failure returns false without checking the rest, and no
        /// flags at all gives true. For example, with CPRRatio and CompressionRate selected, a CPR
        /// ratio in range but a compression rate above its maximum gives false.
        /// </summary>
        private bool CheckStatisticValues(ICPRStatisticsEntity statistics, StatisticsToEvaluate statisticsToEvaluate)
        {
            if ((statisticsToEvaluate & StatisticsToEvaluate.CPRRatio) == StatisticsToEvaluate.CPRRatio)
            {
                if (!IsValueSatisfy(statistics.CPRRatio, _cprSettings.CPRRatioMin, _cprSettings.CPRRatioMax))
                {
                    return false;
                }
            }

            if ((statisticsToEvaluate & StatisticsToEvaluate.PromptedCPRRatio) == StatisticsToEvaluate.PromptedCPRRatio)
            {
                if (!IsValueSatisfy(statistics.PromptedCPRRatio, _cprSettings.PromptedCPRRatioMin, _cprSettings.PromptedCPRRatioMax))
                {
                    return false;
                }
            }

            if ((statisticsToEvaluate & StatisticsToEvaluate.CompressionsRatio) == StatisticsToEvaluate.CompressionsRatio)
            {
                if (!IsValueSatisfy(statistics.CompressionsRatio, _cprSettings.CompressionsRatioMin, _cprSettings.CompressionsRatioMax))
                {
                    return false;
                }
            }

            if ((statisticsToEvaluate & StatisticsToEvaluate.PromptedCompressionsRatio) == StatisticsToEvaluate.PromptedCompressionsRatio)
            {
                if (!IsValueSatisfy(statistics.PromptedCompressionsRatio, _cprSettings.PromptedCompressionsRatioMin, _cprSettings.PromptedCompressionsRatioMax))
                {
                    return false;
                }
            }

            if ((statisticsToEvaluate & StatisticsToEvaluate.CompressionRate) == StatisticsToEvaluate.CompressionRate)
            {
                if (!IsValueSatisfy(statistics.CompressionRate, _cprSettings.CompressionRateMin, _cprSettings.CompressionRateMax))
                {
                    return false;
                }
            }

            if ((statisticsToEvaluate & StatisticsToEvaluate.CompressionsPerMinute) == StatisticsToEvaluate.CompressionsPerMinute)
            {
                if (!IsValueSatisfy(statistics.CompressionsPerMinute, _cprSettings.CompressionsMinuteMin, _cprSettings.CompressionsMinuteMax))
                {
                    return false;
                }
            }

            if ((statisticsToEvaluate & StatisticsToEvaluate.VentilationRate) == StatisticsToEvaluate.VentilationRate)
            {
                if (!IsValueSatisfy(statistics.VentilationRate, _cprSettings.VentilationRateMin, _cprSettings.VentilationRateMax))
                {
                    return false;
                }
            }

            if ((statisticsToEvaluate & StatisticsToEvaluate.VentilationsPerMinute) == StatisticsToEvaluate.VentilationsPerMinute)
            {
                if (!IsValueSatisfy(statistics.VentilationsPerMinute, _cprSettings.VentilationsMinuteMin, _cprSettings.VentilationsMinuteMax))
                {
                    return false;
                }
            }

            // From here on the limits come from the true CPR settings instead of the general CPR
            // settings.
            if ((statisticsToEvaluate & StatisticsToEvaluate.CompressionDepth) == StatisticsToEvaluate.CompressionDepth)
            {
                if (!IsValueSatisfy(statistics.CompressionDepth, _trueCprSettings.CompressionDepthMin, _trueCprSettings.CompressionDepthMax))
                {
                    return false;
                }
            }

            // The in-target depth flag compares InTargetDepthCompressions with the
            // percentage-in-target limits.
            if ((statisticsToEvaluate & StatisticsToEvaluate.ComressionDepthInTarget) == StatisticsToEvaluate.ComressionDepthInTarget)
            {
                if (!IsValueSatisfy(statistics.InTargetDepthCompressions, _trueCprSettings.CompressionDepthPercentageInTargetMin, _trueCprSettings.CompressionDepthPercentageInTargetMax))
                {
                    return false;
                }
            }

            if ((statisticsToEvaluate &  StatisticsToEvaluate.GoodCompressions) ==  StatisticsToEvaluate.GoodCompressions)
            {
                if (!IsValueSatisfy(statistics.GoodCompressions, _trueCprSettings.GoodCompressionsMin, _trueCprSettings.GoodCompressionsMax))
                {
                    return false;
                }
            }

            if ((statisticsToEvaluate &  StatisticsToEvaluate.CompressionsWithFullRecoil) ==  StatisticsToEvaluate.CompressionsWithFullRecoil)
            {
                if (!IsValueSatisfy(statistics.FullRecoilCompressions, _trueCprSettings.CompressionsWithFullRecoilMin, _trueCprSettings.CompressionsWithFullRecoilMax))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Bounds are inclusive. NaN is rejected explicitly, since both comparisons are false for
        /// NaN and it would otherwise pass. With min 100 and max 120, both 100 and 120 pass, while
        /// 99.9 and 120.5 fail.
        /// </summary>
        private static bool IsValueSatisfy(double value, double minValue, double maxValue)
        {
            if (double.IsNaN(value) || value < minValue || value > maxValue)
            {
                return false;
            }

            return true;
        }
    }
}
