/*
 * Makes the CPR statistics accessor usable from COM. Each explicit ICprStatisticsAccessor member
 * forwards its arguments unchanged to the matching static method of CprStatisticsAccessor, so all
 * checks, exceptions and results come from there. With ClassInterfaceType.None and
 * ComDefaultInterface, COM clients see only that interface, and the fixed Guid keeps the class
 * identity stable.
 */
namespace ObroRo.SDK.CPR
{
  using System.Runtime.InteropServices;
  using CaseModel;
  using Statistics;
  using Types;

  //// Warnings suppressed due to failure of Enterprise Architect to properly
  //// generate the interface declaration.
  #pragma warning disable 1572, 1573, 1587, 1591

  /// <summary>
  /// <para>SDK unique content</para>
  /// <para>Security Class: Unclassified</para>
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("820D2D48-BBE1-4904-B271-966F2C1FA7BB")]
  [ComDefaultInterface(typeof(ICprStatisticsAccessor))]
  [ComVisible(true)]
  public class CprStatisticsAccessorComAdapter : ICprStatisticsAccessor
  {
    /// <summary>
    /// Explicit implementations are reachable only through the interface, not on the class itself.
    /// </summary>
    bool ICprStatisticsAccessor.CanCalculateCprStatistics(IReport report)
    {
      return CprStatisticsAccessor.CanCalculateCprStatistics(report);
    }

    SdkCPRAlgorithmResult ICprStatisticsAccessor.CalculateCprStatisticsByMinute(IReport report, out IIntervalCprStatisticsList intervalCprStatisticsList)
    {
      return CprStatisticsAccessor.CalculateCprStatisticsByMinute(report, out intervalCprStatisticsList);
    }

    SdkCPRAlgorithmResult ICprStatisticsAccessor.CalculateCprStatisticsByPeriod(IReport report, out ICprPeriodStatisticsList cprPeriodStatisticsList)
    {
      return CprStatisticsAccessor.CalculateCprStatisticsByPeriod(report, out cprPeriodStatisticsList);
    }

    void ICprStatisticsAccessor.ReannotateCprData(
      IReport report,
      bool reannotateCompressions,
      bool reannotateVentilations,
      bool reannotateCprPeriods,
      bool reannotateRoscEvents,
      double compressionDetectionSensitivity)
    {
      // compressionDetectionSensitivity has no default in this signature, so the caller's value is
      // always forwarded instead of the static method's default of 1.0.
      CprStatisticsAccessor.ReannotateCprData(
        report,
        reannotateCompressions,
        reannotateVentilations,
        reannotateCprPeriods,
        reannotateRoscEvents,
        compressionDetectionSensitivity);
    }

    bool ICprStatisticsAccessor.CanCalculateTrueCPRStatistics(IReport report)
    {
      return CprStatisticsAccessor.CanCalculateTrueCPRStatistics(report);
    }

    ITrueCprStatistics ICprStatisticsAccessor.CalculateTrueCprStatistics(IReport report)
    {
      return CprStatisticsAccessor.CalculateTrueCprStatistics(report);
    }
  }
}
