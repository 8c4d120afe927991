/*
 * Exposes CprReportPrinter to COM clients, which cannot call static extension methods, through an
 * interface and a stateless adapter class. Each explicit interface member passes its arguments
 * unchanged to the static method of the same name, so the guards, results and exceptions are
 * identical. ClassInterfaceType.None together with ComDefaultInterface means COM clients see only
 * the ICprReportPrinter members.
 */
using System;
using System.Runtime.InteropServices;

using ObroRo.SDK.CaseModel;
using ObroRo.SDK.Printing;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.CPR
{
    /// <summary>
    /// InterfaceIsIUnknown binds clients by vtable slot, so reordering members or changing the Guid
    /// breaks clients that were already compiled against this interface.
    /// </summary>
    [ComVisible(true)]
    [Guid("FA7CA60D-9BD6-48CD-AF60-00C9DDA14598")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICprReportPrinter
    {
        /// <summary>
        /// Each member mirrors a CprReportPrinter extension method, with the report moved to an
        /// ordinary first parameter.
        /// </summary>
        IPrintTask BeginPrintCprReportByMinute(IReport report, IntPtr hDC, bool hideGauges, bool hidePatientInformation);

        void PrintCprReportByMinuteToFile(IReport report, string fileName, SdkImageFormat fileFormat, bool hideGauges, bool hidePatientInformation);

        IPrintTask BeginPrintCprReportByPeriod(IReport report, IntPtr hDC, bool hideGauges, bool hidePatientInformation);

        void PrintCprReportByPeriodToFile(IReport report, string fileName, SdkImageFormat fileFormat, bool hideGauges, bool hidePatientInformation);

        IPrintTask BeginPrintTrueCPRSummary(IReport report, IntPtr hdc);

        void PrintTrueCPRSummaryToFile(IReport report, string fileName, SdkImageFormat imageFormat);

        bool CanPrintTrueCPRSummary(IReport report);

        bool CanPrintCprReport(IReport report);
    }

    /// <summary>
    /// The class carries no state, so any instance behaves the same.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("CEA69297-14F4-44B9-9808-E932F1B51F3B")]
    [ComDefaultInterface(typeof(ICprReportPrinter))]
    [ComVisible(true)]
    public class CprReportPrinterComAdapter : ICprReportPrinter
    {
        /// <summary>
        /// The interface is implemented explicitly, so these members can be reached only through
        /// ICprReportPrinter, not as public methods of the class.
        /// </summary>
        IPrintTask ICprReportPrinter.BeginPrintCprReportByMinute(IReport report, IntPtr hDC, bool hideGauges, bool hidePatientInformation)
        {
            return CprReportPrinter.BeginPrintCprReportByMinute(report, hDC, hideGauges, hidePatientInformation);
        }

        void ICprReportPrinter.PrintCprReportByMinuteToFile(IReport report, string fileName, SdkImageFormat fileFormat, bool hideGauges, bool hidePatientInformation)
        {
            CprReportPrinter.PrintCprReportByMinuteToFile(report, fileName, fileFormat, hideGauges, hidePatientInformation);
        }

        IPrintTask ICprReportPrinter.BeginPrintCprReportByPeriod(IReport report, IntPtr hDC, bool hideGauges, bool hidePatientInformation)
        {
            return CprReportPrinter.BeginPrintCprReportByPeriod(report, hDC, hideGauges, hidePatientInformation);
        }

        void ICprReportPrinter.PrintCprReportByPeriodToFile(IReport report, string fileName, SdkImageFormat fileFormat, bool hideGauges, bool hidePatientInformation)
        {
            CprReportPrinter.PrintCprReportByPeriodToFile(report, fileName, fileFormat, hideGauges, hidePatientInformation);
        }

        IPrintTask ICprReportPrinter.BeginPrintTrueCPRSummary(IReport report, System.IntPtr hdc)
        {
            return CprReportPrinter.BeginPrintTrueCPRSummary(report, hdc);
        }

        void ICprReportPrinter.PrintTrueCPRSummaryToFile(IReport report, string fileName, SdkImageFormat imageFormat)
        {
            CprReportPrinter.PrintTrueCPRSummaryToFile(report, fileName, imageFormat);
        }

        bool ICprReportPrinter.CanPrintTrueCPRSummary(IReport report)
        {
            return CprReportPrinter.CanPrintTrueCPRSummary(report);
        }

        bool ICprReportPrinter.CanPrintCprReport(IReport report)
        {
            return CprReportPrinter.CanPrintCprReport(report);
        }
    }
}
