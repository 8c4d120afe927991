/*
 * Decides whether a case counts as a CPR case and whether a report holds a usable compression
 * evaluation. IsCPRCase accepts a case when it has a TrueCPR-type report, a user or shock event of
 * at least 10 J, or any report whose compressions contain a dense run. ContainsInterval checks for
 * that dense run. The case overload of HasCPRReport tests each report with the report overload,
 * which also rejects reports that have long data gaps.
 */
namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    using System;
    using System.Linq;
    
    using System.Collections.Generic;
    
    using global::ObroRo.Interop.LifenetInterfaceDefs;

    using global::ObroRo.CodeStatDataModel.Entities;
    using global::ObroRo.CodeStatDataModel.Entities.Enumerations;
    using global::ObroRo.CodeStatDataModel.Entities.Structures;
    using global::ObroRo.CodeStatDataModel.Entities.Abstract;

    internal static class CPRDetector
    {
        private const int MinShockEnergyJ                     = 10;
        private const int MaxCompressionIntervalDurationSec   = 30;
        private const int MinCompressionsOnInterval           = 20;
        
#region -- Interface -- 

        public static bool IsCPRCase(ICaseEntity caseEntity)
        {
            var reports = from dpr in caseEntity.DevicePatientRecords
                          from report in dpr.Reports
                          where report.Type == ReportType.REPORT_TYPE_TRUE_CPR
                          select report;
            
            // An event without a shock energy value defaults to -1 and fails the 10 J test, even
            // when it is a user event.
            var events = from evt in caseEntity.Events
                         where (evt.Type == EventType.UserEvent || evt.Type == EventType.DefibrillatorShock) && evt.GetInt32EventValueOrDefault(EventValue.ShockEnergy, -1) >= MinShockEnergyJ
                         select evt;

            var compressedReports = from dpr in caseEntity.DevicePatientRecords
                                    from report in dpr.Reports
                                    where report.HasCPRData
                                    select report.CPRData.Compressions;

            // The Any calls short-circuit from left to right, so compressions are scanned only
            // when no TrueCPR report or qualifying event is found.
            return (reports).Any() || (events).Any() || compressedReports.Any(ContainsInterval);
        }

        private static bool ContainsInterval(IEnumerable<Compression> compressions)
        {
            // Converting to an array gives indexed access to the compression 19 positions ahead of
            // each start.
            var events = compressions.Select((c, idx) => new { Index = idx, DeviceTime = c.DeviceTime }).ToArray();

            // A window starting at index i covers indexes i through i+19. With 25 compressions,
            // starts 0 through 5 are tested, and start 3 qualifies if compression 22 is at most 30
            // seconds after compression 3. With fewer than 20 compressions, no start passes and
            // the result is false.
            return
                (from currentEvent in events
                 let intervalLastEventIndex = currentEvent.Index + MinCompressionsOnInterval - 1
                 where intervalLastEventIndex < events.Length
                 where (events[intervalLastEventIndex].DeviceTime - currentEvent.DeviceTime).TotalSeconds <= MaxCompressionIntervalDurationSec
                 select currentEvent).Any();
        }

        public static bool HasCPRReport(ICaseEntity caseEntity)
        {
            return
                (from dpr in caseEntity.DevicePatientRecords
                 from report in dpr.Reports
                 where HasCPRReport(report)
                 select report into selectedReport
                 select selectedReport).Any();
        }

        /// <summary>
        /// Tells if the specified report contains any valid CC evaluation:
        /// the report has compression data and no long data gap, and it is a CPR report,
        /// has a secondary CPR report, or has a successful CDAC or VDAC analysis.
        /// </summary>
        public static bool HasCPRReport(IReportEntity reportEntity)
        {
            if (reportEntity.HasCPRData)
            {
                if (reportEntity.Type == ReportType.REPORT_TYPE_TRUE_CPR ||
                    reportEntity.SelectSecondaryReports().Any(secondaryReports => secondaryReports.Type == ReportType.REPORT_TYPE_TRUE_CPR) || 
                    reportEntity.CPRData.CVDACResult.CDACProcessingStatus == CDACStatus.Successfully ||
                    reportEntity.CPRData.CVDACResult.VDACProcessingStatus == VDACStatus.Successfully)
                {
                    // A report that meets any of the CPR criteria is still rejected if it contains
                    // long gaps.
                    return !ReportMergeHelper.ContainsLongGaps(reportEntity);
                }
            }

            return false;
        }        
#endregion
    }
}
