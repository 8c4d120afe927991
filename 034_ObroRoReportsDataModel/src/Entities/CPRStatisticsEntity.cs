/*
 * Turns CPR analysis results into report-ready figures, either for one interval or as a summary
 * over many such entities. The first constructor reads one ICprStatisticsInterval, turns times and
 * counts into percentages and rates, and converts the depth with the configured measurement units.
 * It stores NaN for any figure it cannot compute. The second constructor takes entities built that
 * way and, for each metric, drops the NaN values and keeps the median plus the 25th and 75th
 * percentile. The string properties format these numbers for display, and each Gauge string pairs
 * a metric's two percentiles into a range.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using ObroRo.Interop.CprAnalysis;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Helpers;

using ObroRo.ReportsDataModel.Resources;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CodeStatDataModel.Entities.Templates;
using ObroRo.CodeStatDataModel.BusinessLogic;

namespace ObroRo.ReportsDataModel.Entities
{
    internal class CPRStatisticsEntity : ICPRStatisticsEntity
    {
        /// <summary>
        /// Resolved from the application-wide service locator as part of object creation, before
        /// either constructor body runs, so a configuration service must already be registered.
        /// Only the interval constructor reads it, to convert the raw compression depth.
        /// </summary>
        private readonly IMeasurementUnits _measurementUnits = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.MeasurementUnits;

        /// <summary>
        /// Builds the figures for a single interval. NaN marks "no value": the aggregate
        /// constructor filters NaN out, so an interval without enough data does not drag a median
        /// toward zero. The percentile properties are not assigned here and keep their default of
        /// 0.
        /// </summary>
        public CPRStatisticsEntity(ICprStatisticsInterval statistics)
        {
            // Rejected up front because every assignment below dereferences statistics.
            if (statistics == null)
            {
                throw new ArgumentNullException("statistics");
            }

            // Share of valid time spent doing CPR, as a percentage. It is computed only when more
            // than one second of valid time exists; with one second or less the result is NaN
            // rather than a figure from a tiny or zero denominator.
            CPRRatio = statistics.TotalTimeValidExSec > 1
                           ? statistics.TotalTimeCprDuringValidSec/statistics.TotalTimeValidExSec*100
                           : Double.NaN;

            // Same pattern restricted to prompted-CPR time: CPR time during prompting over total
            // prompted time, times 100, with the same more-than-one-second guard.
            PromptedCPRRatio = statistics.TotalTimePromptedCprSec > 1
                                   ? statistics.TotalTimeCprDuringPromptedCprSec/statistics.TotalTimePromptedCprSec*100
                                   : Double.NaN;

            // The denominator and guard here are TotalTimeValidSec, while CPRRatio above uses
            // TotalTimeValidExSec, so the two ratios can rest on different valid-time totals.
            CompressionsRatio = statistics.TotalTimeValidSec > 1
                                    ? statistics.TotalTimeCompressionsDuringValidSec/statistics.TotalTimeValidSec*100
                                    : Double.NaN;

            // Shares its denominator and guard with PromptedCPRRatio, so both become NaN together
            // when prompted time is one second or less.
            PromptedCompressionsRatio = statistics.TotalTimePromptedCprSec > 1
                                            ?
                                                statistics.TotalTimeCompressionsDuringPromptedCprSec/
                                                statistics.TotalTimePromptedCprSec*100
                                            : Double.NaN;

            // Rates are passed through unchanged. A zero or negative median is treated as absent
            // and stored as NaN, so aggregation excludes it.
            CompressionRate = statistics.MedianCompressionRatePerMin > 0
                                  ? statistics.MedianCompressionRatePerMin
                                  : Double.NaN;

            // CompressionsPerMinute holds the average rate, while CompressionRate above holds the
            // median. The ventilation pair below splits the same way.
            CompressionsPerMinute = statistics.AverageCompressionRatePerMin > 0
                                        ? statistics.AverageCompressionRatePerMin
                                        : Double.NaN;

            VentilationRate = statistics.MedianVentilationRatePerMin > 0
                                  ? statistics.MedianVentilationRatePerMin
                                  : Double.NaN;

            VentilationsPerMinute = statistics.AverageVentilationRatePerMin > 0
                                        ? statistics.AverageVentilationRatePerMin
                                        : Double.NaN;

            // Only a positive raw median depth is converted. UnitConverter.FromRaw maps it into
            // the depth unit from the configured measurement settings, so the stored number
            // depends on the configuration at construction time.
            CompressionDepth = statistics.CompressionDepthMedian > 0
                                   ? UnitConverter.FromRaw(statistics.CompressionDepthMedian, EventValueUnits.Depth, _measurementUnits)
                                   : Double.NaN;

            // Percentage of true CPR compressions that reached target depth. Multiplying by 100.0
            // first makes the division floating point even for whole-number counts: 30 in target
            // out of 40 gives 3000.0 / 40 = 75.0. With no compressions the result is NaN instead
            // of a division by zero.
            InTargetDepthCompressions = statistics.TrueCPRCompressionCount > 0
                                            ?
                                                (100.0*statistics.InTargetDepthCompressionCount)/
                                                statistics.TrueCPRCompressionCount
                                            : Double.NaN;

            // Uses the same denominator and zero guard as the in-target percentage, so all three
            // compression percentages are NaN together when there are no true CPR compressions.
            FullRecoilCompressions = statistics.TrueCPRCompressionCount > 0
                                         ? (100.0*statistics.FullRecoilCompressionCount)/
                                           statistics.TrueCPRCompressionCount
                                         : Double.NaN;

            GoodCompressions = statistics.TrueCPRCompressionCount > 0
                                   ? (100.0*statistics.GoodCompressionCount)/
                                     statistics.TrueCPRCompressionCount
                                   : Double.NaN;

            // A zero pause and zero shocks both become NaN, so an interval with no shocks is
            // stored the same way as a missing shock count.
            LongestPause = statistics.CompressionLongestPause > 0 ? statistics.CompressionLongestPause : Double.NaN;

            NumberOfShocks = statistics.ShockCount > 0 ? statistics.ShockCount : Double.NaN;

            // Copied as is; this flag has no missing-value state.
            AnyROSC = statistics.AnyROSC;
        }

        /// <summary>
        /// Aggregates entities built by the interval constructor. For each metric it sorts the
        /// values, drops NaN entries and passes the list to StatisticHelper.Median, so an entity
        /// missing one metric still counts toward the others. LongestPause, NumberOfShocks and
        /// AnyROSC are not aggregated and stay 0, 0 and false. A null argument makes the first LINQ
        /// call throw ArgumentNullException. The sequence is enumerated again for every metric, so
        /// a lazily produced sequence is re-evaluated each time.
        /// </summary>
        public CPRStatisticsEntity(IEnumerable<ICPRStatisticsEntity> statistics)
        {
            // Sorting comes before filtering. NaN sorts ahead of every number in .NET double
            // ordering and is then removed, and Where keeps the order, so Median receives an
            // ascending list.
            CPRRatio =
                StatisticHelper.Median(
                    statistics.OrderBy(s => s.CPRRatio).Where(s => !Double.IsNaN(s.CPRRatio)).Select(
                        s => s.CPRRatio).ToList());

            PromptedCPRRatio =
                StatisticHelper.Median(
                    statistics.OrderBy(s => s.PromptedCPRRatio).Where(s => !Double.IsNaN(s.PromptedCPRRatio)).
                        Select(s => s.PromptedCPRRatio).ToList());

            CompressionsRatio =
                StatisticHelper.Median(
                    statistics.OrderBy(s => s.CompressionsRatio).Where(s => !Double.IsNaN(s.CompressionsRatio)).Select(
                        s => s.CompressionsRatio).ToList());

            PromptedCompressionsRatio =
                StatisticHelper.Median(
                    statistics.OrderBy(s => s.PromptedCompressionsRatio).Where(
                        s => !Double.IsNaN(s.PromptedCompressionsRatio)).Select(
                            s => s.PromptedCompressionsRatio).ToList());

            CompressionRate =
                StatisticHelper.Median(
                    statistics.OrderBy(s => s.CompressionRate).Where(s => !Double.IsNaN(s.CompressionRate)).Select(
                        s => s.CompressionRate).ToList());

            CompressionsPerMinute =
                StatisticHelper.Median(
                    statistics.OrderBy(s => s.CompressionsPerMinute).Where(s => !Double.IsNaN(s.CompressionsPerMinute)).
                        Select(s => s.CompressionsPerMinute).ToList());

            VentilationRate =
                StatisticHelper.Median(
                    statistics.OrderBy(s => s.VentilationRate).Where(s => !Double.IsNaN(s.VentilationRate)).Select(
                        s => s.VentilationRate).ToList());

            VentilationsPerMinute =
                StatisticHelper.Median(
                    statistics.OrderBy(s => s.VentilationsPerMinute).Where(s => !Double.IsNaN(s.VentilationsPerMinute)).
                        Select(s => s.VentilationsPerMinute).ToList());

            CompressionDepth =
                StatisticHelper.Median(
                    statistics.OrderBy(s => s.CompressionDepth).Where(s => !Double.IsNaN(s.CompressionDepth)).Select(
                        s => s.CompressionDepth).ToList());

            // This is the median of per-interval percentages, not one percentage pooled over all
            // compressions: an interval with 10 compressions weighs as much as one with 1000.
            InTargetDepthCompressions =
                StatisticHelper.Median(
                    statistics.OrderBy(s => s.InTargetDepthCompressions).Where(
                        s => !Double.IsNaN(s.InTargetDepthCompressions)).Select(s => s.InTargetDepthCompressions).
                        ToList());

            FullRecoilCompressions =
                StatisticHelper.Median(
                    statistics.OrderBy(s => s.FullRecoilCompressions).Where(
                        s => !Double.IsNaN(s.FullRecoilCompressions)).
                        Select(s => s.FullRecoilCompressions).ToList());

            GoodCompressions =
                StatisticHelper.Median(
                    statistics.OrderBy(s => s.GoodCompressions).Where(s => !Double.IsNaN(s.GoodCompressions)).Select(
                        s => s.GoodCompressions).ToList());

            //Percentile Calculation

            var prompedCPRRatio =
                (from x in statistics select x.PromptedCPRRatio).Where(it => !Double.IsNaN(it)).ToList();
            // The percentile inputs are filtered for NaN but not sorted here, unlike the median
            // inputs above. The 25th and 75th percentiles of each metric become the bounds shown
            // by its Gauge string.
            PromptedCPRRatio25Percentile = StatisticHelper.NthPercentile(prompedCPRRatio, 25);
            PromptedCPRRatio75Percentile = StatisticHelper.NthPercentile(prompedCPRRatio, 75);

            // Same NaN-filtered extraction as the prompted ratio, applied to the unprompted CPR
            // ratio that CPRRatioGaugeString reads.
            var CPRratio = (from x in statistics select x.CPRRatio).Where(it => !Double.IsNaN(it)).ToList();
            CPRRatio25Pecentile = StatisticHelper.NthPercentile(CPRratio, 25);
            CPRRatio75Pecentile = StatisticHelper.NthPercentile(CPRratio, 75);

            var compRatio = (from x in statistics select x.CompressionsRatio).Where(it => !Double.IsNaN(it)).ToList();
            CompressionsRatio25Percentile = StatisticHelper.NthPercentile(compRatio, 25);
            CompressionsRatio75Percentile = StatisticHelper.NthPercentile(compRatio, 75);

            var prompedCompRatio =
                (from x in statistics select x.PromptedCompressionsRatio).Where(it => !Double.IsNaN(it)).ToList();
            PromptedCompressionsRatio25Percentile = StatisticHelper.NthPercentile(prompedCompRatio, 25);
            PromptedCompressionsRatio75Percentile = StatisticHelper.NthPercentile(prompedCompRatio, 75);

            var compRate = (from x in statistics select x.CompressionRate).Where(it => !Double.IsNaN(it)).ToList();
            CompressionRate25Percentile = StatisticHelper.NthPercentile(compRate, 25);
            CompressionRate75Percentile = StatisticHelper.NthPercentile(compRate, 75);

            var compressionsPerMinute =
                (from x in statistics select x.CompressionsPerMinute).Where(it => !Double.IsNaN(it)).ToList();
            CompressionsPerMinute25Percentile = StatisticHelper.NthPercentile(compressionsPerMinute, 25);
            CompressionsPerMinute75Percentile = StatisticHelper.NthPercentile(compressionsPerMinute, 75);

            var venRate = (from x in statistics select x.VentilationRate).Where(it => !Double.IsNaN(it)).ToList();
            VentilationRate25Percentile = StatisticHelper.NthPercentile(venRate, 25);
            VentilationRate75Percentile = StatisticHelper.NthPercentile(venRate, 75);

            var venPerMinute =
                (from x in statistics select x.VentilationsPerMinute).Where(it => !Double.IsNaN(it)).ToList();
            VentilationsPerMinute25Percentile = StatisticHelper.NthPercentile(venPerMinute, 25);
            VentilationsPerMinute75Percentile = StatisticHelper.NthPercentile(venPerMinute, 75);

            // Depth values are already in the configured unit from the interval constructor, so
            // these percentiles share that unit with CompressionDepth.
            var compDepth = (from x in statistics select x.CompressionDepth).Where(it => !Double.IsNaN(it)).ToList();
            CompressionDepth25Percentile = StatisticHelper.NthPercentile(compDepth, 25);
            CompressionDepth75Percentile = StatisticHelper.NthPercentile(compDepth, 75);

            var inTargetDepthComp =
                (from x in statistics select x.InTargetDepthCompressions).Where(it => !Double.IsNaN(it)).ToList();
            InTargetDepthCompressions25Percentile = StatisticHelper.NthPercentile(inTargetDepthComp, 25);
            InTargetDepthCompressions75Percentile = StatisticHelper.NthPercentile(inTargetDepthComp, 75);

            var fullrecoillComp =
                (from x in statistics select x.FullRecoilCompressions).Where(it => !Double.IsNaN(it)).ToList();
            FullRecoilCompressions25Percentile = StatisticHelper.NthPercentile(fullrecoillComp, 25);
            FullRecoilCompressions75Percentile = StatisticHelper.NthPercentile(fullrecoillComp, 75);

            // The final percentile pair. If every entity holds NaN for a metric, its list is empty
            // and the result depends entirely on StatisticHelper.NthPercentile.
            var goodComp = (from x in statistics select x.GoodCompressions).Where(it => !Double.IsNaN(it)).ToList();
            GoodCompressions25Percentile = StatisticHelper.NthPercentile(goodComp, 25);
            GoodCompressions75Percentile = StatisticHelper.NthPercentile(goodComp, 75);
        }

        /// <summary>
        /// The first nine metrics have protected setters and the rest private ones, so a derived
        /// class can reassign only the former after construction.
        /// </summary>
        public double CPRRatio { get; protected set; }

        public string CPRRatioString
        {
            // One decimal place via FormatWithRound with the standard N1 numeric format, which
            // also inserts digit group separators.
            get { return OutputFormatHelper.FormatWithRound(CPRRatio, 1, "N1"); }
        }

        public double PromptedCPRRatio { get; protected set; }

        public string PromptedCPRRatioString
        {
            get { return OutputFormatHelper.FormatWithRound(PromptedCPRRatio, 1, "N1"); }
        }

        public double CompressionsRatio { get; protected set; }

        public string CompressionRatioString
        {
            get { return OutputFormatHelper.FormatWithRound(CompressionsRatio, 1, "N1"); }
        }

        public double PromptedCompressionsRatio { get; protected set; }

        public string PromptedCompressionRatioString
        {
            get { return OutputFormatHelper.FormatWithRound(PromptedCompressionsRatio, 1, "N1"); }
        }

        public double CompressionRate { get; protected set; }

        public string CompressionRateString
        {
            get { return OutputFormatHelper.FormatWithRound(CompressionRate, 1, "N1"); }
        }

        public double CompressionsPerMinute { get; protected set; }

        public string CompressionsPerMinuteString
        {
            get { return OutputFormatHelper.FormatWithRound(CompressionsPerMinute, 1, "N1"); }
        }

        public double VentilationRate { get; protected set; }

        public string VentilationRateString
        {
            // The median ventilation rate is shown with no decimals (N0), while the average
            // ventilations per minute below keeps one decimal.
            get { return OutputFormatHelper.FormatWithRound(VentilationRate, 0, "N0"); }
        }

        public double VentilationsPerMinute { get; protected set; }

        public string VentilationsPerMinuteString
        {
            get { return OutputFormatHelper.FormatWithRound(VentilationsPerMinute, 1, "N1"); }
        }

        /// <summary>
        /// Holds depth in the configured unit. The aggregate constructor takes medians of these
        /// converted values, so combining entities built under different unit settings would mix
        /// units in one median.
        /// </summary>
        public double CompressionDepth { get; protected set; }

        public string CompressionDepthString
        {
            get { return OutputFormatHelper.FormatWithRound(CompressionDepth, 1, "N1"); }
        }

        public double InTargetDepthCompressions { get; private set; }

        public string InTargetDepthCompressionsString
        {
            get { return OutputFormatHelper.FormatWithRound(InTargetDepthCompressions, 1, "N1"); }
        }

        public double FullRecoilCompressions { get; private set; }

        public string FullRecoilCompressionsString
        {
            get { return OutputFormatHelper.FormatWithRound(FullRecoilCompressions, 1, "N1"); }
        }

        public double GoodCompressions { get; private set; }

        public string GoodCompressionsString
        {
            // Good compressions are rounded to whole percent, unlike the in-target and full-recoil
            // percentages, which keep one decimal.
            get { return OutputFormatHelper.FormatWithRound(GoodCompressions, 0, "N0"); }
        }

        /// <summary>
        /// In an interval entity a zero pause is stored as NaN. In an aggregate entity this
        /// property is never assigned and reads 0.
        /// </summary>
        public double LongestPause { get; private set; }

        public string LongestPauseString
        {
            get { return OutputFormatHelper.FormatWithRound(LongestPause, 0, "N0"); }
        }

        /// <summary>
        /// Stored as a double so that NaN can mark "no shocks"; it is still formatted as a whole
        /// number below.
        /// </summary>
        public double NumberOfShocks { get; private set; }

        public string NumberOfShocksString
        {
            get { return OutputFormatHelper.FormatWithRound(NumberOfShocks, 0, "N0"); }
        }

        public bool AnyROSC { get; private set; }

        public string AnyROSCString
        {
            // Localized true/false text from the resource strings. An aggregate entity always
            // reports false, because that constructor never sets AnyROSC.
            get { return AnyROSC ? LocalizableStrings.BooleanValueTrue : LocalizableStrings.BooleanValueFalse; }
        }

        /// <summary>
        /// Gauge strings describe spread rather than one value: the 25th and 75th percentiles are
        /// passed to GetRangeString. For an entity built from a single interval both bounds are 0.
        /// </summary>
        public string CPRRatioGaugeString
        {
            get { return OutputFormatHelper.GetRangeString(CPRRatio25Pecentile, CPRRatio75Pecentile); }
        }

        public string PromptedCPRRatioGaugeString
        {
            get
            {
                return OutputFormatHelper.GetRangeString(PromptedCPRRatio25Percentile, PromptedCPRRatio75Percentile);
            }
        }

        public string CompressionsRatioGaugeString
        {
            get { return OutputFormatHelper.GetRangeString(CompressionsRatio25Percentile, CompressionsRatio75Percentile); }
        }

        /// <summary>
        /// Range of the prompted compression ratio across the aggregated entities, built the same
        /// way as the other gauges.
        /// </summary>
        public string PromptedCompressionsRatioGaugeString
        {
            get
            {
                return OutputFormatHelper.GetRangeString(
                    PromptedCompressionsRatio25Percentile, PromptedCompressionsRatio75Percentile);
            }
        }

        public string CompressionRateGaugeString
        {
            get { return OutputFormatHelper.GetRangeString(CompressionRate25Percentile, CompressionRate75Percentile); }
        }

        public string CompressionsPerMinuteGaugeString
        {
            get
            {
                return OutputFormatHelper.GetRangeString(
                    CompressionsPerMinute25Percentile, CompressionsPerMinute75Percentile);
            }
        }

        public string VentilationRateGaugeString
        {
            get { return OutputFormatHelper.GetRangeString(VentilationRate25Percentile, VentilationRate75Percentile); }
        }

        /// <summary>
        /// Uses the average-based ventilation percentiles, not the median-based VentilationRate
        /// ones above.
        /// </summary>
        public string VentilationsPerMinuteGaugeString
        {
            get
            {
                return
                    OutputFormatHelper.GetRangeString(
                        VentilationsPerMinute25Percentile, VentilationsPerMinute75Percentile);
            }
        }

        public string CompressionDepthGaugeString
        {
            get { return OutputFormatHelper.GetRangeString(CompressionDepth25Percentile, CompressionDepth75Percentile); }
        }

        public string InTargetDepthCompressionsGaugeString
        {
            get
            {
                return
                    OutputFormatHelper.GetRangeString(
                        InTargetDepthCompressions25Percentile, InTargetDepthCompressions75Percentile);
            }
        }

        public string FullRecoilCompressionsGaugeString
        {
            get
            {
                return
                    OutputFormatHelper.GetRangeString(
                        FullRecoilCompressions25Percentile, FullRecoilCompressions75Percentile);
            }
        }

        public string GoodCompressionsGaugeString
        {
            get
            {
                return
                    OutputFormatHelper.GetRangeString(
                        GoodCompressions25Percentile, GoodCompressions75Percentile);
            }
        }

        /// <summary>
        /// Percentile backing values are assigned only by the aggregate constructor and read by the
        /// matching Gauge string getters.
        /// </summary>
        public double CPRRatio25Pecentile { get; private set; }
        public double CPRRatio75Pecentile { get; private set; }

        public double PromptedCPRRatio25Percentile { get; private set; }
        public double PromptedCPRRatio75Percentile { get; private set; }

        public double CompressionsRatio25Percentile { get; private set; }
        public double CompressionsRatio75Percentile { get; private set; }

        public double PromptedCompressionsRatio25Percentile { get; private set; }
        public double PromptedCompressionsRatio75Percentile { get; private set; }

        /// <summary>
        /// Percentiles of the per-interval median compression rates, so each bound is a percentile
        /// taken over medians.
        /// </summary>
        public double CompressionRate25Percentile { get; private set; }
        public double CompressionRate75Percentile { get; private set; }

        public double CompressionsPerMinute25Percentile { get; private set; }
        public double CompressionsPerMinute75Percentile { get; private set; }

        public double VentilationRate25Percentile { get; private set; }
        public double VentilationRate75Percentile { get; private set; }

        public double VentilationsPerMinute25Percentile { get; private set; }
        public double VentilationsPerMinute75Percentile { get; private set; }

        /// <summary>
        /// In the configured depth unit, like CompressionDepth, because they come from already
        /// converted per-interval values.
        /// </summary>
        public double CompressionDepth25Percentile { get; private set; }
        public double CompressionDepth75Percentile { get; private set; }

        public double InTargetDepthCompressions25Percentile { get; private set; }
        public double InTargetDepthCompressions75Percentile { get; private set; }

        public double FullRecoilCompressions25Percentile { get; private set; }
        public double FullRecoilCompressions75Percentile { get; private set; }

        /// <summary>
        /// Lower bound for GoodCompressionsGaugeString. Like every percentile here, it stays 0
        /// unless the aggregate constructor ran.
        /// </summary>
        public double GoodCompressions25Percentile { get; private set; }

        /// <summary>
        /// Upper bound paired with the value above. It is never compared with the lower bound here,
        /// so their order rests on StatisticHelper.NthPercentile.
        /// </summary>
        public double GoodCompressions75Percentile { get; private set; }
    }
}
