using System;
using System.Drawing.Printing;
using System.IO;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.PrintingSupport;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CodeStat.Reports.Reports;
using ObroRo.CodeStat.Reports.Resources;


namespace ObroRo.CodeStat.Reports.PreviewWindow
{
	/// <summary>
	/// Document Viewer implements the full Page: menu toolbar, document, etc.
	/// </summary>
  public class CodeStatReportsDocumentViewer : System.Windows.Controls.DocumentViewer
  {
    #region PrinterSettingsChanged Events

      /// <summary>
      /// Occurs when printer settings changed event.
      /// We launch this event to pass changed printerSettings to a client.
      /// </summary>
    public event EventHandler<PrinterSettingsChangedEventArgs> PrinterSettingsChanged;

    #endregion

    /// <summary>
    /// Flags enum: Cancel is zero, so it means no flag is set. Print and PrintSettingsChanged can
    /// be combined.
    /// </summary>
    [Flags]
    private enum PrintDialogResultStatus
    {
      Cancel = 0x000,
      PrintSettingsChanged = 0x001,
      Print = 0x002
    }


    #region OnPrintCommand

    /// <summary>
    /// Called when print command executed.
    /// </summary>
    protected override void OnPrintCommand()
    {
      // Suggest our dialog to user
      PrintDialog printDialog = new PrintDialog();

      // This is the only place the dialog is shown. The returned flags decide whether to print,
      // whether to only report changed settings, or whether to do nothing.
      PrintDialogResultStatus printDialogResult = ShowPrinterSelectionDialog(printDialog);

      // Read after the dialog closes, so it holds any settings the dialog just stored as the
      // application default.
      PrinterSettings printerSettings = ApplicationWideServices.Lookup<IPrintingSettingsService>().DefaultApplicationPrinterSettings;
      if ((printDialogResult & PrintDialogResultStatus.Print) == PrintDialogResultStatus.Print)
      {
        // Launch view change event only after that we can launch user event
        DoPrint(printDialog, printerSettings, (printDialogResult & PrintDialogResultStatus.PrintSettingsChanged) == PrintDialogResultStatus.PrintSettingsChanged);
      }
      else
      {
        // Only the settings-changed flag is possible here, because Print is not set. Cancel raises
        // no event.
        if (printDialogResult == PrintDialogResultStatus.PrintSettingsChanged)
        {
          InvokePrinterSettingsChanged(printDialog.PrintTicket, ApplicationWideServices.Lookup<IPrintingSettingsService>().DefaultApplicationPrinterSettings);
        }
      }
    }

    #endregion

    private void InvokePrinterSettingsChanged(PrintTicket printTicket, PrinterSettings printerSettings)
    {
      // Copied to a local so a handler that unsubscribes between the null check and the call
      // cannot cause a null invocation.
      EventHandler<PrinterSettingsChangedEventArgs> printerSettingsChanged = PrinterSettingsChanged;
      if (printerSettingsChanged != null)
      {
        // Handlers receive the current document and may put a rebuilt one in the args. The viewer
        // then shows whatever the args hold. With no subscriber, Document stays unchanged.
        PrinterSettingsChangedEventArgs printerSettingsChangedEventArgs = new PrinterSettingsChangedEventArgs(Document, printTicket, printerSettings);
        printerSettingsChanged(this, printerSettingsChangedEventArgs);

        // And set change Document for a viewer
        Document = printerSettingsChangedEventArgs.Document;
      }
    }

    #region DoPrint

    /// <summary>
    /// Does the print.
    /// </summary>
    /// <param name="printDialog">The print dialog.</param>
    /// <param name="printerSettings">The printer settings.</param>
    /// <param name="isDirty">if set to <c>true</c> [is dirty].</param>
    private void DoPrint
    (
      PrintDialog printDialog,
      PrinterSettings printerSettings,
      bool isDirty
    )
    {
      // Raised before printing so a handler can rebuild the document for the new settings. The
      // print below then uses the rebuilt document.
      if (isDirty)
      {
        InvokePrinterSettingsChanged(printDialog.PrintTicket, printerSettings);
      }

      // Document is read after the event, so the printed paginator is the one a handler may have
      // replaced.
      printDialog.PrintDocument(Document.DocumentPaginator, LocalizableStrings.StatusPrintCurrentView);
    }

