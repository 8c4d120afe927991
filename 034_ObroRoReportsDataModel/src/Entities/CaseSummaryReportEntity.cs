/*
 * Computes the totals for a case summary report from one case entity. Shocks, analyses and 12-lead
 * saves are counted by event type, pacing durations are summed across device patient records into
 * a TimeSpan, and notes and merged comments are carried along.
 */
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.Presentation.Converters;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Enumerations;
using System;

namespace ObroRo.ReportsDataModel.Entities
{
    /// <summary>
    /// Implementation of <see cref="ICaseSummaryReportEntity"/>.
    /// </summary>
    internal class CaseSummaryReportEntity : ICaseSummaryReportEntity
    {
        internal CaseSummaryReportEntity(ICaseEntity caseEntity)
        {
            // Shocks add delivered-defibrillation events to manual-shock events, and analyses add
            // DTA to cardioversion analyses. For example, 3 deliveries and 1 manual shock give
            // TotalShocks = 4.
            TotalShocks = (GetCountItemsForEvent(caseEntity.Events, EventType.CS_DEFIB_DELIVERY) + GetCountItemsForEvent(caseEntity.Events, EventType.CS_DEFIB_MANUAL_SHOCK));
            TotalAnalyses = (GetCountItemsForEvent(caseEntity.Events, EventType.CS_DTA_ANALYSIS) + GetCountItemsForEvent(caseEntity.Events, EventType.CS_CARDIOVERSION_ANALYSIS));
            TotalTwelveLeads = GetCountItemsForEvent(caseEntity.Events, EventType.CS_12LEAD_SAVE);
            // PacingDurationInDays is summed over all device patient records and converted once.
            // For example, 0.5 and 0.25 days give 0.75 days, or 18 hours. With no records the
            // total is zero.
            TotalTimePaced = TimeSpan.FromDays(caseEntity.DevicePatientRecords.Sum(dprid => dprid.PacingDurationInDays));
            Notes = caseEntity.Notes;
            Comments = caseEntity.Comments.MergeAllCompact();
        }

        /// <summary>
        /// Counts matching events with a linear filter; every call enumerates the whole list again,
        /// so the constructor walks the events five times.
        /// </summary>
        private static int GetCountItemsForEvent(IEnumerable<ICaseEventEntity> eventList, EventType eventType)
        {
            return eventList.Where(it => it.Type == eventType).Count();
        }

        #region ICaseSummaryReportEntity Members

        public int TotalAnalyses { get; private set; }

        public int TotalShocks { get; private set; }

        public int TotalTwelveLeads  { get; private set; }

        public TimeSpan TotalTimePaced { get; private set; }

        public string Notes { get; private set; }

        public string Comments { get; private set; }

        #endregion
    }
}
