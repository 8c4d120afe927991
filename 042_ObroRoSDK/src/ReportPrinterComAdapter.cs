/*
 * Exposes the static ReportPrinter operations to COM clients as instance methods of one class.
 * Each method forwards its arguments to the matching ReportPrinter member and returns its result
 * unchanged, keeping no state of its own. ClassInterfaceType.None with ComDefaultInterface means
 * COM sees IReportPrinter rather than a generated class interface, and the fixed Guid is the class
 * ID COM clients use. The Begin methods take a device context handle and return an IPrintTask, and
 * the ToFile methods write an image in the given format.
 */
using System;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using ObroRo.SDK.CaseModel;
using ObroRo.SDK.Printing;
using ObroRo.SDK.Types;

namespace ObroRo.SDK
{
    /// <summary>
	/// ReportPrinter COM wrapper
	/// </summary>
	[ComVisible(true), Guid("06C236B8-FA38-4060-A3D5-4CFE477D3657"), ClassInterface(ClassInterfaceType.None)
	, ComDefaultInterface(typeof(IReportPrinter))]
    public class ReportPrinterComAdapter : IReportPrinter
    {

        #region instance methods
        /// <summary>
        /// The hdc is passed through as a raw handle; this adapter neither owns nor releases it.
        /// </summary>
        public IPrintTask BeginPrintTwelveLead(IReport report, SdkTwelveLeadFormat twelveLeadFormat, SdkTwelveLeadType twelveLeadType, SdkSweepSpeed sweepSpeed, IntPtr hdc)
        {
            return ReportPrinter.BeginPrintTwelveLead(report, twelveLeadFormat, twelveLeadType, sweepSpeed, hdc); 
        }
        
