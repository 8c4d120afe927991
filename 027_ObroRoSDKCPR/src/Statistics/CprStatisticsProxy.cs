/*
 * Presents one CPR statistics interval as SDK statistics. Durations stored in seconds become
 * TimeSpans, counts are cast to uint, and the median depth is converted to millimetres. Ratios and
 * percentages are worked out from those values at each read. No computed value is cached; only the
 * full-recoil feature flag is looked up once in the constructor, and the full-recoil getters throw
 * InvalidOperationException when that flag was off.
 */
namespace ObroRo.SDK.CPR.Statistics
{
  using System;
  using Interop.CprAnalysis;
  using ObroRo.CSS.ToolBox.ServiceLocator;
  using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
  using static ObroRo.CodeStatDataModel.BusinessLogic.UnitConverter;
  using SDK.Attributes;

  /// <summary>
  /// <para>ISdkEntity is EN content</para>
  /// <para>Security Class: Unclassified</para>
  /// </summary>
  [Feature(global::Common.FeatureKey.Abstract.TraitTypeEnum.SdkCprStatistics)]
  internal class CprStatisticsProxy : SdkObject, ICprStatistics
  {
    private readonly ICprStatisticsInterval _cprStatisticsInterval;
    private readonly bool _canGetFullRecoilTrueCprCompressionsStatistics;

    public CprStatisticsProxy(ICprStatisticsInterval cprStatisticsInterval)
    {
      if (cprStatisticsInterval == null)
      {
        throw new ArgumentNullException("cprStatisticsInterval");
      }

      _cprStatisticsInterval = cprStatisticsInterval;
      // The flag is captured here, so an instance keeps the answer it got at construction even if
      // the configuration changes later.
      _canGetFullRecoilTrueCprCompressionsStatistics = CSS.ToolBox.ServiceLocator.ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo.IsEnabled(global::Common.FeatureKey.Abstract.TraitTypeEnum.SdkCPRFullRecoilTrueCprStatistics);
    }

    public TimeSpan TotalTimeValid
    {
      // Each TimeSpan is built from a seconds value on the interval; for example, 90.5 gives 1
      // minute 30.5 seconds.
      get { return TimeSpan.FromSeconds(_cprStatisticsInterval.TotalTimeValidSec); }
    }

    public TimeSpan TotalTimeValidEx
    {
      get { return TimeSpan.FromSeconds(_cprStatisticsInterval.TotalTimeValidExSec); }
    }

    public TimeSpan TotalTimeCprDuringValid
    {
      get { return TimeSpan.FromSeconds(_cprStatisticsInterval.TotalTimeCprDuringValidSec); }
    }

    public TimeSpan TotalTimePromptedCpr
    {
      get { return TimeSpan.FromSeconds(_cprStatisticsInterval.TotalTimePromptedCprSec); }
    }

    public TimeSpan TotalTimeCprDuringPromptedCpr
    {
      get { return TimeSpan.FromSeconds(_cprStatisticsInterval.TotalTimeCprDuringPromptedCprSec); }
    }

    public TimeSpan TotalTimeCompressionsDuringValid
    {
      get { return TimeSpan.FromSeconds(_cprStatisticsInterval.TotalTimeCompressionsDuringValidSec); }
    }

    public TimeSpan TotalTimeCompressionsDuringPromptedCpr
    {
      get { return TimeSpan.FromSeconds(_cprStatisticsInterval.TotalTimeCompressionsDuringPromptedCprSec); }
    }

    public double MedianCompressionRate
    {
      get { return _cprStatisticsInterval.MedianCompressionRatePerMin; }
    }

    public double AverageCompressionRate
    {
      get { return _cprStatisticsInterval.AverageCompressionRatePerMin; }
    }

    public double MedianVentilationRate
    {
      get { return _cprStatisticsInterval.MedianVentilationRatePerMin; }
    }

    public double AverageVentilationRate
    {
      get { return _cprStatisticsInterval.AverageVentilationRatePerMin; }
    }

