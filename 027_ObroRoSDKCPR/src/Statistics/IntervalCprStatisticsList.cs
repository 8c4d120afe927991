/*
 * Builds a read-only list of interval statistics from a statistics entity. Each interval is
 * wrapped in an IntervalCprStatisticsProxy, and the entity's overall statistics are wrapped in an
 * OverallCprStatisticsProxy.
 */
namespace ObroRo.SDK.CPR.Statistics
{
  using System.Collections;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using CodeStatDataModel.Entities.Abstract;

  internal class IntervalCprStatisticsList : ReadOnlyCollection<IIntervalCprStatistics>, IIntervalCprStatisticsList
  {
    public IntervalCprStatisticsList(ICPRStatisticsEntity cprStatisticsEntity)
      : base(new List<IIntervalCprStatistics>())
    {
      OverallCprStatistics = new OverallCprStatisticsProxy(cprStatisticsEntity.StatisticsIntervals.OverallStatistics);

      // Intervals are numbered 1, 2, 3 in enumeration order, and this number overrides the
      // interval's own DisplayedNumber in each proxy.
      var displayedNumber = 1;
      foreach (var interval in cprStatisticsEntity.StatisticsIntervals)
      {
        Items.Add(new IntervalCprStatisticsProxy(interval, displayedNumber++));
      }
    }

    IEnumerator IIntervalCprStatisticsList.GetEnumerator()
    {
      return GetEnumerator();
    }

    public IOverallCprStatistics OverallCprStatistics { get; private set; }

    IIntervalCprStatistics IIntervalCprStatisticsList.this[int index]
    {
      get { return this[index]; }
    }
  }
}
