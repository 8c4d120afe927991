using System;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CSS.ToolBox;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStatDataModel.Resources;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    /// <summary>
    /// Extension helpers that combine a continuous report with a TrueCPR report into one new
    /// report, and measure time gaps between the device patient records behind a combined report.
    /// </summary>
    public static class ReportMergeHelper
    {
        #region Methods

        /// <summary>
        /// Gets a value indicating whether the reports can be merged.
        /// </summary>
        /// <param name="report1">The first report.</param>
        /// <param name="report2">The second report.</param>
        /// <returns>True if the specified reports can be merged; false otherwise.</returns>
        public static bool CanReportsBeMerged(this IReportEntity report1, IReportEntity report2)
        {
            IReportEntity continuousReport, trueCPRReport;
            return AreReportsContinuousAndTrueCPR(report1, report2, out continuousReport, out trueCPRReport) &&
                   CanReportsBeMergedInternal(continuousReport, trueCPRReport);
        }

        /// <summary>
        /// Accepts the pair in either order and sorts it into roles. Both outputs are null and the
        /// result is false unless exactly one report is continuous and the other is TrueCPR.
        /// </summary>
        private static bool AreReportsContinuousAndTrueCPR(IReportEntity report1, IReportEntity report2,
            out IReportEntity continuousReport, out IReportEntity trueCPRReport)
        {
            var type1 = report1.Type;
            var type2 = report2.Type;
            if (type1 == ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE && type2 == ReportType.REPORT_TYPE_TRUE_CPR)
            {
                continuousReport = report1;
                trueCPRReport = report2;
                return true;
            }

            if (type2 == ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE && type1 == ReportType.REPORT_TYPE_TRUE_CPR)
            {
                continuousReport = report2;
                trueCPRReport = report1;
                return true;
            }

            continuousReport = null;
            trueCPRReport = null;

            return false;
        }
        /// <summary>
        /// A report that is already combined cannot be merged again. A pair is also refused when
        /// the record already holds a report that originates from this continuous report and is
        /// bound to this TrueCPR report, so the same pair is never merged twice.
        /// </summary>
        private static bool CanReportsBeMergedInternal(IReportEntity continuousReport, IReportEntity trueCPRReport)
        {

            return !continuousReport.IsCombinedReport &&
                   !continuousReport.ParentDevicePatientRecord.Reports.Any(r => r.OriginReportId == continuousReport.Id &&
                       r.SecondaryReportBindings.Any(
                           pair => pair.DevicePatientRecordId == trueCPRReport.ParentDevicePatientRecord.Id &&
                               pair.ReportId == trueCPRReport.Id));
        }

        /// <summary>
        /// Merges the specified reports.
        /// </summary>
        /// <param name="report1">The first report.</param>
        /// <param name="report2">The second report.</param>
        /// <returns>The new merged report. It shares the same data with origin reports (well, not the overachieving report). Origin reports are not changed.</returns>
        public static IReportEntity MergeReports(this IReportEntity report1, IReportEntity report2)
        {
            // Check that reports can be merged.
            IReportEntity continuousReport, trueCPRReport;
            // Same checks as CanReportsBeMerged, done before editing starts so a refused pair
            // changes nothing.
            if (!AreReportsContinuousAndTrueCPR(report1, report2, out continuousReport, out trueCPRReport) ||
                !CanReportsBeMergedInternal(continuousReport, trueCPRReport))
                throw new InvalidOperationException();

            
            // All changes below happen inside one editing scope, which is disposed on return.
            using (continuousReport.EntityTreeManager.StartEditing())
            {
                // Create a copy of the origin continuous report (which must be the primary report).
                // data in the copy is referred to continuous report's data.
                var mergedReport = continuousReport.CreateCopy(continuousReport.ParentDevicePatientRecord);
                // The copy starts with the continuous report's id. A new id is needed before the
                // id is used in event bindings below, or the copy and the origin could not be told
                // apart.
                mergedReport.GenerateNewId();

                // Update the copy record by adding reference to secondary report data and setting the origin report id.
                mergedReport.SecondaryReportBindings.Add(new ReportDPRIdPair
                {
                    DevicePatientRecordId = trueCPRReport.ParentDevicePatientRecord.Id,
                    ReportId = trueCPRReport.Id
                });

                // This origin id, together with the secondary binding, is what
                // CanReportsBeMergedInternal looks for to refuse a repeated merge.
                mergedReport.OriginReportId = continuousReport.Id;

                // Redirect events from the origin continuous report to the merged report.
                foreach (ICaseEventEntity boundEvent in continuousReport.SelectBoundEvents())
                {
                    // Device events are shared rather than duplicated: the same event ends up
                    // bound to both the origin and the merged report.
                    if (boundEvent.Template.IsDeviceEvent)
                    {
                        // Bind device events to the merged report too (they shouldn't be copied).
                        boundEvent.ReportBindings.Add(mergedReport.Id);
                    }
                    else
                    {
                        // CPR summary events with start or stop meanings get no copy, so the
                        // merged report never has them. The originals stay on the continuous
                        // report.
                        if (boundEvent.Type == EventType.eIECPRAnnotationText)
                        {
                            var cprMeaning = boundEvent.GetCPRMeaning();
                            if (cprMeaning == EventCPRMeaning.Start || cprMeaning == EventCPRMeaning.Stop ||
                                cprMeaning == EventCPRMeaning.CPRPeriodStart ||
                                cprMeaning == EventCPRMeaning.CPRPeriodStop)
                            {
                                // These events are suppressed as their meaning is obsolete and misleading in the context of merged report.
                                continue;
                            }
                        }

                        // Copy all copiable events.
                        var copiedEvent = boundEvent.ParentCase.Events.AddCopy(boundEvent);
                        // Fresh ids for the event and its values and vitals keep the copy from
                        // clashing with the originals.
                        copiedEvent.GenerateNewId();
                        copiedEvent.Values.ForEach(v => v.GenerateNewId());
                        copiedEvent.Vitals.ForEach(v => v.GenerateNewId());
                        // The copy is bound only to the merged report; the original event keeps
                        // its binding to the continuous report.
                        copiedEvent.ReportBindings.Delete(continuousReport.Id);
                        copiedEvent.ReportBindings.Add(mergedReport.Id);
                    }
                    
                }

                ((ReportList)continuousReport.ParentDevicePatientRecord.Reports).Add(mergedReport);
                
                return mergedReport;
            }
        }

        /// <summary>
        /// Gets the maximum gap between merged reports.
        /// </summary>
        /// <param name="mergedReport">The merged report.</param>
        /// <returns>The maximum gap between merged reports.</returns>
        public static TimeSpan GetMaxGapBetweenMergedReports(this IReportEntity mergedReport)
        {
            if (mergedReport == null)
            {
                throw new ArgumentNullException("mergedReport");
            }

            // Distinct records of the merged and secondary reports, ordered by power-on time. For
            // every record, the gap to its nearest other record is taken, and
            // the largest of those is the result. The earliest record is still counted as a
            // neighbour.
            var dprs = mergedReport.ToSingleElementEnumerable().Concat(mergedReport.SelectSecondaryReports())
                .Select(r => r.ParentDevicePatientRecord).Distinct().OrderBy(
                dpr => dpr.PowerOnAdjustedTime).ToArray();

            // shunt out isolated reports
            if (dprs.Length < 2)
            {
                // One record alone has no gap.
                return TimeSpan.Zero;
            }

            // I'm hoping the average complexity of this is tolerable
            return dprs
                .Select(dpr1 => new {dpr1, gaps = dprs.Where(dpr2 => !ReferenceEquals(dpr1, dpr2)).Select(dpr2 => GetGapBetweenDprs(dpr1, dpr2)) })
                .Max(b => b.gaps.Min());

        }

        /// <summary>
        /// Determines whether the merged report contains long (> <see cref="Constants.MaxGapBetweenMergedReports"/>) gaps between spliced reports.
        /// </summary>
        /// <param name="mergedReport">The merged report.</param>
        /// <returns>True if the merged report has long gaps; otherwise false.</returns>
        public static bool ContainsLongGaps(this IReportEntity mergedReport)
        {
            // Strictly greater, so a gap exactly equal to the limit is not long.
            return mergedReport.GetMaxGapBetweenMergedReports() > Constants.MaxGapBetweenMergedReports;
        }

        /// <summary>
        /// Throws an exception if the merged report contains long (> <see cref="Constants.MaxGapBetweenMergedReports"/>) gaps between spliced reports.
        /// </summary>
        /// <param name="mergedReport">The merged report.</param>
        public static void ThrowIfContainsLongGaps(this IReportEntity mergedReport)
        {
            if (mergedReport.ContainsLongGaps())
            {
                throw new MergedSubReportsAreNotProperlyAlignedException(
                    String.Format(LocalizableStrings.ReportContainsLongGapsErrorFormatString, Constants.MaxGapBetweenMergedReports));
            }
        }

        /// <summary>
        /// Gap between two records in either order; overlapping or touching records give zero.
        /// Example: one starts at 10:00 lasting 1/48 day (30 min) and the other starts at 11:00, so
        /// b2 = 11:00 − 10:30 = 30 min, b1 is negative, and the result is 30 min.
        /// </summary>
        private static TimeSpan GetGapBetweenDprs(IDevicePatientRecordEntity dpr1, IDevicePatientRecordEntity dpr2)
        {
            var b1 = dpr1.PowerOnAdjustedTime - dpr2.PowerOnAdjustedTime.AddDays(dpr2.DurationInDays);
            var b2 = dpr2.PowerOnAdjustedTime - dpr1.PowerOnAdjustedTime.AddDays(dpr1.DurationInDays);
            var gap = b1 > b2 ? b1 : b2;
            return gap > TimeSpan.Zero ? gap : TimeSpan.Zero;
        }

        #endregion
    }
}
