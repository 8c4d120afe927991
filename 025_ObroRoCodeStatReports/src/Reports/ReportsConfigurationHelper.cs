using System;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Reporting.WinForms;
using System.Printing;
using System.Drawing.Printing;
using ObroRo.CSS.ToolBox.PrintingSupport;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.Reports.Reports
{

    /// <summary>
    /// Helper class that is split out from the base report just to keep that class concise and easy to read
    /// </summary>
    internal static class ReportsConfigurationHelper
    {

        #region GDI Constants
        // ReSharper disable InconsistentNaming
        /// <summary>
        /// Technology type
        /// </summary>
        public static int Technology = 2;

        #region GetDeviceCaps constants
        /// <summary>
        /// Physical Width in device units. For example, the width of an 8.5- by 11-inch piece 
        /// of paper is 8.5 inches.
        /// </summary>
        public static int PhysicalWidth = 110;

        /// <summary>
        /// Physical Height in device units. For example, the height of an 8.5- by 11-inch piece 
        /// of paper is 11 inches.
        /// </summary>
        public static int PhysicalHeight = 111;

        /// <summary>
        /// Physical Printable Area x margin. Using these sample values for HORZRES, VERTRES, PHYSICALWIDTH, 
        /// and PHYSICALHEIGHT - 1704, 2200, 1777, and 2369, respectively - the physical printable area 
        /// origin would be equal to PHYSICALOFFSETX = 73, PHYSICALOFFSETY = 84. 
        /// </summary>
        public static int PhysicalOffsetX = 112;

        /// <summary>
        /// Physical Printable Area y margin. Using these sample values for HORZRES, VERTRES, 
        /// PHYSICALWIDTH, and PHYSICALHEIGHT - 1704, 2200, 1777, and 2369, respectively - the 
        /// physical printable area origin would be equal to PHYSICALOFFSETX = 73, PHYSICALOFFSETY = 84. 
        /// </summary>
        public static int PhysicalOffsetY = 113;

        /// <summary>
        /// Width, in pixels, of the screen.
        /// </summary>
        public static int HorzRes = 8;
        /// <summary>
        /// Height, in raster lines, of the screen.
        /// </summary>
        public static int VertRes = 10;
        /// <summary>
        /// Number of pixels per logical display inch along screen width; valid only for screen display, not rapid prototyping or for PostScript printers.
        /// </summary>
        public static int LogPixelsX = 88;
        /// <summary>
        /// Number of pixels per logical display inch along screen height; valid only for screen display, not rapid prototyping or for PostScript printers.
        /// </summary>
        public static int LogPixelsY = 90;
        /// <summary>
        /// Width, in millimeters, of the physical screen.
        /// </summary>
        public static int HorzSize = 4;
        /// <summary>
        /// Height, in millimeters, of the physical screen.
        /// </summary>
        public static int VertSize = 6;
        #endregion
        // ReSharper restore InconsistentNaming

        #region P/Invoke
        /// <summary>
        /// Retrieves device-specific information about a specified device.
        /// </summary>
        /// <param name="hDc">Device Context handle</param>
        /// <param name="nIndex">Value to indicate which capability to get</param>
        /// <returns>defined by <paramref name="nIndex"/></returns>
        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetDeviceCaps(IntPtr hDc,
                                                               int    nIndex);
        #endregion
        #endregion

        /// <summary>
        /// The name must be the full manifest resource name. GetManifestResourceStream returns null
        /// when no resource has that name.
        /// </summary>
        internal static Stream GetResourceStream(string resourceName)
        {
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
        }

        /// <summary>
        /// Each string is used both as the subreport name and as its manifest resource name, so the
        /// two must match. A null array throws.
        /// </summary>
        public static void LoadSubReportContent(string[] subReportSet, LocalReport localReport)
        {
            subReportSet.ToList().ForEach(sr => localReport.LoadSubreportDefinition(sr, GetResourceStream(sr)));
        }

        /// <summary>
        /// subReportName must match the subreport name referenced in the loaded report definition.
        /// </summary>
        public static void LoadSubReportContent(string subReportName, Stream subReportStream, LocalReport localReport)
        {
            var reader = new StreamReader(subReportStream);
            localReport.LoadSubreportDefinition(subReportName, reader);
        }

        public static string BuildCPRSummaryFilterLabel(ICPRSummaryCriteria cprSelectionCriteria)
        {
            var caseFilterValue = cprSelectionCriteria.CaseFilter;
            return caseFilterValue.ToLocalizedString();
        }

        /// <summary>
        /// Gets physical offset of the printable area.
        /// </summary>
        /// <param name="hDc">Device context (note: size of static in mm)</param>
        /// <param name="minMarginIn">Minimum margins to apply</param>
        /// <returns></returns>
        public static RectangleF GetMarginsExtra(IntPtr hDc, float minMarginIn)
        {
            // Applies the same minimum to all four sides.
            return GetMarginsExtra(hDc, minMarginIn, minMarginIn, minMarginIn, minMarginIn);
        }

        /// <summary>
        /// Gets physical offset of the printable area.
        /// </summary>
        /// <param name="hDc">Device context (note: size of static in mm)</param>
        /// <param name="minMarginLeftIn">Minimum left margin to apply</param>
        /// <param name="minMarginTopIn">Minimum top margin to apply</param>
        /// <param name="minMarginRightIn">Minimum right margin to apply</param>
        /// <param name="minMarginBottomIn">Minimum bottom margin to apply</param>
        /// <returns></returns>
        public static RectangleF GetMarginsExtra(IntPtr hDc, float minMarginLeftIn, float minMarginTopIn, float minMarginRightIn, float minMarginBottomIn)
        {
            // TECHNOLOGY returns DT_RASPRINTER (2) for raster printers. Any other device gets the
            // minimums unchanged, with no hardware-offset correction.
            var type = GetDeviceCaps(hDc, Technology);
            if (type != 2) // If not DT_RASPRINTER
            {
                // As below, Right (X + Width) and Bottom (Y + Height) come out as the right and
                // bottom minimums.
                return new RectangleF(minMarginLeftIn, minMarginTopIn, minMarginRightIn - minMarginLeftIn, minMarginBottomIn - minMarginTopIn);
            }

            // HORZRES and VERTRES give the printable area in device pixels.
            var horRes  = GetDeviceCaps(hDc, HorzRes);
            var vertRes = GetDeviceCaps(hDc, VertRes);

            // Device unit (pixels) per inch
            var logoPixelsX = GetDeviceCaps(hDc, LogPixelsX);
            // LOGPIXELSX and LOGPIXELSY give device pixels per inch on this DC.
            var logoPixelsY = GetDeviceCaps(hDc, LogPixelsY);

            // margins
            var rtMargin1X = GetDeviceCaps(hDc, PhysicalOffsetX);
            // PHYSICALOFFSETX and PHYSICALOFFSETY give the unprintable left and top edges in
            // device units.
            var rtMargin1Y = GetDeviceCaps(hDc, PhysicalOffsetY);

            var physicalW = GetDeviceCaps(hDc, PhysicalWidth);
            var physicalH = GetDeviceCaps(hDc, PhysicalHeight);

            var rtMargin2X = (rtMargin1X);
            var rtMargin2Y = (rtMargin1Y);
            // Right and bottom unprintable edges are the physical size minus the printable size
            // minus the left or top offset. Using the sample values above: 1777 - 1704 - 73 = 0
            // and 2369 - 2200 - 84 = 85.
            var rtMargin3X = (physicalW - horRes - rtMargin2X);
            var rtMargin3Y = (physicalH - vertRes - rtMargin2Y);

            var marginLeftIn  = minMarginLeftIn;
            var marginRightIn = minMarginRightIn;
            var marginTopIn   = minMarginTopIn;
            var marginBtmIn   = minMarginBottomIn;

            // add margin
            var marginLeftPx = marginLeftIn * logoPixelsX;
            // Converts the minimums to pixels. For example, 0.2165 in × 600 dpi ≈ 129.9 px.
            var marginTopPx = marginTopIn * logoPixelsY;
            var marginRightPx = marginRightIn * logoPixelsX;
            var marginBtmPx = marginBtmIn * logoPixelsY;

            // Extra margin needed beyond what the hardware already leaves unprinted, with the
            // (int) cast truncating. For example, 129 - 73 = 56 px.
            rtMargin1X = ((int)marginLeftPx - rtMargin1X);
            rtMargin1Y = ((int)marginTopPx - rtMargin1Y);
            rtMargin3X = ((int)marginRightPx - rtMargin3X);
            rtMargin3Y = ((int)marginBtmPx - rtMargin3Y);

            // When the hardware edge already exceeds the minimum, no extra margin is added on that
            // side.
            if (rtMargin1X < 0)
            {
                rtMargin1X = 0;
            }
            if (rtMargin1Y < 0)
            {
                rtMargin1Y = 0;
            }
            if (rtMargin3X < 0)
            {
                rtMargin3X = 0;
            }
            if (rtMargin3Y < 0)
            {
                rtMargin3Y = 0;
            }

            // Converts back to inches. Width and Height are stored as differences, so Right (X +
            // Width) and Bottom (Y + Height) come out as the right and bottom extra margins.
            return new RectangleF((float)rtMargin1X / logoPixelsX,
                                  (float)rtMargin1Y / logoPixelsY, 
                                  ((float)rtMargin3X - (float)rtMargin1X) / logoPixelsX, 
                                  ((float)rtMargin3Y - (float)rtMargin1Y) / logoPixelsY);
        }

        /// <summary>
        /// Transforms a PrinterSettings object into a PrintTicket.
        /// </summary>
        /// <param name="printerSettings">The printer settings to convert.</param>
        /// <returns>A PrintTicket that represents the equivalent of the provided PrinterSettings.</returns>
        public static System.Printing.PrintTicket CreatePrintTicket(PrinterSettings printerSettings)
        {

            // Transform PrinterSettings -> DEVMODE byte[]
            byte[] devModeArray;
            // Produces a DEVMODE buffer that represents printerSettings.
            PrinterConfigurationHelper.CopySettingsToDevModeArray(printerSettings, out devModeArray);
            

            // Transform DEVMODE byte[] -> PrintTicket
            var printQueue = GetApplicationPrintQueue(printerSettings);
            var printTicketConverter = printQueue != null
                ? new System.Printing.Interop.PrintTicketConverter(printQueue.FullName, printQueue.ClientPrintSchemaVersion)
                : new System.Printing.Interop.PrintTicketConverter(printerSettings.PrinterName, System.Printing.Interop.PrintTicketConverter.MaxPrintSchemaVersion);
            return printTicketConverter.ConvertDevModeToPrintTicket(devModeArray);
        }
        /// <summary>
        /// Transforms a printQueue and printTicket back into a DEVMODE array.
        /// </summary>
        /// <param name="printQueue">The print queue the ticket belongs to.</param>
        /// <param name="printTicket">The print ticket to convert.</param>
        /// <returns>A DEVMODE byte array that represents the equivalent of the provided PrintTicket.</returns>
        public static byte[] GetDevModeArray(PrintQueue printQueue, System.Printing.PrintTicket printTicket)
        {
            var printTicketConverter = new System.Printing.Interop.PrintTicketConverter(printQueue.FullName, printQueue.ClientPrintSchemaVersion);
            // UserDefault fills any settings the ticket leaves out from the user's default DEVMODE
            // for that printer.
            return printTicketConverter.ConvertPrintTicketToDevMode(printTicket, System.Printing.Interop.BaseDevModeType.UserDefault);

        }

        /// <summary>
        /// Gets a printqueue based on a given printerSettings.
        /// </summary>
        /// <param name="printerSettings">The printer settings to convert.</param>
        /// <returns>A PrintQueue that matches the printerSettings</returns>
        public static PrintQueue GetApplicationPrintQueue(PrinterSettings printerSettings)
        {
            var printServer = new PrintServer();
            // Covers both locally installed printers and network printer connections.
            var printQueueCollection = printServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections });
            // Case-sensitive exact match, and the first match wins. Returns null when no queue
            // matches.
            var printQueue = printQueueCollection.FirstOrDefault(queue => queue.FullName == printerSettings.PrinterName);
            return printQueue;
        }
    }
}
