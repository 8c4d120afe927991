/*
 * Builds a read-only list of per-period CPR statistics from a statistics entity. It holds one
 * CprPeriodStatisticsProxy per interval, in the entity's enumeration order, plus a proxy for the
 * entity's overall statistics.
 */
namespace ObroRo.SDK.CPR.Statistics
{
  using System.Collections;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using CaseModel;
  using CodeStatDataModel.Entities.Abstract;

  internal class CprPeriodStatisticsList : ReadOnlyCollection<ICprPeriodStatistics>, ICprPeriodStatisticsList
  {
    public CprPeriodStatisticsList(IReport report, ICPRStatisticsEntity cprStatisticsEntity)
      : base(new List<ICprPeriodStatistics>())
    {
      OverallCprStatistics = new OverallCprStatisticsProxy(cprStatisticsEntity.StatisticsIntervals.OverallStatistics);

      foreach (var interval in cprStatisticsEntity.StatisticsIntervals)
      {
        Items.Add(new CprPeriodStatisticsProxy(report, interval));
      }
    }

    /// <summary>
    /// The explicit interface members forward to the base enumerator and indexer.
    /// </summary>
    IEnumerator ICprPeriodStatisticsList.GetEnumerator()
    {
      return GetEnumerator();
    }

    public IOverallCprStatistics OverallCprStatistics { get; private set; }

    ICprPeriodStatistics ICprPeriodStatisticsList.this[int index]
    {
      get { return this[index]; }
    }
  }
}
