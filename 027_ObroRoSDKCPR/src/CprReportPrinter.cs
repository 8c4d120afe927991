/*
 * Extension methods on IReport print CPR reports, either onto a device context as a started
 * IPrintTask or into an image file, and also print TrueCPR summaries the same two ways. The
 * by-minute and by-period entry points differ only in the byPeriod flag they pass to the shared
 * private helpers. Every print path first runs a guard that calls SdkObject.EnsureCanUseSdkType
 * and then the matching Can... predicate, throwing ReportTypeException with the report type in a
 * localized message. Device output builds a print task from the report's DAL entity and begins it
 * on the handle. File output passes the task to an image renderer instead.
 */
using System;

using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.CprAnalysis;
using ObroRo.SDK.Attributes;
using ObroRo.SDK.CaseModel;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.Utils;
using ObroRo.SDK.Printing;
using ObroRo.SDK.CPR.Printing;
using ObroRo.SDK.Printing.PrintTasks;
using ObroRo.SDK.Types;
using CprResources = ObroRo.SDK.CPR.Resources;
using Common.FeatureKey.Abstract;
using ObroRo.CodeStatDataModel.Entities;

namespace ObroRo.SDK.CPR
{
    [Feature(TraitTypeEnum.SdkCprReports)]
    public static class CprReportPrinter
    {
        /// <summary>
        /// Passes byPeriod false. The returned task has already run BeginPrint on hDC, so the
        /// caller goes straight to printing pages.
        /// </summary>
        public static IPrintTask BeginPrintCprReportByMinute(this IReport report, IntPtr hDC, bool hideGauges, bool hidePatientInformation)
        {
            return BeginPrintCprReport(report, false, hDC, hideGauges, hidePatientInformation);
        }

        public static void PrintCprReportByMinuteToFile(this IReport report, string fileName, SdkImageFormat fileFormat, bool hideGauges, bool hidePatientInformation)
        {
            PrintCprReportToFile(report, false, fileName, fileFormat, hideGauges, hidePatientInformation);
        }

        /// <summary>
        /// Passes byPeriod true. It otherwise matches the by-minute method.
        /// </summary>
        public static IPrintTask BeginPrintCprReportByPeriod(this IReport report, IntPtr hDC, bool hideGauges, bool hidePatientInformation)
        {
            return BeginPrintCprReport(report, true, hDC, hideGauges, hidePatientInformation);
        }
        public static void PrintCprReportByPeriodToFile(this IReport report, string fileName, SdkImageFormat fileFormat, bool hideGauges, bool hidePatientInformation)
        {
            PrintCprReportToFile(report, true, fileName, fileFormat, hideGauges, hidePatientInformation);
        }

        /// <summary>
        /// The task is built from the report's DAL entity, not from the IReport itself. The guard
        /// runs before construction, so a report without CPR data never creates a
        /// CprReportPrintTask.
        /// </summary>
        private static IPrintTask BeginPrintCprReport(IReport report, bool byPeriod, IntPtr hDC, bool hideGauges, bool hidePatientInformation)
        {
            EnsureCanPrintCprReport(report);

            CprReportPrintTask cprReportPrintTask = new CprReportPrintTask(report.GetDalEntity<IReportEntity>(), byPeriod, hideGauges, hidePatientInformation);
            cprReportPrintTask.BeginPrint(hDC);
            return cprReportPrintTask;
        }

        /// <summary>
        /// Does not call BeginPrint here; the renderer lays the task out itself. byPeriod is passed
        /// to the renderer as well, because it picks the paper width (11 in or 8.5 in) from it.
        /// </summary>
        private static void PrintCprReportToFile(IReport report, bool byPeriod, string fileName, SdkImageFormat fileFormat, bool hideGauges, bool hidePatientInformation)
        {
            EnsureCanPrintCprReport(report);

            CprReportPrintTask cprReportPrintTask = new CprReportPrintTask(report.GetDalEntity<IReportEntity>(), byPeriod, hideGauges, hidePatientInformation);
            CprReportImageRenderer cprReportImageRenderer = new CprReportImageRenderer(cprReportPrintTask, byPeriod);
            cprReportImageRenderer.SaveToFile(fileName, fileFormat);
        }

        /// <summary>
        /// The SDK-type check runs first, so a usage failure is raised before the data check.
        /// CanPrintCprReport repeats that check internally.
        /// </summary>
        private static void EnsureCanPrintCprReport(IReport report)
        {
            SdkObject.EnsureCanUseSdkType(typeof(CprReportPrinter));

            if (!report.CanPrintCprReport())
            {
                throw new ReportTypeException(
                    string.Format(CprResources.LocalizableStrings.ReportHasNoCprDataToPrint, report.Type));
            }
        }

        /// <summary>
        /// Uses DeviceReportPrintTask with false instead of CprReportPrintTask, so the gauge and
        /// patient-information options are not available for this summary.
        /// </summary>
        public static IPrintTask BeginPrintTrueCPRSummary(this IReport report, IntPtr hdc)
        {
            EnsureCanPrintTrueCprSummary(report);

            DeviceReportPrintTask deviceReportPrintTask = new DeviceReportPrintTask(report.GetDalEntity<IReportEntity>(), false);
            deviceReportPrintTask.BeginPrint(hdc);
            return deviceReportPrintTask;
        }

        public static void PrintTrueCPRSummaryToFile(this IReport report, string fileName, SdkImageFormat imageFormat)
        {
            EnsureCanPrintTrueCprSummary(report);

            DeviceReportPrintTask deviceReportPrintTask = new DeviceReportPrintTask(report.GetDalEntity<IReportEntity>(), false);

            // A plain ReportImageRenderer is used, not CprReportImageRenderer, so the
            // height-doubling layout loop does not apply here.
            ReportImageRenderer deviceReportImageRenderer = new ReportImageRenderer(deviceReportPrintTask);
            deviceReportImageRenderer.SaveToFile(fileName, imageFormat);
        }

        private static void EnsureCanPrintTrueCprSummary(IReport report)
        {
            SdkObject.EnsureCanUseSdkType(typeof(CprReportPrinter));

            if (!report.CanPrintTrueCPRSummary())
            {
                throw new ReportTypeException(
                    string.Format(CprResources.LocalizableStrings.ReportIsNotOfTrueCPRType, report.Type));
            }
        }

        /// <summary>
        /// The answer depends only on the report type being TrueCPR, not on what data the report
        /// contains.
        /// </summary>
        public static bool CanPrintTrueCPRSummary(this IReport report)
        {
            SdkObject.EnsureCanUseSdkType(typeof(CprReportPrinter));
            return report.Type == SdkReportType.TrueCPR;
        }

        /// <summary>
        /// The answer comes from the DAL entity's HasCPRReport flag, not from the report type, so a
        /// report can qualify for this, for the TrueCPR summary, for both, or for neither.
        /// </summary>
        public static bool CanPrintCprReport(this IReport report)
        {
            SdkObject.EnsureCanUseSdkType(typeof(CprReportPrinter));

            return report.GetDalEntity<IReportEntity>().HasCPRReport;
        }
    }
}
