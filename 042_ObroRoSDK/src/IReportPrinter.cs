using System;
using System.Runtime.InteropServices;
using ObroRo.SDK.CaseModel;
using ObroRo.SDK.Printing;
using ObroRo.SDK.Types;

namespace ObroRo.SDK
{
    /// <summary>
    /// Interface for printing CODE-STAT reports.
    /// </summary>
    [ComVisible(true)]
    [Guid("621119F6-EEEA-4028-9AD8-AC8E18FF4346")]
    public interface IReportPrinter
    {
        /// <summary>
        /// Begin printing 12 lead ecg report.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <param name="twelveLeadFormat">Format of 12 lead report.</param>
        /// <param name="twelveLeadType">Type of 12 lead report.</param>
        /// <param name="sweepSpeed">Sweep speed.</param>
        /// <param name="hdc">Device context pointer.</param>
        /// <returns>Print task.</returns>
        IPrintTask BeginPrintTwelveLead(IReport report,
                                        SdkTwelveLeadFormat twelveLeadFormat,
                                        SdkTwelveLeadType twelveLeadType,
                                        SdkSweepSpeed sweepSpeed,
                                        IntPtr hdc);

        /// <summary>
        /// Begin printing code summary report.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <param name="sweepSpeed">Sweep speed.</param>
        /// <param name="hdc">Device context pointer.</param>
        /// <returns>Print task.</returns>
        IPrintTask BeginPrintCodeSummary(IReport report,
                                         SdkSweepSpeed sweepSpeed,
                                         IntPtr hdc);

        /// <summary>
        /// Begin printing trend report.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <param name="hdc">Device context pointer.</param>
        /// <param name="height">Chart height.</param>
        /// <returns>Print task.</returns>
        IPrintTask BeginPrintTrendSummary(IReport report,
                                          IntPtr hdc,
                                          int height);

        /// <summary>
        /// Begin printing continuous waveform (split) report.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <param name="reportChannels">List of channels to print, each page will contain waveforms from all channels.</param>
        /// <param name="maxGridsPerPage">Maximum number of grids per page. Use <see cref="SdkPrintConstants.DefaultMaximumGrids"/> or 0 to indicate unlimited grids.</param>
        /// <param name="hdc">Device context pointer.</param>
        /// <param name="width">Rendering width.</param>
        /// <param name="height">Rendering height.</param>
        /// <returns>Print task.</returns>
        IPrintTask BeginPrintContinuousComplete(IReport report,
                                                SdkLifepakReportChannels reportChannels,
                                                int maxGridsPerPage,
                                                IntPtr hdc,
                                                int width,
                                                int height);

        /// <summary>
        /// Begin printing continuous waveform (split) report for datetime interval.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <param name="reportChannels">List of channels to print, each page will contain waveforms from all channels.</param>
        /// <param name="maxGridsPerPage">Maximum number of grids per page. Use <see cref="SdkPrintConstants.DefaultMaximumGrids"/> or 0 to indicate unlimited grids.</param>
        /// <param name="startDate">Start date of interval.</param>
        /// <param name="endDate">End date of interval.</param>
        /// <param name="hdc">Device context pointer.</param>
        /// <param name="width">Rendering width.</param>
        /// <param name="height">Rendering height.</param>
        /// <returns>Print task.</returns>
        IPrintTask BeginPrintContinuousCompleteInterval(IReport report,
                                                        SdkLifepakReportChannels reportChannels,
                                                        int maxGridsPerPage,
                                                        DateTime startDate,
                                                        DateTime endDate,
                                                        IntPtr hdc,
                                                        int width,
                                                        int height);

        /// <summary>
        /// Begin printing continuous waveform (single) report.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <param name="reportChannels">List of channels to print, each page will contain waveforms from all channels.</param>
        /// <param name="hdc">Device context pointer.</param>
        /// <param name="width">Rendering width.</param>
        /// <param name="height">Rendering height.</param>
        /// <returns>Print task.</returns>
        IPrintTask BeginPrintContinuousSummary(IReport report,
                                               SdkLifepakReportChannels reportChannels,
                                               IntPtr hdc,
                                               int width,
                                               int height);

