/*
 * Wraps one CPR statistics interval. Its times and type are read on each access, and the detailed
 * CprStatisticsProxy is built only on first use and then reused.
 */
namespace ObroRo.SDK.CPR.Statistics
{
  using System;
  using Interop.CprAnalysis;

  internal class IntervalCprStatisticsProxy : IIntervalCprStatistics
  {
    private readonly ICprStatisticsInterval _interval;
    private readonly Lazy<ICprStatistics> _cprStatistics;
    /// <summary>
    /// Null means no override was given, as when a CprPeriodStatisticsProxy creates this proxy.
    /// </summary>
    private readonly int? _displayedNumber;

    public IntervalCprStatisticsProxy(ICprStatisticsInterval interval, int? displayedNumber = null)
    {
      if (interval == null)
      {
        throw new ArgumentNullException("interval");
      }

      _interval = interval;
      _displayedNumber = displayedNumber;
      _cprStatistics = new Lazy<ICprStatistics>(() => new CprStatisticsProxy(_interval));
    }

    public DateTime StartTime
    {
      get { return _interval.StartTime; }
    }

    public DateTime EndTime
    {
      get { return _interval.EndTime; }
    }

    public int DisplayedNumber
    {
      // A number given at construction wins; otherwise the interval's own number is returned.
      get { return _displayedNumber ?? _interval.DisplayedNumber; }
    }

    public ICprStatistics CprStatistics
    {
      get { return _cprStatistics.Value; }
    }

    public SdkCprStatisticsIntervalType IntervalType
    {
      // The interval's type is mapped to the SDK enum through ToImportedType on every read.
      get { return _interval.Type.ToImportedType(); }
    }
  }
}
