/*
 * Presents the result of a TrueCPR Statistics calculation to SDK callers. Durations pass through
 * unchanged, counts are cast to uint, depths are scaled from centimetres to millimetres, and
 * percentages are worked out at each read. Every percentage of compressions divides by
 * CompressionCount, the size of the Compressions collection. The full-recoil values depend on a
 * feature flag read once in the constructor and throw InvalidOperationException when that flag was
 * off.
 */
namespace ObroRo.SDK.CPR.Statistics
{
  using System;
  using ObroRo.CSS.ToolBox.ServiceLocator;
  using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
  using ObroRo.TrueCPRStatistics;

  internal class TrueCprStatisticsProxy : ITrueCprStatistics
  {
    /// <summary>
    /// Depth values arrive in centimetres because CalculateTrueCprStatistics sets DEPTH_UNITS_CM
    /// before Calculate, and multiplying by 10 turns them into millimetres.
    /// </summary>
    private const double Cm2MmFactor = 10.0;
    private readonly Statistics _statistics;
    private readonly bool _canGetFullRecoilCompressionsStatistics;

    public TrueCprStatisticsProxy(Statistics statistics)
    {
      if (statistics == null)
      {
        throw new ArgumentNullException("statistics");
      }

      _statistics = statistics;
      // Captured once, so later configuration changes do not affect an existing proxy.
      _canGetFullRecoilCompressionsStatistics = CSS.ToolBox.ServiceLocator.ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo.IsEnabled(global::Common.FeatureKey.Abstract.TraitTypeEnum.SdkCPRFullRecoilTrueCprStatistics);
    }

    public TimeSpan CompressionsDuration
    {
      get { return _statistics.CompressionsDuration; }
    }

    public TimeSpan CompressionPausesDuration
    {
      get { return _statistics.PausesDuration; }
    }

    public uint CompressionCount
    {
      // Counts the Compressions collection itself rather than reading a stored total.
      get { return (uint)_statistics.Compressions.Count; }
    }

    public uint GoodCompressionCount
    {
      get { return (uint)_statistics.GoodCompressionCount; }
    }

    public TimeSpan LongestPause
    {
      get { return _statistics.LongestPause; }
    }

    public uint LongPauseCount
    {
      get { return (uint)_statistics.PausesLongerThan10SecondsCount; }
    }

    public TimeSpan LongestIntervalWithoutGoodCompression
    {
      get { return _statistics.LongestIntervalWithoutGoodCompression; }
    }

    public double CompressionDepthFirstQuartileMm
    {
      // The first and third quartiles come from the 25th and 75th percentile values; for example,
      // 4.8 cm reads as 48 mm.
      get { return _statistics.CompressionDepth25Percentile * Cm2MmFactor; }
    }

    public double CompressionDepthMedianMm
    {
      get { return _statistics.CompressionDepthMedian * Cm2MmFactor; }
    }

    public double CompressionDepthThirdQuartileMm
    {
      get { return _statistics.CompressionDepth75Percentile * Cm2MmFactor; }
    }

    public uint WithTargetDepthCompressionCount
    {
      get { return (uint)_statistics.InTargetDepthCompressions; }
    }

    public uint TooShallowCompressionCount
    {
      get { return (uint)_statistics.TooShallowCompressions; }
    }

    public uint TooDeepCompressionCount
    {
      get { return (uint)_statistics.TooDeepCompressions; }
    }

    public double MedianCompressionRate
    {
      get { return _statistics.CompressionRate; }
    }

    public uint WithTargetRateCompressionCount
    {
      get { return (uint)_statistics.InTargetRateCompressions; }
    }

    public uint TooSlowCompressionCount
    {
      get { return (uint)_statistics.TooSlowCompressions; }
    }

    public uint TooFastCompressionCount
    {
      get { return (uint)_statistics.TooFastCompressions; }
    }

    public double CompressionsRatio
    {
      // Share of compression time that was not pause: 100 s with 20 s of pauses gives 80.0. A zero
      // duration gives NaN from the double division.
      get { return ((CompressionsDuration.TotalSeconds - CompressionPausesDuration.TotalSeconds) * 100.0) / CompressionsDuration.TotalSeconds; }
    }

    public double GoodCompressionPercent
    {
      // Each percentage is a count times 100 over CompressionCount; for example, 30 good of 40
      // gives 75.0. With no compressions, the double division gives NaN or infinity instead of
      // throwing.
      get { return ((double)GoodCompressionCount * 100.0) / (double)CompressionCount; }
    }

    public double WithTargetDepthCompressionPercent
    {
      get { return ((double)WithTargetDepthCompressionCount * 100.0) / (double)CompressionCount; }
    }

    public double TooShallowCompressionPercent
    {
      get { return ((double)TooShallowCompressionCount * 100.0) / (double)CompressionCount; }
    }

    public double TooDeepCompressionPercent
    {
      get { return ((double)TooDeepCompressionCount * 100.0) / (double)CompressionCount; }
    }

    public double WithTargetRateCompressionPercent
    {
      get { return ((double)WithTargetRateCompressionCount * 100.0) / (double)CompressionCount; }
    }

    public double TooSlowCompressionPercent
    {
      get { return ((double)TooSlowCompressionCount * 100.0) / (double)CompressionCount; }
    }

    public double TooFastCompressionPercent
    {
      get { return ((double)TooFastCompressionCount * 100.0) / (double)CompressionCount; }
    }

    public bool CanGetFullRecoilCompressionsStatistics
    {
      get { return _canGetFullRecoilCompressionsStatistics; }
    }

    /// <summary>
    /// Guard shared by both full-recoil getters; callers can test
    /// CanGetFullRecoilCompressionsStatistics to avoid the exception.
    /// </summary>
    private void EnsureCanGetFullRecoilTrueCprCompressionsStatistics()
    {
      if (!_canGetFullRecoilCompressionsStatistics)
      {
        throw new InvalidOperationException(Resources.LocalizableStrings.FullRecoilTrueCprCompressionsStatisticsIsNotAvailable);
      }
    }

    public uint GetFullRecoilCompressionCount()
    {
      EnsureCanGetFullRecoilTrueCprCompressionsStatistics();

      return (uint)_statistics.FullRecoilCompressions;
    }

    public double GetFullRecoilCompressionPercent()
    {
      EnsureCanGetFullRecoilTrueCprCompressionsStatistics();

      // Reads FullRecoilCompressions directly, so the guard runs once; 36 of 40 compressions gives
      // 90.0.
      return ((double)_statistics.FullRecoilCompressions * 100.0) / (double)CompressionCount;
    }
  }
}
