// Stand-in for ObroRo.Interop.CaseReports (interop of the suite's native case report printer, not available here):
// the creatable printer of one device report's waveform print-out. The native viewers that draw the print-out can't
// be had: the settings are taken and no print-out page is laid out (BeginPrinting gives 0 pages), so a device report
// prints its header and footer only, and its page size is 0 by 0.
using System;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Interop.LifeNetViewerConfig;

namespace ObroRo.Interop.CaseReports
{
    public class CLNSingleReportPrinterClass : IViewerPrintOut, ILNSingleReportPrinter
    {
        public void AttachReportEntity(LNPrintedReportType reportType, IReportEntity reportEntity)
        {
        }

        public void SetRegionVisible(RegionId regionId, bool visible)
        {
        }

        public void SetTrueCPRChannelVisible(TrueCPRChannel channel, bool visible)
        {
        }

        public void SetCVEventsVisibility(bool visible)
        {
        }

        public void SetSweepSpeed(SweepSpeed sweepSpeed)
        {
        }

        public void SetEcgFilterId(string ecgFilterId)
        {
        }

        public void SetImpedanceView(ImpedanceView impedanceView)
        {
        }

        public void SetTwelveLeadType(TwelveLeadType twelveLeadType)
        {
        }

        public void SetTwelveLeadFormat(TwelveLeadFormat twelveLeadFormat)
        {
        }

        public void SetScaleInfos(IScaleInfos scaleInfos)
        {
        }

        public void SetGridsPerPage(int gridsPerPage)
        {
        }

        public void SetDateTimeRange(DateTime startTime, DateTime endTime)
        {
        }

        public void SetPrintHeader(bool printHeader)
        {
        }

        /// <summary>Width of the laid-out page, in hundredths of a millimetre (no page is laid out here).</summary>
        public int PageWidth
        {
            get { return 0; }
        }

        /// <summary>Height of the laid-out page, in hundredths of a millimetre (no page is laid out here).</summary>
        public int PageHeight
        {
            get { return 0; }
        }

        public void SetSourceTrueCPRViewer(object trueCPRViewer)
        {
        }

        public int BeginPrinting(int hDC, int top, int left, int bottom, int right)
        {
            return 0;
        }

        public void PrintPage(int hDC, int nPage)
        {
        }

        public void EndPrinting(int hDC)
        {
        }
    }
}
