using System;
using ObroRo.SDK.CaseModel;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.Printing;
using ObroRo.SDK.Printing.PrintTasks;
using ObroRo.SDK.Resources;
using ObroRo.SDK.Types;
using ObroRo.SDK.Utils;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using IReport = ObroRo.SDK.CaseModel.IReport;
namespace ObroRo.SDK
{
    /// <summary>
    /// Extension methods that check a report's type, then print it either to an image file or into
    /// a caller's device context. Every check calls EnsureCanUseSdkType, so a print method that
    /// begins with a CanPrint guard also passes that gate.
    /// </summary>
    public static class ReportPrinter
    {
        /// <summary>
        /// Reads the stored entity's type. GetDalEntity throws ArgumentException if the report does
        /// not supply an IReportEntity.
        /// </summary>
        private static LNPrintedReportType GetLnReportType(IReport report)
        {
            return ReportTypeExtensions.ToLNPrintedReportType(report.GetDalEntity<IReportEntity>().Type);
        }

        /// <summary>
        /// True when at least one format applies. Evaluation stops at the first match, so later
        /// checks and their entity reads may not run.
        /// </summary>
        public static bool CanPrint(this IReport report)
        {
            SdkObject.EnsureCanUseSdkType(typeof(ReportPrinter));

            return (CanPrintCodeSummary(report) || CanPrintContinuousComplete(report) ||
                    CanPrintContinuousSummary(report) || CanPrintTrendSummary(report) ||
                    CanPrintTrueCPRContinuous(report) || CanPrintTwelveLead(report));
        }

        public static bool CanPrintCodeSummary(this IReport report)
        {
            SdkObject.EnsureCanUseSdkType(typeof(ReportPrinter));

            // object.Equals boxes both enum values and compares type and value, so here it behaves
            // like ==.
            return object.Equals(GetLnReportType(report), LNPrintedReportType.LN_CODESUMMARY_REPORTS);
        }

        public static bool CanPrintTrendSummary(this IReport report)
        {
            SdkObject.EnsureCanUseSdkType(typeof(ReportPrinter));

            return object.Equals(GetLnReportType(report), LNPrintedReportType.LN_TRENDSUMMARY_REPORTS);
        }

        public static bool CanPrintTwelveLead(this IReport report)
        {
            SdkObject.EnsureCanUseSdkType(typeof(ReportPrinter));

            return object.Equals(GetLnReportType(report), LNPrintedReportType.LN_TWELVELEAD_REPORTS);
        }

        public static bool CanPrintTrueCPRContinuous(this IReport report)
        {
            SdkObject.EnsureCanUseSdkType(typeof(ReportPrinter));

            // Unlike the other checks, this one uses the SDK report type rather than the mapped
            // printed type. A TrueCPR report is recognised without going through
            // ToLNPrintedReportType.
            return report.Type == SdkReportType.TrueCPR;
        }

        public static bool CanPrintContinuousComplete(this IReport report)
        {
            SdkObject.EnsureCanUseSdkType(typeof(ReportPrinter));

            return object.Equals(GetLnReportType(report), LNPrintedReportType.LN_CONTINUOUS_REPORTS);
        }

        public static bool CanPrintContinuousSummary(this IReport report)
        {
            SdkObject.EnsureCanUseSdkType(typeof(ReportPrinter));

            // A continuous complete report also passes this check, so it can be printed in summary
            // as well as complete format. A summary report does not pass
            // CanPrintContinuousComplete.
            return object.Equals(GetLnReportType(report), LNPrintedReportType.LN_CONTSUMMARY_REPORTS) ||
                   object.Equals(GetLnReportType(report), LNPrintedReportType.LN_CONTINUOUS_REPORTS);
        }

