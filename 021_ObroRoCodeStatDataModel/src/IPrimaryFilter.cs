/*
 * Defines the two filter kinds and a read-only case filter. A primary type chooses the main
 * criterion, such as status, start time or DPR duration. A secondary type tests case content such
 * as reports, audio or events. ICaseFilter carries both types together with the criterion values:
 * text, status, start-time and DPR-duration bounds, report and event types, a case count and a
 * label.
 */
namespace ObroRo.CodeStatDataModel
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using ObroRo.Interop.LifenetInterfaceDefs;
    using ObroRo.CodeStatDataModel.Entities.Enumerations;
    using ObroRo.CodeStatDataModel.Utils;
    #region Enumerations

    //COMVISIBLE : added for documentation purposes
    [Guid("38E4D85C-26A8-4096-BC08-D6392A080ABF")]
    [ComVisible(true)]
    public enum PrimaryFilterType
    {
        Undefined,   //PresetType usage only
        ByStatus,
        WithStatusOtherThanSpecified,
        ByStartTime,
        RecentCases,
        NeedsAssistance,
        ByDprDuration
    }
    //COMVISIBLE : added for documentation purposes
    [Guid("CA804C28-94E8-4C1C-888C-45548B61D643")]
    [ComVisible(true)]
    public enum SecondaryFilterType
    {
        Undefined, //PresetType usage only
        ContainsReports,
        DoesNotContainReports,
        ContainsAudio,
        DoesNotContainAudio,
        CasesFromLNRS,
        /// <summary>Used to filter out cases with CPR data (either NLR or CPR-D device).</summary>
        CPRCases,
        ContainsEvents,
        CasesWithOnlyKnownDevices,
        CasesWithStartedStopEvents,
        CasesWithShockEvents
    }
    #endregion

    namespace Abstract
    {
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [Guid("8B558104-481C-4D71-8BA0-8AFC68F148BF")]
        [ComVisible(true)]
        public interface ICaseFilter
        {
            PrimaryFilterType PrimaryFilterType { get; }

            SecondaryFilterType SecondaryFilterType { get; }

            String TextSearchCriteria { get; }

            CaseStatus CaseStatus { get; }

            ComNullableDateTime StartedAfter { get; }

            ComNullableDateTime StartedBefore { get; }

            /// <summary>
            /// Both DPR bounds are ComNullableTimeSpan, so either can be left unset, in the same
            /// way as the ComNullableDateTime start-time bounds.
            /// </summary>
            ComNullableTimeSpan DprLongerThan { get; }

            ComNullableTimeSpan DprShorterThan { get; }

            /// <summary>
            /// Generic lists cannot cross to COM, so these two criteria are hidden from COM clients
            /// while the rest of the filter stays visible.
            /// </summary>
            [ComVisible(false)]
            IList<ReportType> ReportTypes { get; }

            [ComVisible(false)]
            IList<EventType> EventTypes { get; }

            Int32 CaseCount { get; }

            String Label { get; }
        }
    }
}
