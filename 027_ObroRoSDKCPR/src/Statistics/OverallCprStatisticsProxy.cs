/*
 * Exposes the overall part of CPR statistics. Pause, shock and ROSC values are read from the
 * interval on each access. The full statistics for the same interval are built lazily as a
 * CprStatisticsProxy on first read of CprStatistics and then reused.
 */
namespace ObroRo.SDK.CPR.Statistics
{
  using System;
  using Interop.CprAnalysis;

  internal class OverallCprStatisticsProxy : IOverallCprStatistics
  {
    private readonly ICprStatisticsInterval _cprStatisticsInterval;
    private readonly Lazy<ICprStatistics> _cprStatistics;

    public OverallCprStatisticsProxy(ICprStatisticsInterval cprStatisticsInterval)
    {
      if (cprStatisticsInterval == null)
      {
        throw new ArgumentNullException("cprStatisticsInterval");
      }

      _cprStatisticsInterval = cprStatisticsInterval;
      _cprStatistics = new Lazy<ICprStatistics>(() => new CprStatisticsProxy(_cprStatisticsInterval));
    }

    public TimeSpan LongestPause
    {
      // CompressionLongestPause is taken as seconds, so 12.5 gives a 12.5-second TimeSpan.
      get { return TimeSpan.FromSeconds(_cprStatisticsInterval.CompressionLongestPause); }
    }

    public uint LongPauseCount
    {
      get { return (uint)_cprStatisticsInterval.CompressionPauseCount; }
    }

    public uint ShockCount
    {
      get { return (uint)_cprStatisticsInterval.ShockCount; }
    }

    public bool AnyROSC
    {
      get { return _cprStatisticsInterval.AnyROSC; }
    }

    public ICprStatistics CprStatistics
    {
      get { return _cprStatistics.Value; }
    }
  }
}
