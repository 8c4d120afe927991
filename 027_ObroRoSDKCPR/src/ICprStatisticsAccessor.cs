/*
 * A COM-visible contract for CPR statistics on a report. It has capability checks, by-minute and
 * by-period calculations that return an algorithm result with the list in an out parameter, and a
 * reannotation call with one flag per annotation kind plus a compression detection sensitivity. It
 * also has TrueCPR statistics, which are returned directly.
 */
using System.Runtime.InteropServices;

using ObroRo.SDK.CaseModel;
using ObroRo.SDK.CPR.Statistics;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.CPR
{
    [ComVisible(true)]
    [Guid("CBD99785-8760-4426-A4DF-655C5914B028")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICprStatisticsAccessor
    {
        bool CanCalculateCprStatistics(IReport report);
        /// <summary>
        /// The out list is separate from the returned SdkCPRAlgorithmResult, so callers get both
        /// the status and the data.
        /// </summary>
        SdkCPRAlgorithmResult CalculateCprStatisticsByMinute(IReport report, out IIntervalCprStatisticsList intervalCprStatisticsList);
		SdkCPRAlgorithmResult CalculateCprStatisticsByPeriod(IReport report, out ICprPeriodStatisticsList cprPeriodStatisticsList);
        void ReannotateCprData(IReport report, bool reannotateCompressions, bool reannotateVentilations, bool reannotateCprPeriods, bool reannotateRoscEvents, double compressionDetectionSensitivity);
        bool CanCalculateTrueCPRStatistics(IReport report);
        ITrueCprStatistics CalculateTrueCprStatistics(IReport report);
    }
}
