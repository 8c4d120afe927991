/*
 * Builds the event log report for a case. It makes one row for each non-hidden case event that
 * passes the filter below and one row for each incident event, all measured from the same time
 * zero. It also flags whether the case's devices carry only CPR analysis reports. Rows keep the
 * order they are added in, case events first, with no sorting here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.ReportsDataModel.ReportData
{
    public class EventLogReportData : CaseReportData, IEventLogReportData
    {
        #region Constructors

        public EventLogReportData(ICaseEntity caseEntity, DateTime? timeZeroDeviceTime)
            : base(caseEntity)
        {
            // Starts true, so a case with no device records is not treated as CPR-only.
            var hasNonCPRReport = true;
            foreach (IDevicePatientRecordEntity device in caseEntity.DevicePatientRecords)
            {
                // Each device overwrites the flag, and the loop stops at the first device with any
                // report other than the two CPR analysis types. IsTrueCPROnly is therefore true
                // only when every device has CPR analysis reports only, or no reports at all.
                hasNonCPRReport = device.Reports.Any(rpt => rpt.Type != ReportType.CPRAnalysisReport &&
                                       rpt.Type != ReportType.CPRAnalysisReport2);
                if (hasNonCPRReport)
                {
                    break;
                }
            }

            this.IsTrueCPROnly = !hasNonCPRReport;
            this.Details = CreateEventLogReportEntities(caseEntity, timeZeroDeviceTime);
        }

        #endregion Constructors

        #region Private Methods

        private static IEnumerable<IEventLogReportEntity> CreateEventLogReportEntities(ICaseEntity caseEntity, DateTime? timeZeroDeviceTime)
        {
            var details = new List<IEventLogReportEntity>();

            // A null timeZeroDeviceTime lets each row work out its own time zero from its case.
            details.AddRange(caseEntity.Events.Where(caseEventEntity => (DateTime?)caseEventEntity.DeviceTime != null && !caseEventEntity.IsHidden).Select(caseEventEntity => new EventLogReportEntity(caseEventEntity, timeZeroDeviceTime)));
            details.AddRange(caseEntity.Incident.IncidentEvents.Select(caseEventEntity => new EventLogReportEntity(caseEventEntity, timeZeroDeviceTime)));

            return details;
        }

        #endregion Private Methods

        #region IEventLogReportData

        /// <summary>
        /// Gets the details of the event log entities.
        /// </summary>
        public IEnumerable<IEventLogReportEntity> Details { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [is true CPR only].
        /// </summary>
        public Boolean IsTrueCPROnly { get; private set; }

        #endregion IEventLogReportData
    }
}
