// Stand-in for ObroRo.Interop.CaseReports (interop of the suite's native case report printer, not available here):
// the interface of the single-report printer, with the settings the SDK's print tasks push onto it.
using System;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.CaseReports
{
    public interface ILNSingleReportPrinter
    {
        void SetRegionVisible(RegionId regionId, bool visible);
        void SetTrueCPRChannelVisible(TrueCPRChannel channel, bool visible);
        void SetCVEventsVisibility(bool visible);
        void SetSweepSpeed(SweepSpeed sweepSpeed);
        void SetTwelveLeadType(TwelveLeadType twelveLeadType);
        void SetTwelveLeadFormat(TwelveLeadFormat twelveLeadFormat);
        void SetSourceTrueCPRViewer(object trueCPRViewer);
        void SetGridsPerPage(int gridsPerPage);
        void SetDateTimeRange(DateTime startTime, DateTime endTime);
    }
}
