/*
 * A read-only view of how one case's reports are to be printed: which reports are selected, the
 * options for each CPR report type, the regions, channels and scales to print, and the sweep
 * speeds, filter and twelve-lead format.
 */
using System;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Interop.LifeNetViewerConfig;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.Abstract
{
    /// <summary>
    /// The printing choices for the reports of a case, as read by the report printing (see PrintCaseReportSettingsHolder).
    /// </summary>
    public interface IPrintCaseReportSettingsHolder
    {
        bool IsTwelveLeadSelected { get; }
        bool IsContinuousECGSelected { get; }
        bool IsContinuousSummaryReportSelected { get; }
        bool IsContinuousWithCVEventsSelected { get; }
        bool IsCodeSummaryReportSelected { get; }
        bool IsTrendSummaryReportSelected { get; }
        bool IsTrueCPRReportSelected { get; }
        bool PrintTrueCPRReportAsContinuous { get; }
        bool IsTestLogReportReportSelected { get; }
        bool IsEventLogReportReportSelected { get; }
        bool IsCaseReportReportSelected { get; }

        /// <summary>
        /// These three take the CPR report type, so each CPR report type carries its own selection,
        /// patient-info and dials choices.
        /// </summary>
        bool IsCprReportSelected(CPRReportType cprReportType);
        bool IsSuppressPatientInfo(CPRReportType cprReportType);
        bool IsCPRDialsShown(CPRReportType cprReportType);

        IEnumerable<RegionId> SelectedContinuousRegions { get; }
        IEnumerable<TrueCPRChannel> SelectedTrueCPRChannels { get; }
        IEnumerable<IScaleInfo> ScaleInfos { get; }

        SweepSpeed TwelveLeadSweepSpeed { get; }
        SweepSpeed ContinuousSweepSpeed { get; }
        string ContinuousEcgFilterId { get; }
        string ContinuousEcgFilterName { get; }
        ImpedanceView ContinuousImpedanceViewMode { get; }
        TwelveLeadFormat TwelveLeadFormat { get; }
        TwelveLeadType TwelveLeadType { get; }

        /// <summary>
        /// The type is nullable, so a holder can give no event log time zero.
        /// </summary>
        DateTime? EventLogTimeZero { get; }

        /// <summary>
        /// Of all the members, only this one writes: it sets whether a device report type is
        /// selected.
        /// </summary>
        void SetLNDeviceReportTypeSelected(LNPrintedReportType reportType, bool isSelected);

        object TrueCPRViewer { get; }
    }
}
