/*
 * Builds the display settings for one CPR summary gauge from the CPR and TrueCPR configuration
 * settings. The constructor switches on the gauge type and fills the same seven values every time:
 * visibility, goal limits, goal visibility, scale bounds and label interval. The first eight gauge
 * types read cprConfiguration and its CprConfigurationHelper. The last four read
 * trueCprConfiguration and its TrueCprConfigurationHelper. Only compression depth goes through
 * unit conversion, so measurementUnits matters only for that gauge. The result is immutable once
 * the constructor returns.
 */
using System;
using System.ComponentModel;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Templates;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportDataConfig
{
    public class CPRSummaryGaugeConfig : ICPRSummaryGaugeConfiguration
    {
        /// <summary>
        /// Only the settings object for the chosen gauge is dereferenced, so the other object is
        /// never read for that gauge type.
        /// </summary>
        internal CPRSummaryGaugeConfig(GaugeType gaugeType, ICprConfigurationSettings cprConfiguration, ITrueCprConfigurationSettings trueCprConfiguration, IMeasurementUnits measurementUnits)
        {
            // Every case sets all seven properties before break, so a new case must do the same or
            // the missing values stay at false or 0.
            switch (gaugeType)
            {
                // MinValue and MaxValue come straight from the stored settings, while the scale
                // bounds come from the helper's Lower and Upper values.
                case GaugeType.CompressionRate:
                    IsVisible = cprConfiguration.IsCompressionRateGaugeVisible;
                    MaxValue = cprConfiguration.CompressionRateMax;
                    MinValue = cprConfiguration.CompressionRateMin;
                    IsGoalVisible = cprConfiguration.IsCompressionRateGoalVisible;
                    MinScaleValue = cprConfiguration.CprConfigurationHelper.CompressionRateLower;
                    MaxScaleValue = cprConfiguration.CprConfigurationHelper.CompressionRateUpper;
                    // The spacing between labels grows with the scale's upper bound: an upper of
                    // 120 gives 40, while 100 or less gives 20, because the test is strictly
                    // greater than.
                    LabelInterval = cprConfiguration.CprConfigurationHelper.CompressionRateUpper > 100 ? 40 : 20;                    
                    break;
                // Same pattern as compression rate, with the minute-based settings and the same
                // 40/20 interval rule.
                case GaugeType.CompressionsPerMin:
                    IsVisible = cprConfiguration.IsCompressionsMinuteGaugeVisible;
                    MinValue = cprConfiguration.CompressionsMinuteMin;
                    MaxValue = cprConfiguration.CompressionsMinuteMax;
                    IsGoalVisible = cprConfiguration.IsCompressionsMinuteGoalVisible;
                    MinScaleValue = cprConfiguration.CprConfigurationHelper.CompressionsMinuteLower;
                    MaxScaleValue = cprConfiguration.CprConfigurationHelper.CompressionsMinuteUpper;
                    LabelInterval = cprConfiguration.CprConfigurationHelper.CompressionsMinuteUpper > 100 ? 40 : 20;
                    break;
                // The limits are copied as stored with no rounding; only the depth gauge rounds.
                case GaugeType.CompressionsRatio:
                    IsVisible = cprConfiguration.IsCompressionsRatioGaugeVisible;
                    MaxValue = cprConfiguration.CompressionsRatioMax;
                    MinValue = cprConfiguration.CompressionsRatioMin;
                    IsGoalVisible = cprConfiguration.IsCompressionsRatioGoalVisible;
                    MinScaleValue = cprConfiguration.CprConfigurationHelper.CompressionsRatioLower;
                    MaxScaleValue = cprConfiguration.CprConfigurationHelper.CompressionsRatioUpper;
                    LabelInterval = cprConfiguration.CprConfigurationHelper.CompressionsRatioUpper > 100 ? 40 : 20;
                    break;
                // The interval again depends only on the helper's upper bound, not on the goal
                // limits.
                case GaugeType.CPRRatio:
                    IsVisible = cprConfiguration.IsCPRRatioGaugeVisible;
                    MinValue = cprConfiguration.CPRRatioMin;
                    MaxValue = cprConfiguration.CPRRatioMax;
                    IsGoalVisible = cprConfiguration.IsCPRRatioGoalVisible;
                    MinScaleValue = cprConfiguration.CprConfigurationHelper.CPRRatioLower;
                    MaxScaleValue = cprConfiguration.CprConfigurationHelper.CPRRatioUpper;
                    LabelInterval = cprConfiguration.CprConfigurationHelper.CPRRatioUpper > 100 ? 40 : 20;
                    break;
                // The prompted variants read their own settings and helper bounds, independent of
                // the unprompted gauges.
                case GaugeType.PromptedCompressionsRatio:
                    IsVisible = cprConfiguration.IsPromptedCompressionsRatioGaugeVisible;
                    MinValue = cprConfiguration.PromptedCompressionsRatioMin;
                    MaxValue = cprConfiguration.PromptedCompressionsRatioMax;
                    IsGoalVisible = cprConfiguration.IsPromptedCompressionsRatioGoalVisible;
                    MinScaleValue = cprConfiguration.CprConfigurationHelper.PromptedCompressionsRatioLower;
                    MaxScaleValue = cprConfiguration.CprConfigurationHelper.PromptedCompressionsRatioUpper;
                    LabelInterval = cprConfiguration.CprConfigurationHelper.PromptedCompressionsRatioUpper > 100 ? 40 : 20;
                    break;
                case GaugeType.PromptedCPRRatio:
                    IsVisible = cprConfiguration.IsPromptedCPRRatioGaugeVisible;
                    MinValue = cprConfiguration.PromptedCPRRatioMin;
                    MaxValue = cprConfiguration.PromptedCPRRatioMax;
                    IsGoalVisible = cprConfiguration.IsPromptedCPRRatioGoalVisible;
                    MinScaleValue = cprConfiguration.CprConfigurationHelper.PromptedCPRRatioLower;
                    MaxScaleValue = cprConfiguration.CprConfigurationHelper.PromptedCPRRatioUpper;
                    LabelInterval = cprConfiguration.CprConfigurationHelper.PromptedCPRRatioUpper > 100 ? 40 : 20;
                    break;
                // Ventilation gauges follow the same mapping, and an upper scale bound above 100
                // still switches the interval to 40.
                case GaugeType.VentilationRate:
                    IsVisible = cprConfiguration.IsVentilationRateGaugeVisible;
                    MinValue = cprConfiguration.VentilationRateMin;
                    MaxValue = cprConfiguration.VentilationRateMax;
                    IsGoalVisible = cprConfiguration.IsVentilationRateGoalVisible;
                    MinScaleValue = cprConfiguration.CprConfigurationHelper.VentilationRateLower;
                    MaxScaleValue = cprConfiguration.CprConfigurationHelper.VentilationRateUpper;
                    LabelInterval = cprConfiguration.CprConfigurationHelper.VentilationRateUpper > 100 ? 40 : 20;
                    break;
                case GaugeType.VentilationsPerMin:
                    IsVisible = cprConfiguration.IsVentilationsMinuteGaugeVisible;
                    MinValue = cprConfiguration.VentilationsMinuteMin;
                    MaxValue = cprConfiguration.VentilationsMinuteMax;
                    IsGoalVisible = cprConfiguration.IsVentilationsMinuteGoalVisible;
                    MinScaleValue = cprConfiguration.CprConfigurationHelper.VentilationsMinuteLower;
                    MaxScaleValue = cprConfiguration.CprConfigurationHelper.VentilationsMinuteUpper;
                    LabelInterval = cprConfiguration.CprConfigurationHelper.VentilationsMinuteUpper > 100 ? 40 : 20;
                    break;
                // Depth is the only gauge whose values are unit-converted. All four bounds are
                // converted from raw using EventValueUnits.Depth and measurementUnits, then rounded
                // to one decimal. Convert and round all four the same way so the limits and the
                // scale stay in one unit.
                case GaugeType.CompressionDepth:
                    IsVisible = trueCprConfiguration.IsCompressionDepthGaugeVisible;
                    // Example: a converted value of 5.08 is stored as 5.1.
                    MinValue = Math.Round(UnitConverter.FromRaw(trueCprConfiguration.CompressionDepthMin, EventValueUnits.Depth, measurementUnits), 1);
                    MaxValue = Math.Round(UnitConverter.FromRaw(trueCprConfiguration.CompressionDepthMax, EventValueUnits.Depth, measurementUnits), 1);
                    IsGoalVisible = trueCprConfiguration.IsCompressionDepthGoalVisible;
                    MinScaleValue = Math.Round(UnitConverter.FromRaw(trueCprConfiguration.TrueCprConfigurationHelper.CompressionDepthLower, EventValueUnits.Depth, measurementUnits), 1);
                    MaxScaleValue = Math.Round(UnitConverter.FromRaw(trueCprConfiguration.TrueCprConfigurationHelper.CompressionDepthUpper, EventValueUnits.Depth, measurementUnits), 1);
                    // The depth interval is fixed at 2.0 in the converted unit, whatever the scale
                    // bounds are.
                    LabelInterval = 2.0;
                    break;
                // Reads the TrueCPR settings but with no unit conversion or rounding, and uses the
                // usual 40/20 interval rule on its upper bound.
                case GaugeType.InTargetDepthCompressions:
                    IsVisible = trueCprConfiguration.IsCompressionDepthPercentageInTargetGaugeVisible;
                    MinValue = trueCprConfiguration.CompressionDepthPercentageInTargetMin;
                    MaxValue = trueCprConfiguration.CompressionDepthPercentageInTargetMax;
                    IsGoalVisible = trueCprConfiguration.IsCompressionDepthPercentageInTargetGoalVisible;
                    MinScaleValue = trueCprConfiguration.TrueCprConfigurationHelper.CompressionDepthPercentageInTargetLower;
                    MaxScaleValue = trueCprConfiguration.TrueCprConfigurationHelper.CompressionDepthPercentageInTargetUpper;
                    LabelInterval = trueCprConfiguration.TrueCprConfigurationHelper.CompressionDepthPercentageInTargetUpper > 100 ? 40 : 20;
                    break;
                // Same as the in-target depth gauge: TrueCPR values are copied as stored.
                case GaugeType.FullRecoilCompressions:
                    IsVisible = trueCprConfiguration.IsCompressionsWithFullRecoilGaugeVisible;
                    MinValue = trueCprConfiguration.CompressionsWithFullRecoilMin;
                    MaxValue = trueCprConfiguration.CompressionsWithFullRecoilMax;
                    IsGoalVisible = trueCprConfiguration.IsCompressionsWithFullRecoilGoalVisible;
                    MinScaleValue = trueCprConfiguration.TrueCprConfigurationHelper.CompressionsWithFullRecoilLower;
                    MaxScaleValue = trueCprConfiguration.TrueCprConfigurationHelper.CompressionsWithFullRecoilUpper;
                    LabelInterval = trueCprConfiguration.TrueCprConfigurationHelper.CompressionsWithFullRecoilUpper > 100 ? 40 : 20;
                    break;
                // Last TrueCPR gauge; it follows the same copy-as-stored pattern.
                case GaugeType.GoodCompressions:
                    IsVisible = trueCprConfiguration.IsGoodCompressionsGaugeVisible;
                    MinValue = trueCprConfiguration.GoodCompressionsMin;
                    MaxValue = trueCprConfiguration.GoodCompressionsMax;
                    IsGoalVisible = trueCprConfiguration.IsGoodCompressionsGoalVisible;
                    MinScaleValue = trueCprConfiguration.TrueCprConfigurationHelper.GoodCompressionsLower;
                    MaxScaleValue = trueCprConfiguration.TrueCprConfigurationHelper.GoodCompressionsUpper;
                    LabelInterval = trueCprConfiguration.TrueCprConfigurationHelper.GoodCompressionsUpper > 100 ? 40 : 20;
                    break;
                default:
                    // For a value that is not defined in GaugeType, Enum.GetName returns null, so
                    // the exception carries no gauge name.
                    throw new InvalidEnumArgumentException(Enum.GetName(typeof (GaugeType), gaugeType));
            }
        }

        /// <summary>
        /// All seven properties are set only in the constructor, so one instance describes one
        /// gauge for the report's lifetime.
        /// </summary>
        public bool IsVisible { get; private set; }
        public double MaxValue { get; private set; }
        public double MinValue { get; private set; }
        public bool IsGoalVisible { get; private set; }
        public double MinScaleValue { get; private set; }
        public double MaxScaleValue { get; private set; }
        public double LabelInterval { get; private set; }
    }
}
