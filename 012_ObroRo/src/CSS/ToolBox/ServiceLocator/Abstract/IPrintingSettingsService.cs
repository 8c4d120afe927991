/*
 * A service that holds the application's default printer settings, shows the printer properties
 * and reports whether any printers are available.
 */
using System.Drawing.Printing;
using System.Runtime.InteropServices;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Abstract
{
    [ComVisible(true)]
    public interface IPrintingSettingsService : IService
    {
        PrinterSettings DefaultApplicationPrinterSettings { get; set; }

        bool ShowPrinterProperties();

        bool EnsureIsPrinterAvailable();

        bool IsPrintersAvailable { get; }
    }
}