    public uint CompressionCount
    {
      get { return (uint)_cprStatisticsInterval.TotalCompressionCount; }
    }

    public uint TrueCprCompressionCount
    {
      get { return (uint)_cprStatisticsInterval.TrueCPRCompressionCount; }
    }

    public double TrueCprCompressionDepthMedianMm
    {
      get
      {
        // The raw median is converted to centimetres and then multiplied by 10, so a median of 5.2
        // cm reads as 52 mm.
        return DepthConverter.FromRaw(
            _cprStatisticsInterval.CompressionDepthMedian,
            Interop.LifenetInterfaceDefs.DEPTH_UNITS.DEPTH_UNITS_CM) * 10;
      }
    }

    public uint WithTargetDepthTrueCprCompressionCount
    {
      get { return (uint)_cprStatisticsInterval.InTargetDepthCompressionCount; }
    }

    public uint GoodTrueCprCompressionCount
    {
      get { return (uint)_cprStatisticsInterval.GoodCompressionCount; }
    }

    public double CprRatio
    {
      // Uses TotalTimeValidEx as the denominator, while CompressionsRatio uses TotalTimeValid. For
      // example, 90 s of CPR in 120 s gives 75.0. Because the division is in double, a zero
      // denominator gives NaN or infinity rather than an exception.
      get { return (TotalTimeCprDuringValid.TotalSeconds / TotalTimeValidEx.TotalSeconds) * 100.0; }
    }

    public double PromptedCprRatio
    {
      // Both prompted ratios divide by TotalTimePromptedCpr.
      get { return (TotalTimeCprDuringPromptedCpr.TotalSeconds / TotalTimePromptedCpr.TotalSeconds) * 100.0; }
    }

    public double CompressionsRatio
    {
      get { return (TotalTimeCompressionsDuringValid.TotalSeconds / TotalTimeValid.TotalSeconds) * 100.0; }
    }

    public double PromptedCompressionsRatio
    {
      get { return (TotalTimeCompressionsDuringPromptedCpr.TotalSeconds / TotalTimePromptedCpr.TotalSeconds) * 100.0; }
    }

    public double WithTargetDepthTrueCprCompressionPercent
    {
      // Percent of TrueCPR compressions that reached the target depth: 45 of 60 gives 75.0. A zero
      // TrueCprCompressionCount gives NaN or infinity from the double division rather than
      // throwing.
      get { return ((double)WithTargetDepthTrueCprCompressionCount * 100.0) / (double)TrueCprCompressionCount; }
    }

    public double GoodTrueCprCompressionPercent
    {
      get { return ((double)GoodTrueCprCompressionCount * 100.0) / (double)TrueCprCompressionCount; }
    }

    public bool CanGetFullRecoilTrueCprCompressionsStatistics
    {
      get { return _canGetFullRecoilTrueCprCompressionsStatistics; }
    }

    /// <summary>
    /// Shared guard for both full-recoil getters; callers can test
    /// CanGetFullRecoilTrueCprCompressionsStatistics first instead of catching the exception.
    /// </summary>
    private void EnsureCanGetFullRecoilTrueCprCompressionsStatistics()
    {
      if (!_canGetFullRecoilTrueCprCompressionsStatistics)
      {
        throw new InvalidOperationException(Resources.LocalizableStrings.FullRecoilTrueCprCompressionsStatisticsIsNotAvailable);
      }
    }

    public uint GetFullRecoilTrueCprCompressionCount()
    {
      EnsureCanGetFullRecoilTrueCprCompressionsStatistics();

      return (uint)_cprStatisticsInterval.FullRecoilCompressionCount;
    }

    public double GetFullRecoilTrueCprCompressionPercent()
    {
      EnsureCanGetFullRecoilTrueCprCompressionsStatistics();

      // Reads FullRecoilCompressionCount directly, so the guard runs only once, and divides by the
      // TrueCPR compression count like the other percentages.
      return ((double)_cprStatisticsInterval.FullRecoilCompressionCount * 100.0) / (double)TrueCprCompressionCount;
    }
  }
}
