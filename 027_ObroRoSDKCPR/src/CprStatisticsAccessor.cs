/*
 * Exposes CPR analysis of a report as extension methods on IReport: availability checks, by-minute
 * and by-period statistics, reannotation of CPR data, and TrueCPR statistics. The by-minute and
 * by-period methods share one private routine. That routine asks the report's CPRData for
 * statistics, and only a Succeeded result is wrapped in a list of proxies from the Statistics
 * namespace. Each public method starts with SdkObject.EnsureCanUseSdkType for this type, directly
 * or through the shared routine, and then rejects a null report. ReannotateCprData and
 * CalculateTrueCprStatistics call the matching Can... method first and throw when it returns
 * false.
 */
namespace ObroRo.SDK.CPR
{
  using System;
  using Attributes;
  using CaseModel;
  using CodeStat.CprAnalysis;
  using CodeStatDataModel.Entities.Abstract;
  using CodeStatDataModel.Entities.Enumerations;
  using CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
  using global::Common.FeatureKey.Abstract;
  using Interop.LifenetInterfaceDefs;
  using Statistics;
  using TrueCPRStatistics;
  using Types;
  using Utils;
  using IReport = CaseModel.IReport;

  /// <summary>
  /// <para>ISdkEntity is EN content</para>
  /// <para>Security Class: Unclassified</para>
  /// </summary>
  [Feature(TraitTypeEnum.SdkCprStatistics)]
  public static class CprStatisticsAccessor
  {
    public static bool CanCalculateCprStatistics(this IReport report)
    {
      // Runs before the null check, so this check happens even when report is null.
      SdkObject.EnsureCanUseSdkType(typeof(CprStatisticsAccessor));

      if (report == null)
      {
        throw new ArgumentNullException("report");
      }

      var reportEntity = report.GetDalEntity<IReportEntity>();

      // The answer comes from the HasCPRData flag of the underlying report entity; nothing is
      // calculated here.
      return reportEntity.HasCPRData;
    }

    public static SdkCPRAlgorithmResult CalculateCprStatisticsByMinute(
      this IReport report,
      out IIntervalCprStatisticsList intervalCprStatisticsList)
    {
      ICPRStatisticsEntity cprStatisticsEntity;
      // Passing true selects GetByMinuteStatistics in the shared routine.
      var calculationResult = CalculateCprStatistics(report, true, out cprStatisticsEntity);

      // On any result other than Succeeded the out list is null, so callers must check the
      // returned code before using the list.
      intervalCprStatisticsList = (calculationResult == SdkCPRAlgorithmResult.Succeeded)
        ? new IntervalCprStatisticsList(cprStatisticsEntity)
        : null;

      return calculationResult;
    }

    public static SdkCPRAlgorithmResult CalculateCprStatisticsByPeriod(
      this IReport report,
      out ICprPeriodStatisticsList cprPeriodStatisticsList)
    {
      ICPRStatisticsEntity cprStatisticsEntity;
      var calculationResult = CalculateCprStatistics(report, false, out cprStatisticsEntity);

      // Period proxies also keep the report, so each period can hand it back to callers.
      cprPeriodStatisticsList = (calculationResult == SdkCPRAlgorithmResult.Succeeded)
        ? new CprPeriodStatisticsList(report, cprStatisticsEntity)
        : null;

      return calculationResult;
    }

    private static SdkCPRAlgorithmResult CalculateCprStatistics(
      IReport report,
      bool byMinute,
      out ICPRStatisticsEntity cprStatisticsEntity)
    {
      SdkObject.EnsureCanUseSdkType(typeof(CprStatisticsAccessor));

      if (report == null)
      {
        throw new ArgumentNullException("report");
      }

      var reportEntity = report.GetDalEntity<IReportEntity>();

      // The out entity is filled by whichever CPRData call runs. The algorithm's result is cast
      // straight to SdkCPRAlgorithmResult, so the two enums must keep matching numeric values.
      var result = byMinute
        ? reportEntity.CPRData.GetByMinuteStatistics(out cprStatisticsEntity)
        : reportEntity.CPRData.GetByPeriodStatistics(out cprStatisticsEntity);

      return (SdkCPRAlgorithmResult)result;
    }

    public static void ReannotateCprData(
      this IReport report,
      bool reannotateCompressions,
      bool reannotateVentilations,
      bool reannotateCprPeriods,
      bool reannotateRoscEvents,
      double compressionDetectionSensitivity = 1.0)
    {
      SdkObject.EnsureCanUseSdkType(typeof(CprStatisticsAccessor));

      if (report == null)
      {
        throw new ArgumentNullException("report");
      }

      // Calls the public check, which repeats the SDK type and null checks, and throws
      // ArgumentException when the report has no CPR data.
      if (!report.CanCalculateCprStatistics())
      {
        throw new ArgumentException(Resources.LocalizableStrings.ReportHasNoCPRData, "report");
      }

      var reportEntity = report.GetDalEntity<IReportEntity>();

      // The sensitivity moves to the second argument here, and the sixth argument is always false,
      // so callers cannot set it.
      CprAlgorithm.RecalculateCPRData(
        reportEntity,
        compressionDetectionSensitivity,
        reannotateCompressions,
        reannotateVentilations,
        reannotateCprPeriods,
        false,
        reannotateRoscEvents);
    }

    public static bool CanCalculateTrueCPRStatistics(this IReport report)
    {
      SdkObject.EnsureCanUseSdkType(typeof(CprStatisticsAccessor));

      if (report == null)
      {
        throw new ArgumentNullException("report");
      }

      // Decided only by the report type; the CPR data flag is not consulted.
      return report.Type == SdkReportType.TrueCPR;
    }

    public static ITrueCprStatistics CalculateTrueCprStatistics(
      this IReport report)
    {
      SdkObject.EnsureCanUseSdkType(typeof(CprStatisticsAccessor));

      if (report == null)
      {
        throw new ArgumentNullException("report");
      }

      if (!report.CanCalculateTrueCPRStatistics())
      {
        throw new InvalidOperationException(Resources.LocalizableStrings.ReportIsNotOfTrueCPRType);
      }

      var statistics = new TrueCPRStatistics.Statistics();

      var reportEntity = report.GetDalEntity<IReportEntity>();

      // The episode reference is disposed when the method returns, after Calculate has run and the
      // proxy has been built.
      using (IDeviceEpisodeReference devEpisodeRef = reportEntity.CreateDeviceEpisodeReference())
      {
        statistics.AttachPDO(devEpisodeRef.Value);
        // Depth is set to centimetres before Calculate because TrueCprStatisticsProxy multiplies
        // depth results by 10 to give millimetres; the two must change together.
        statistics.DepthMeasureUnits = DEPTH_UNITS.DEPTH_UNITS_CM;
        statistics.Calculate();

        return new TrueCprStatisticsProxy(statistics);
      }
    }
  }
}
