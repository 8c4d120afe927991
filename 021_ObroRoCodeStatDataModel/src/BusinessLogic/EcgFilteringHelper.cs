using System;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    /// <summary>
    /// Helper methods for ECG Filtering operation.
    /// </summary>
    public static class EcgFilteringHelper
    {
        #region Public static methods
        /// <summary>
        /// Deletes all the ECG Filtering data for the report.
        /// </summary>
        /// <param name="report">The ECG Filtered report.</param>
        public static void DeleteFilteredReports(IReportEntity report)
        {
            // The using block disposes the episode reference when the block ends, even if an
            // exception is thrown.
            using (IDeviceEpisodeReference reference = report.CreateDeviceEpisodeReference())
            {
                var filteredReports = reference.Value.Report().FilteredReports;

                foreach( IFilteredReport filteredReport in filteredReports )
                {
                    filteredReports.Remove(filteredReport);
                    reference.MarkAsChanged();
                }
            }
        }

        /// <summary>
        /// Deletes all the ECG Filtering data for the ECG filtered reports of the case.
        /// </summary>
        /// <param name="caseEntity">The case containing the reports.</param>
        public static void DeleteFilteredReports(this ICaseEntity caseEntity)
        {
            // Only reports of type EcgFilter are touched. Other reports in the case are left
            // alone.
            foreach( IDevicePatientRecordEntity devicePatientRecord in caseEntity.DevicePatientRecords)
            {
                foreach( IReportEntity report in devicePatientRecord.Reports)
                {
                    if( report.Type == Interop.LifenetInterfaceDefs.ReportType.EcgFilter )
                    {
                        DeleteFilteredReports(report);
                    }
                }
            }
        }

        /// <summary>
        /// Checks if report contains any filtered reports.
        /// </summary>
        /// <param name="report">The report to check.</param>
        /// <returns><c>true</c> if report contains filtered reports; otherwise <c>false</c>.</returns>
        public static bool ContainsFilteredReports(IReportEntity report)
        {
            // Other report types return false without opening a device episode reference.
            if( report.Type != Interop.LifenetInterfaceDefs.ReportType.EcgFilter )
            {
                return false;
            }
            using( IDeviceEpisodeReference reference = report.CreateDeviceEpisodeReference() )
            {
                // The reference is disposed after the count is read and before the result reaches
                // the caller.
                return reference.Value.Report().FilteredReports.Count > 0;
            }
        }

        /// <summary>
        /// Checks if case contains filtered reports.
        /// </summary>
        /// <param name="caseEntity">The case to check.</param>
        /// <returns><c>true</c> if case contains filtered reports; otherwise <c>false</c>.</returns>
        public static bool ContainsFilteredReports(this ICaseEntity caseEntity)
        {
            // Any stops at the first report with filtered data. A case with no patient records or
            // no reports gives false.
            return
                caseEntity.DevicePatientRecords
                    .SelectMany(dpr => dpr.Reports, (dpr, r) => new { dpr, r })
                    .Where(b => ContainsFilteredReports(b.r))
                    .Select(b => b.r)
                    .Any();

        }
        #endregion
    }
}