        /// <summary>
        /// Begin printing CPR.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <param name="sdkTrueCprChannels">List of channels to print</param>
        /// <param name="hdc">Device context pointer.</param>
        /// <param name="width">Rendering width.</param>
        /// <param name="height">Rendering height.</param>
        /// <returns>Print task.</returns>
        IPrintTask BeginPrintTrueCPRContinuousReport(IReport report,
                                                     SdkTrueCPRChannels sdkTrueCprChannels,
                                                     IntPtr hdc,
                                                     int width,
                                                     int height);

        /// <summary>
        /// Begin printing event log.
        /// </summary>
        /// <param name="case">Case entity.</param>
        /// <param name="hdc">Device context pointer.</param>
        /// <param name="width">Rendering width.</param>
        /// <param name="height">Rendering height.</param>
        /// <returns>Print task.</returns>
        IPrintTask BeginPrintEventLog(ICase @case, IntPtr hdc, int width, int height);

        /// <param name="report">Report entity.</param>
        /// <param name="fileName">Path to the destination file.</param>
        /// <param name="twelveLeadFormat">Format of 12 lead report.</param>
        /// <param name="twelveLeadType">Type of 12 lead report.</param>
        /// <param name="reportSweepSpeed">Sweep speed of the report.</param>
        /// <param name="imageFormat">Format of the resulting image file.</param>
        void PrintTwelveleadToFile(IReport report,
                                   string fileName,
                                   SdkTwelveLeadFormat twelveLeadFormat,
                                   SdkTwelveLeadType twelveLeadType,
                                   SdkSweepSpeed reportSweepSpeed,
                                   SdkImageFormat imageFormat);

        /// <param name="report">Report entity.</param>
        /// <param name="fileName">Path to the destination file.</param>
        /// <param name="imageFormat">Format of the resulting image file.</param>
        void PrintCodeSummaryToFile(IReport report,
                                    string fileName,
                                    SdkImageFormat imageFormat);

        /// <param name="report">Report entity.</param>
        /// <param name="fileName">Path to the destination file.</param>
        /// <param name="imageFormat">Format of the resulting image file.</param>
        void PrintTrendSummaryToFile(IReport report,
                                     string fileName,
                                     SdkImageFormat imageFormat);

        /// <summary>
        /// Print the specified report's continuous waveform recording in a multi-grid continuous print format.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <param name="fileName">Path to the destination file.</param>
        /// <param name="channels">List of channels to print.</param>
        /// <param name="width">Rendering width.</param>
        /// <param name="imageFormat">Format of the resulting image file.</param>
        void PrintTrueCPRContinuousToFile(IReport report,
                                          string fileName,
                                          SdkTrueCPRChannels channels,
                                          int width,
                                          SdkImageFormat imageFormat);

        /// <summary>
        /// Print the specified report's continuous waveform recording in a multi-grid continuous print format.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <param name="fileName">Path to the destination file.</param>
        /// <param name="channels">List of channels to print.</param>
        /// <param name="stripWidth">Width of a single strip.</param>
        /// <param name="stripHeight">Height of a single strip.</param>
        /// <param name="imageFormat">Format of the resulting image file.</param>
        void PrintContinuousCompleteToFile(IReport report,
                                           string fileName,
                                           SdkLifepakReportChannels channels,
                                           int stripWidth,
                                           int stripHeight,
                                           SdkImageFormat imageFormat);

        /// <summary>
        /// The print ContinuousComplete report with width as 8.5" and height as 11" and display maximum number of strips.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <param name="fileName">Path to the destination file.</param>
        /// <param name="channels">List of channels to print.</param>
        /// <param name="imageFormat">Format of the resulting image file.</param>
        void PrintContinuousCompleteToFile(IReport report,
                                           string fileName,
                                           SdkLifepakReportChannels channels,
                                           SdkImageFormat imageFormat);

        /// <summary>
        /// The print ContinuousComplete report with width as 8.5" and height as 11" and display maximum number of strips.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <param name="fileName">Path to the destination file.</param>
        /// <param name="channels">List of channels to print.</param>
        /// <param name="stripWidth">Width of a single strip.</param>
        /// <param name="imageFormat">Format of the resulting image file.</param>
        void PrintContinuousCompleteToFile(IReport report,
                                           string fileName,
                                           SdkLifepakReportChannels channels,
                                           int stripWidth,
                                           SdkImageFormat imageFormat);