        public  IPrintTask BeginPrintCodeSummary(IReport report, SdkSweepSpeed sweepSpeed, IntPtr hdc)
        {
          return ReportPrinter.BeginPrintCodeSummary(report,hdc);
        }
        /// <summary>
        /// Height is the only size passed for the trend summary; this method takes no width.
        /// </summary>
        public IPrintTask BeginPrintTrendSummary(IReport report, IntPtr hdc, int height)
        {
          return ReportPrinter.BeginPrintTrendSummary(report,hdc,height);
        }
        /// <summary>
        /// The COM order puts maxGridsPerPage before hdc, while the ReportPrinter call takes it
        /// last, after width and height; keep both orders in mind when changing either signature.
        /// </summary>
        public IPrintTask BeginPrintContinuousComplete(IReport report, SdkLifepakReportChannels reportChannels, int maxGridsPerPage, IntPtr hdc, int width, int height)
        {
          return ReportPrinter.BeginPrintContinuousComplete(report, reportChannels, hdc, width, height,maxGridsPerPage);
        }       
        /// <summary>
        /// Same reordering as BeginPrintContinuousComplete, with startDate and endDate also moved
        /// to the end; on the ReportPrinter side the method is named BeginPrintContinuousInterval.
        /// </summary>
        public IPrintTask BeginPrintContinuousCompleteInterval(IReport report, SdkLifepakReportChannels reportChannels, int maxGridsPerPage, DateTime startDate, DateTime endDate, IntPtr hdc, int width, int height)
        {
          return ReportPrinter.BeginPrintContinuousInterval(report, reportChannels, hdc, width, height, maxGridsPerPage, startDate, endDate);
        }     
        public IPrintTask BeginPrintContinuousSummary(IReport report, SdkLifepakReportChannels reportChannels, IntPtr hdc, int width, int height)
        {
          return ReportPrinter.BeginPrintContinuousSummary(report, reportChannels, hdc, width, height);
        }     
        /// <summary>
        /// TrueCPR output takes its own channel enum, SdkTrueCPRChannels, rather than
        /// SdkLifepakReportChannels.
        /// </summary>
        public IPrintTask BeginPrintTrueCPRContinuousReport(IReport report, SdkTrueCPRChannels sdkTrueCprChannels, IntPtr hdc, int width, int height)
        {
          return ReportPrinter.BeginPrintTrueCPRContinuous(report, sdkTrueCprChannels, hdc, width, height);
        }
        public IPrintTask BeginPrintEventLog(ICase @case, IntPtr hdc, int width, int height)
        {
          return ReportPrinter.BeginPrintEventLog(@case, hdc, width, height);
        }        
        /// <summary>
        /// The COM signature lists the format before the type, while the call passes twelveLeadType
        /// first.
        /// </summary>
        public  void PrintTwelveleadToFile(IReport report, string fileName, SdkTwelveLeadFormat twelveLeadFormat, SdkTwelveLeadType twelveLeadType, SdkSweepSpeed reportSweepSpeed, SdkImageFormat imageFormat)
        {
          ReportPrinter.PrintTwelveLeadToFile(report, fileName, twelveLeadType, twelveLeadFormat, reportSweepSpeed, imageFormat);
        }      
        public void PrintCodeSummaryToFile(IReport report, string fileName, SdkImageFormat imageFormat)
        {
          ReportPrinter.PrintCodeSummaryToFile(report, fileName, imageFormat);
        }
        public void PrintTrendSummaryToFile(IReport report, string fileName, SdkImageFormat imageFormat)
        {
          ReportPrinter.PrintTrendSummaryToFile(report, fileName, imageFormat);
        }
        /// <summary>
        /// Only a width is given for the TrueCPR image; there is no height parameter.
        /// </summary>
        public void PrintTrueCPRContinuousToFile(IReport report, string fileName, SdkTrueCPRChannels channels, int width, SdkImageFormat imageFormat)
        {
          ReportPrinter.PrintTrueCPRContinuousToFile(report, fileName, channels, width, imageFormat);
        }
        /// <summary>
        /// The three PrintContinuousCompleteToFile overloads differ only in the strip size given:
        /// width and height, none, or width alone; each calls the ReportPrinter overload taking the
        /// same set.
        /// </summary>
        public void PrintContinuousCompleteToFile(IReport report, string fileName, SdkLifepakReportChannels channels, int stripWidth, int stripHeight, SdkImageFormat imageFormat)
        {
          ReportPrinter.PrintContinuousCompleteToFile(report, fileName, channels, stripWidth, stripHeight, imageFormat);
        }        
        public void PrintContinuousCompleteToFile(IReport report, string fileName, SdkLifepakReportChannels channels, SdkImageFormat imageFormat)
        {
          ReportPrinter.PrintContinuousCompleteToFile(report, fileName, channels, imageFormat);
        }
        public void PrintContinuousCompleteToFile(IReport report, string fileName, SdkLifepakReportChannels channels, int stripWidth, SdkImageFormat imageFormat)
        {
          ReportPrinter.PrintContinuousCompleteToFile(report, fileName, channels, stripWidth, imageFormat);
        }
        /// <summary>
        /// The interval overloads follow the same width and height pattern, but ReportPrinter
        /// receives the strip sizes before startPoint and endPoint, the reverse of the COM order.
        /// </summary>
        public void PrintContinuousCompleteIntervalToFile(IReport report, string fileName, SdkLifepakReportChannels channels, DateTime startPoint, DateTime endPoint, int stripWidth, int stripHeight, SdkImageFormat imageFormat)
        {
          ReportPrinter.PrintContinuousCompleteIntervalToFile(report, fileName, channels, stripWidth, stripHeight, startPoint, endPoint, imageFormat);
        }
        public void PrintContinuousCompleteIntervalToFile(IReport report, string fileName, SdkLifepakReportChannels channels, DateTime startPoint, DateTime endPoint, int stripWidth, SdkImageFormat imageFormat)
        {
          ReportPrinter.PrintContinuousCompleteIntervalToFile(report, fileName, channels, stripWidth, startPoint, endPoint, imageFormat);
        }
        public void PrintContinuousCompleteIntervalToFile(IReport report, string fileName, SdkLifepakReportChannels channels, DateTime startPoint, DateTime endPoint, SdkImageFormat imageFormat)
        {
          ReportPrinter.PrintContinuousCompleteIntervalToFile(report, fileName, channels, startPoint, endPoint, imageFormat);
        }
        /// <summary>
        /// The summary file output takes no strip size at all.
        /// </summary>
        public void PrintContinuousSummaryToFile(IReport report, string fileName, SdkLifepakReportChannels channels, SdkImageFormat imageFormat)
        {
          ReportPrinter.PrintContinuousSummaryToFile(report, fileName, channels,  imageFormat);
        }        
        /// <summary>
        /// Each CanPrint method returns ReportPrinter's result for the report unchanged, adding no
        /// check of its own.
        /// </summary>
        public bool CanPrint(IReport report)
        {
          return ReportPrinter.CanPrint(report);   
        }
        public bool CanPrintTwelveLead(IReport report)
        {
          return ReportPrinter.CanPrintTwelveLead( report);   
        }
        public bool CanPrintCodeSummary(IReport report)
        {
          return ReportPrinter.CanPrintCodeSummary(report);   
        }
        public bool CanPrintTrendSummary(IReport report)
        {
          return ReportPrinter.CanPrintTrendSummary(report);   
        }
        public bool CanPrintContinuousComplete(IReport report)
        {
          return ReportPrinter.CanPrintContinuousComplete(report);   
        }
        public bool CanPrintContinuousSummary(IReport report)
        {
          return ReportPrinter.CanPrintContinuousSummary(report);   
        }
        public bool CanPrintTrueCPRContinuous(IReport report)
        {
          return ReportPrinter.CanPrintTrueCPRContinuous (report);   
        }
        #endregion
    }
}
