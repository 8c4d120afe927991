/*
 * Wraps one CPR statistics interval as a CPR period. Start and stop times, the responsible person,
 * the stop reason and the comments are read straight from the interval on each access. The report
 * is kept so callers can get back to it, the detailed interval statistics are built lazily, and
 * Entity exposes the wrapped interval itself.
 */
namespace ObroRo.SDK.CPR.Statistics
{
  using System;
  using ObroRo.SDK.CaseModel;

  using Cpr = ObroRo.Interop.CprAnalysis;

  internal class CprPeriodStatisticsProxy : ICprPeriodStatistics, IDataModelEntityProvider<Cpr.ICprStatisticsInterval>
  {
    private readonly IReport _report;
    private readonly Cpr.ICprStatisticsInterval _interval;
    private readonly Lazy<IIntervalCprStatistics> _intervalStatistics;

    public CprPeriodStatisticsProxy(IReport report, Cpr.ICprStatisticsInterval interval)
    {
      if (report == null)
      {
        throw new ArgumentNullException("report");
      }

      if (interval == null)
      {
        throw new ArgumentNullException("interval");
      }

      _report = report;
      _interval = interval;
      // Built on the first read of IntervalStatistics and reused afterwards. No displayed number
      // is passed, so that proxy falls back to the interval's own DisplayedNumber.
      _intervalStatistics = new Lazy<IIntervalCprStatistics>(() => new IntervalCprStatisticsProxy(_interval));
    }

    public IReport Report
    {
      get { return _report; }
    }

    public DateTime CprStarted
    {
      get { return _interval.CprStarted; }
    }

    public DateTime CprStopped
    {
      get { return _interval.CprStopped; }
    }

    public string ResponsibleForCpr
    {
      get { return _interval.ResponsibleForCPR; }
    }

    public string ReasonCprStopped
    {
      get { return _interval.ReasonCPRStopped; }
    }

    public string Comments
    {
      get { return _interval.Comments; }
    }

    public IIntervalCprStatistics IntervalStatistics
    {
      get { return _intervalStatistics.Value; }
    }

    public Cpr.ICprStatisticsInterval Entity
    {
      get { return _interval; }
    }
  }
}