        /// <summary>
        /// Print the specified report's continuous waveform recording in a multi-grid continuous print format.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <param name="fileName">Path to the destination file.</param>
        /// <param name="channels">List of channels to print.</param>
        /// <param name="startPoint">Start point of interval.</param>
        /// <param name="endPoint">End point of interval.</param>
        /// <param name="stripWidth">Width of a single strip.</param>
        /// <param name="stripHeight">Height of a single strip.</param>
        /// <param name="imageFormat">Format of the resulting image file.</param>
        void PrintContinuousCompleteIntervalToFile(IReport report,
                                                   string fileName,
                                                   SdkLifepakReportChannels channels,
                                                   DateTime startPoint,
                                                   DateTime endPoint,
                                                   int stripWidth,
                                                   int stripHeight,
                                                   SdkImageFormat imageFormat);

        /// <summary>
        /// The print ContinuousComplete report with width as 8.5" and height as 11" and display maximum number of strips.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <param name="fileName">Path to the destination file.</param>
        /// <param name="channels">List of channels to print.</param>
        /// <param name="startPoint">Start point of interval.</param>
        /// <param name="endPoint">End point of interval.</param>
        /// <param name="stripWidth">Width of a single strip.</param>
        /// <param name="imageFormat">Format of the resulting image file.</param>
        void PrintContinuousCompleteIntervalToFile(IReport report,
                                                   string fileName,
                                                   SdkLifepakReportChannels channels,
                                                   DateTime startPoint,
                                                   DateTime endPoint,
                                                   int stripWidth,
                                                   SdkImageFormat imageFormat);

        /// <summary>
        /// The print ContinuousComplete report with width as 8.5" and height as 11" and display maximum number of strips.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <param name="fileName">Path to the destination file.</param>
        /// <param name="channels">List of channels to print.</param>
        /// <param name="startPoint">Start point of interval.</param>
        /// <param name="endPoint">End point of interval.</param>
        /// <param name="imageFormat">Format of the resulting image file.</param>
        void PrintContinuousCompleteIntervalToFile(IReport report,
                                                   string fileName,
                                                   SdkLifepakReportChannels channels,
                                                   DateTime startPoint,
                                                   DateTime endPoint,
                                                   SdkImageFormat imageFormat);

        /// <summary>
        /// Print the specified report's continuous waveform recording in a single-grid continuous print format.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <param name="fileName">Path to the destination file.</param>
        /// <param name="channels">List of channels to print.</param>
        ///<param name="imageFormat">Format of the resulting image file.</param>
        void PrintContinuousSummaryToFile(IReport report,
                                          string fileName,
                                          SdkLifepakReportChannels channels,
                                          SdkImageFormat imageFormat);

        /// <summary>
        /// Return whether the print operation for given ePCR report can be started.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <returns>Whether the print operation can be started.</returns>
        bool CanPrint(IReport report);

        /// <summary>
        /// Return whether the print twelve-lead operation for given report can be started.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <returns>Whether the print operation can be started.</returns>
        bool CanPrintTwelveLead(IReport report);

        /// <summary>
        /// Return whether the print code summary operation for given report can be started.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <returns>Whether the print operation can be started.</returns>
        bool CanPrintCodeSummary(IReport report);

        /// <summary>
        /// Return whether the print print trend summary operation for given report can be started.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <returns>Whether the print operation can be started.</returns>
        bool CanPrintTrendSummary(IReport report);

        /// <summary>
        /// Return whether the print continuous complete operation for given report can be started.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <returns>Whether the print operation can be started.</returns>
        bool CanPrintContinuousComplete(IReport report);

        /// <summary>
        /// Return whether the print continuous summary operation for given report can be started.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <returns>Whether the print operation can be started.</returns>
        bool CanPrintContinuousSummary(IReport report);

        /// <summary>
        /// Return whether the print true cpr continuous operation for given report can be started.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <returns>Whether the print operation can be started.</returns>
        bool CanPrintTrueCPRContinuous(IReport report);
    }
}