        public static void PrintTwelveLeadToFile(this IReport report, string fileName,
            SdkTwelveLeadType twelveLeadType,
            SdkTwelveLeadFormat twelveLeadFormat,
            SdkSweepSpeed reportSweepSpeed,
            SdkImageFormat imageFormat)
        {
            // Each print entry point checks the type first. On failure it throws
            // ReportTypeException, naming report.Type, before any print task or COM printer is
            // created.
            if (!CanPrintTwelveLead(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            var twelveLeadLeadPrintTask = new TwelveLeadLeadPrintTask(report.GetDalEntity<IReportEntity>(), twelveLeadType,
                twelveLeadFormat, reportSweepSpeed);

            // A width and height of 0 match what the continuous overloads pass when the caller
            // gives no strip size.
            var reportImageRenderer = new ReportImageRenderer(twelveLeadLeadPrintTask, 0, 0);

            reportImageRenderer.SaveToFile(fileName, imageFormat);
        }

        public static void PrintCodeSummaryToFile(this IReport report, string fileName, SdkImageFormat imageFormat)
        {
            if (!CanPrintCodeSummary(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            // Code summary is always landscape. This builds the same task that
            // PrintDeviceReportToFile builds with isLandscaped set to true.
            var deviceReportPrintTask = new DeviceReportPrintTask(report.GetDalEntity<IReportEntity>(), true);

            var reportImageRenderer = new ReportImageRenderer(deviceReportPrintTask, 0, 0);

            reportImageRenderer.SaveToFile(fileName, imageFormat);
        }

        public static void PrintTrendSummaryToFile(this IReport report, string fileName, SdkImageFormat imageFormat)
        {
            if (!CanPrintTrendSummary(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            // Trend summary is landscape as well, through the shared helper.
            PrintDeviceReportToFile(report, fileName, imageFormat, true);
        }

        private static void PrintDeviceReportToFile(this IReport report, string fileName, SdkImageFormat imageFormat, bool isLandscaped)
        {
            var deviceReportPrintTask = new DeviceReportPrintTask(report.GetDalEntity<IReportEntity>(), isLandscaped);
 
            var reportImageRenderer = new ReportImageRenderer(deviceReportPrintTask, 0, 0);

            reportImageRenderer.SaveToFile(fileName, imageFormat);
        }

        public static void PrintContinuousCompleteToFile(this IReport report, string fileName,
                                                         SdkLifepakReportChannels channels,
                                                         int stripWidth,
                                                         int stripHeight,
                                                         SdkImageFormat imageFormat)
        {
            if (!CanPrintContinuousComplete(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            // Every non-interval overload passes OADate 0 for both start and end. Only the
            // Interval overloads forward the caller's times.
            PrintContinuousToFile(report, fileName, LNPrintedReportType.LN_CONTINUOUS_REPORTS, channels,
                                  stripWidth, stripHeight, DateTime.FromOADate(0), DateTime.FromOADate(0), imageFormat);
        }

        public static void PrintContinuousCompleteToFile(this IReport report, string fileName,
                                                         SdkLifepakReportChannels channels,
                                                         SdkImageFormat imageFormat)
        {
            if (!CanPrintContinuousComplete(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            // No strip size is given, so width and height are both 0.
            PrintContinuousToFile(report, fileName, LNPrintedReportType.LN_CONTINUOUS_REPORTS, channels,
                                  0, 0, DateTime.FromOADate(0), DateTime.FromOADate(0), imageFormat);
        }

        public static void PrintContinuousCompleteToFile(this IReport report, string fileName,
                                                         SdkLifepakReportChannels channels,
                                                         int stripWidth,
                                                         SdkImageFormat imageFormat)
        {
            if (!CanPrintContinuousComplete(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            // Height is omitted and passed as 0, while width is the caller's.
            PrintContinuousToFile(report, fileName, LNPrintedReportType.LN_CONTINUOUS_REPORTS, channels,
                                  stripWidth, 0,
                                  DateTime.FromOADate(0), DateTime.FromOADate(0), imageFormat);
        }

        public static void PrintContinuousCompleteIntervalToFile(this IReport report, string fileName,
                                                         SdkLifepakReportChannels channels,
                                                         int stripWidth,
                                                         int stripHeight,
                                                         DateTime startPoint,
                                                         DateTime endPoint,
                                                         SdkImageFormat imageFormat)
        {
            if (!CanPrintContinuousComplete(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            // startPoint and endPoint are forwarded as given. No ordering check is made here.
            PrintContinuousToFile(report, fileName, LNPrintedReportType.LN_CONTINUOUS_REPORTS, channels,
                                  stripWidth, stripHeight, startPoint, endPoint, imageFormat);
        }

        public static void PrintContinuousCompleteIntervalToFile(this IReport report, string fileName,
                                                         SdkLifepakReportChannels channels,
                                                         int stripWidth,
                                                         DateTime startPoint,
                                                         DateTime endPoint,
                                                         SdkImageFormat imageFormat)
        {
            if (!CanPrintContinuousComplete(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            PrintContinuousToFile(report, fileName, LNPrintedReportType.LN_CONTINUOUS_REPORTS, channels,
                                  stripWidth, 0,
                                  startPoint, endPoint, imageFormat);
        }

        public static void PrintContinuousCompleteIntervalToFile(this IReport report, string fileName,
                                                         SdkLifepakReportChannels channels,
                                                         DateTime startPoint,
                                                         DateTime endPoint,
                                                         SdkImageFormat imageFormat)
        {
            if (!CanPrintContinuousComplete(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            PrintContinuousToFile(report, fileName, LNPrintedReportType.LN_CONTINUOUS_REPORTS, channels,
                                  0, 0,
                                  startPoint, endPoint, imageFormat);
        }

        public static void PrintContinuousSummaryToFile(this IReport report, string fileName,
                                                        SdkLifepakReportChannels channels,
                                                        SdkImageFormat imageFormat)
        {
            if (!CanPrintContinuousSummary(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            // The summary printed type is used even when the report itself is continuous complete.
            PrintContinuousToFile(report, fileName, LNPrintedReportType.LN_CONTSUMMARY_REPORTS, channels,
                                  0, 0, DateTime.FromOADate(0), DateTime.FromOADate(0), imageFormat);
        }

        private static void PrintContinuousToFile(this IReport report,
                        string fileName,
                        LNPrintedReportType printedReportType,
                        SdkLifepakReportChannels sdkLifepakReportChannels,
                        int stripWidth, int stripHeight,
                        DateTime startTime, DateTime endTime, SdkImageFormat imageFormat)
        {
            // File output always uses 1 for grids per page. BeginPrintContinuousComplete forwards
            // the caller's value, and BeginPrintContinuousSummary passes -1.
            var continuousPrintTask
                = new ContinuousPrintTask(report.GetDalEntity<IReportEntity>(), printedReportType, sdkLifepakReportChannels,
                                          1, startTime, endTime);

            // Strip width and height become the image size given to the renderer.
            var reportImageRenderer = new ReportImageRenderer(continuousPrintTask, stripWidth, stripHeight);

            reportImageRenderer.SaveToFile(fileName, imageFormat);
        }

        /// <summary>
        /// Generates a bitmap of TrueCPR Continuous
        /// </summary>
        /// <param name="report">Report to print</param>
        /// <param name="fileName">Name of the image file to save to</param>
        /// <param name="channels">which TrueCPR channels to print</param>
        /// <param name="width">Width of the image returned</param>
        /// <param name="imageFormat">format of the image returned and saved.</param>
        public static void PrintTrueCPRContinuousToFile(this IReport report, string fileName,
                                               SdkTrueCPRChannels channels, int width, SdkImageFormat imageFormat)
        {
            if (!CanPrintTrueCPRContinuous(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            var trueCPRContinuousPrintTask = new TrueCPRContinuousPrintTask(report.GetDalEntity<IReportEntity>(), channels);
            // Height is passed as null rather than 0, unlike the other file methods. Only the
            // width comes from the caller.
            var reportImageRenderer = new ReportImageRenderer(trueCPRContinuousPrintTask,
                                                              width, null);
            reportImageRenderer.SaveToFile(fileName, imageFormat);
        }

        /// <summary>
        /// Starts a print job that generates a TrueCPR Continuous print in the given device context.
        /// </summary>
        /// <param name="report">Report to print.</param>
        /// <param name="sdkTrueCprChannels">Which channels to print.</param>
        /// <param name="hdc">Device context to draw to.</param>
        /// <param name="width">Width of the target display area.</param>
        /// <param name="height">Height of the target display area.</param>
        public static IPrintTask BeginPrintTrueCPRContinuous(this IReport report,
                                              SdkTrueCPRChannels sdkTrueCprChannels, IntPtr hdc, 
                                              int width, int height)
        {
            if (!CanPrintTrueCPRContinuous(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            var trueCPRContinuousPrintTask = new TrueCPRContinuousPrintTask(report.GetDalEntity<IReportEntity>(), sdkTrueCprChannels);
            // The task is returned already started. The caller continues printing pages through
            // the returned IPrintTask.
            trueCPRContinuousPrintTask.BeginPrint(hdc, width, height);
            return trueCPRContinuousPrintTask;
        }

        /// <summary>
        /// Starts a print job that generates a 12-lead continuous complete format print.
        /// </summary>
        /// <param name="report">Report to print.</param>
        /// <param name="reportChannels">Subset of channels to print.</param>
        /// <param name="hdc">Device context with which to generate the print object.</param>
        /// <param name="width">Desired width of the print object.</param>
        /// <param name="height">Desired height of the print object.</param>
        /// <param name="maxGridsPerPage">Max number of 1-cm grids to use vertically when printing.
        /// Setting this parameter to 0 will result in minimum required padding.</param>
        public static IPrintTask BeginPrintContinuousComplete(this IReport report, SdkLifepakReportChannels reportChannels, IntPtr hdc, int width, int height, int maxGridsPerPage)
        {
            if (!CanPrintContinuousComplete(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            // maxGridsPerPage is passed through unchanged. Per the parameter doc, 0 gives minimum
            // padding.
            return report.PrintContinuousInternal(LNPrintedReportType.LN_CONTINUOUS_REPORTS, reportChannels, hdc, width, height, maxGridsPerPage, DateTime.FromOADate(0), DateTime.FromOADate(0));
        }

        /// <summary>
        /// Starts a print job that generates a continuous complete format print limited to the given interval.
        /// </summary>
        /// <param name="report">Report to print.</param>
        /// <param name="reportChannels">Subset of channels to print.</param>
        /// <param name="hdc">Device context with which to generate the print object.</param>
        /// <param name="width">Desired width of the print object.</param>
        /// <param name="height">Desired height of the print object.</param>
        /// <param name="maxGridsPerPage">Max number of 1-cm grids to use vertically when printing.</param>
        /// <param name="startPoint">Start of the interval to print.</param>
        /// <param name="endPoint">End of the interval to print.</param>
        public static IPrintTask BeginPrintContinuousInterval(this IReport report, SdkLifepakReportChannels reportChannels, IntPtr hdc, int width, int height, int maxGridsPerPage, DateTime startPoint, DateTime endPoint)
        {
            if (!CanPrintContinuousComplete(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            return report.PrintContinuousInternal(LNPrintedReportType.LN_CONTINUOUS_REPORTS, reportChannels, hdc, width, height, maxGridsPerPage, startPoint, endPoint);
        }

        /// <summary>
        /// Starts a print job that generates a continuous summary format print.
        /// </summary>
        /// <param name="report">Report to print.</param>
        /// <param name="reportChannels">Subset of channels to print.</param>
        /// <param name="hdc">Device context with which to generate the print object.</param>
        /// <param name="width">Desired width of the print object.</param>
        /// <param name="height">Desired height of the print object.</param>
        public static IPrintTask BeginPrintContinuousSummary(this IReport report, SdkLifepakReportChannels reportChannels, IntPtr hdc, int width, int height)
        {
            if (!CanPrintContinuousSummary(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            // Summary uses -1 grids per page, and no public parameter lets a caller change it.
            return report.PrintContinuousInternal(LNPrintedReportType.LN_CONTSUMMARY_REPORTS, reportChannels, hdc, width, height, -1, DateTime.FromOADate(0), DateTime.FromOADate(0));
        }

        /// <summary>
        /// Starts a print job that generates a trend summary for this report object.
        /// </summary>
        /// <param name="report">Report to print.</param>
        /// <param name="hdc">Device context with which to generate the print object.</param>
        /// <param name="height">Height of the target display area.</param>
        public static IPrintTask BeginPrintTrendSummary(this IReport report, IntPtr hdc, int height)
        {
            if (!CanPrintTrendSummary(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            var deviceReportPrintTask = new DeviceReportPrintTask(report.GetDalEntity<IReportEntity>(), true);
            // Only the height is passed to BeginPrint. No width is taken from the caller.
            deviceReportPrintTask.BeginPrint(hdc, height);
            return deviceReportPrintTask;

        }

        /// <summary>
        /// Starts a print job that generates a 12-lead summary format print.
        /// </summary>
        /// <param name="report">Report to print.</param>
        /// <param name="twelveLeadFormat">The format of the print: zoomed, CIREP, or full page.</param>
        /// <param name="twelveLeadType">The format of the twelve lead: standard or cart.</param>
        /// <param name="sweepSpeed">The sweep speed of the lead.</param>
        /// <param name="hdc">Device context with which to generate the print object.</param>
        public static IPrintTask BeginPrintTwelveLead(this IReport report, SdkTwelveLeadFormat twelveLeadFormat, SdkTwelveLeadType twelveLeadType, SdkSweepSpeed sweepSpeed, IntPtr hdc)
        {
            if (!CanPrintTwelveLead(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            // The constructor takes type before format, the reverse of this method's parameter
            // order.
            var twelveLeadLeadPrintTask = new TwelveLeadLeadPrintTask(report.GetDalEntity<IReportEntity>(), twelveLeadType, twelveLeadFormat, sweepSpeed);
            twelveLeadLeadPrintTask.BeginPrint(hdc);
            return twelveLeadLeadPrintTask;
        }

        /// <summary>
        /// Starts a print job that generates a code summary format for this report object.
        /// </summary>
        /// <param name="report">Report to print.</param>
        /// <param name="hdc">Device context with which to generate the print object.</param>
        public static IPrintTask BeginPrintCodeSummary(this IReport report, IntPtr hdc)
        {
            if (!CanPrintCodeSummary(report))
            {
                throw new ReportTypeException(string.Format(LocalizableStrings.ErrorAttemptToPrintInvalidReport, report.Type));
            }

            var deviceReportPrintTask = new DeviceReportPrintTask(report.GetDalEntity<IReportEntity>(), true);
            // No size is passed; BeginPrint receives only the device context.
            deviceReportPrintTask.BeginPrint(hdc);
            return deviceReportPrintTask;
        }

        private static IPrintTask PrintContinuousInternal(this IReport report, LNPrintedReportType printedReportType, SdkLifepakReportChannels sdkLifePakReportChannels, IntPtr hdc, int width, int height, int gridsPerPage, DateTime startTime, DateTime endTime)
        {
            // Builds and starts the task in one step. All three continuous Begin methods share it.
            var continuousPrintTask = new ContinuousPrintTask(report.GetDalEntity<IReportEntity>(), printedReportType, sdkLifePakReportChannels, gridsPerPage, startTime, endTime);
            continuousPrintTask.BeginPrint(hdc, width, height);
            return continuousPrintTask;
        }

        /// <summary>
        /// Starts a print job that generates an event log format print.
        /// </summary>
        /// <param name="caseEntity">The CaseEntity used to generate the report.</param>
        /// <param name="hdc">Device context with which to generate the print object.</param>
        /// <param name="width">Desired width of the print object.</param>
        /// <param name="height">Desired height of the print object.</param>
        public static IPrintTask BeginPrintEventLog(this ICase caseEntity, IntPtr hdc, int width, int height)
        {
            // This takes a case, not a report, so there is no CanPrint guard. The device context
            // and size go to the task's constructor instead of a BeginPrint call.
            return new CaseReportPrintTask(caseEntity.GetDalEntity<ICaseEntity>(), hdc, width, height);
        }

    }
}