    #endregion

    #region ApplySettings

    /// <summary>
    /// Applies the settings.
    /// </summary>
    /// <param name="printTicket">The print ticket.</param>
    /// <param name="printQueue">The print queue.</param>
    /// <param name="printerSettings">The printer settings.</param>
    private static void ApplySettings
    (
      PrintTicket printTicket,
      PrintQueue printQueue,
      ref PrinterSettings printerSettings
    )
    {
      // Take dev mode
      byte[] devModeArray = ReportsConfigurationHelper.GetDevModeArray(printQueue, printTicket);

      // convert to Printer Settings
      if (PrinterConfigurationHelper.CopyDevModeArrayToPrinterSettings(devModeArray, ref printerSettings))
      {
        // Set static instance printer settings
        ApplicationWideServices.Lookup<IPrintingSettingsService>().DefaultApplicationPrinterSettings = printerSettings;
      }
    }

    #endregion

    #region ShowPrintDialogWindow

    /// <summary>
    /// Use when dealing with modeless windows to display a Print Dialog
    /// </summary>
    /// <param name="printDialog">The print dialog.</param>
    /// <returns>Nullable Boolean</returns>
    private static bool? ShowPrintDialogWindow(PrintDialog printDialog)
    {
      // Application.Current is null when no WPF Application exists. In that case the dialog is
      // shown without touching MainWindow.
      Application currentApp = System.Windows.Application.Current;
      Window currentMainWindow = currentApp == null ? null : System.Windows.Application.Current.MainWindow;  // save current MainWindow
      Window activeWindow = WpfHelper.GetActiveWindow(false);

      if (currentApp != null && activeWindow != null)
      {
        // Makes the active window the main window for the duration of the dialog, so a modeless
        // preview window is not left behind by it.
        currentApp.MainWindow = activeWindow;
      }

      // The finally block restores the saved main window even if ShowDialog throws.
      try
      {
        // Returns null or false when the user does not confirm. Callers treat both as not
        // confirmed.
        return printDialog.ShowDialog();
      }
      finally
      {
        if (currentApp != null && activeWindow != null)
        {
          currentApp.MainWindow = currentMainWindow;
        }
      }
    }

    #endregion

    #region CreateNewPrinterSettings

    /// <summary>
    /// Creates the new printer settings.
    /// </summary>
    /// <param name="selectedPrinterName">Name of the selected printer.</param>
    /// <param name="isLandscape">if set to <c>true</c> [is landscape].</param>
    /// <returns>New PrinterSettings</returns>
    private static PrinterSettings CreateNewPrinterSettings(string selectedPrinterName, bool isLandscape)
    {
      // Only the printer name and the orientation are carried over. Every other setting takes the
      // new printer's defaults.
      PrinterSettings newPrinterSettings = new PrinterSettings { PrinterName = selectedPrinterName };
      newPrinterSettings.DefaultPageSettings.Landscape = isLandscape;
      return newPrinterSettings;
    }

    #endregion

    #region IsSettingsDifferent

    /// <summary>
    /// Determines whether printer ticket properties are different
    /// </summary>
    /// <param name="printTicket">The print ticket.</param>
    /// <param name="currentPrintTicket">The current print ticket.</param>
    private static bool IsSettingsDifferent(PrintTicket printTicket, PrintTicket currentPrintTicket)
    {
      MemoryStream newPrintTicketMemoryStream = printTicket.GetXmlStream();
      MemoryStream currentPrintTicketMemoryStream = currentPrintTicket.GetXmlStream();

      // Tickets whose XML differs in length are different, so the byte comparison is skipped.
      if (currentPrintTicketMemoryStream.Length != newPrintTicketMemoryStream.Length)
      {
        return true;
      }

      byte[] currentPrintTicketBytes = currentPrintTicketMemoryStream.GetBuffer();
      byte[] newPrintTicketBytes = newPrintTicketMemoryStream.GetBuffer();
      for (int i = 0; i < currentPrintTicketBytes.Length; i++)
      {
        if (currentPrintTicketBytes[i].CompareTo(newPrintTicketBytes[i]) != 0)
        {
          return true;
        }
      }

      // Identical XML means the dialog left the ticket as it was.
      return false;
    }

    #endregion

    #region ShowPrinterSelectionDialog

    /// <summary>
    /// Shows the printer selection dialog.
    /// </summary>
    /// <param name="printDialog">The print dialog.</param>
    /// <returns>See PrintDialogResultStatus</returns>
    private static PrintDialogResultStatus ShowPrinterSelectionDialog(PrintDialog printDialog)
    {
      PrinterSettings printerSettings = ApplicationWideServices.Lookup<IPrintingSettingsService>().DefaultApplicationPrinterSettings;
      // Without a queue for the default settings, the dialog is never shown and the result is
      // Cancel.
      PrintQueue printQueue = ReportsConfigurationHelper.GetApplicationPrintQueue(printerSettings);

      if (printQueue != null)
      {
        // Kept as the baseline to compare the dialog's ticket against.
        PrintTicket currentPrintTicket = ReportsConfigurationHelper.CreatePrintTicket(printerSettings);

        printDialog.PrintQueue = printQueue;
        printDialog.PrintTicket = currentPrintTicket;

        // Show PrintDialog
        bool? dialogResult = ShowPrintDialogWindow(printDialog);

        // Only an explicit true counts as OK. Null and false fall through to the cancel path.
        if (dialogResult.HasValue && dialogResult.Value)
        {
          string selectedPrinterName = printDialog.PrintQueue.FullName;

          PrinterSettings newPrinterSettings;
          // On a printer switch, the ticket chosen in the dialog is replaced by one built from
          // fresh settings. Only the orientation survives the switch.
          if (printerSettings.PrinterName != selectedPrinterName)
          {
            // Create PrinterSettings
            newPrinterSettings = CreateNewPrinterSettings(selectedPrinterName, printerSettings.DefaultPageSettings.Landscape);

            // Create PrintTicket from print settings
            printDialog.PrintTicket = ReportsConfigurationHelper.CreatePrintTicket(newPrinterSettings);
          }
          else
          {
            newPrinterSettings = printerSettings;
          }

          // Copy PrintTicket into PrintSettings
          ApplySettings(printDialog.PrintTicket, printDialog.PrintQueue, ref newPrinterSettings);

          // Detect if settings changed
          bool isPrintSettingsChanged = IsSettingsDifferent(currentPrintTicket, printDialog.PrintTicket);

          // A confirmed dialog always prints. PrintSettingsChanged is added only when the final
          // ticket differs from the baseline.
          PrintDialogResultStatus result = PrintDialogResultStatus.Print;
          if (isPrintSettingsChanged)
          {
            result |= PrintDialogResultStatus.PrintSettingsChanged;
          }

          return result;
        }

        // Only settings to document
        bool isSettingsChanged = IsSettingsDifferent(currentPrintTicket, printDialog.PrintTicket);
        if (isSettingsChanged)
        {
          string selectedPrinterName = printDialog.PrintQueue.FullName;

          if (selectedPrinterName != printerSettings.PrinterName)
          {
            printerSettings = CreateNewPrinterSettings(selectedPrinterName, printerSettings.DefaultPageSettings.Landscape);
          }

          ApplySettings(printDialog.PrintTicket, printDialog.PrintQueue, ref printerSettings);

          // Settings-changed without Print tells the caller to update the view only.
          return PrintDialogResultStatus.PrintSettingsChanged;
        }
      }

      // Reached when there is no print queue, or when the dialog is cancelled without any change.
      return PrintDialogResultStatus.Cancel;
    }

    #endregion
  }
}
