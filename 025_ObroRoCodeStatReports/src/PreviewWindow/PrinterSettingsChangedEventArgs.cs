/*
 * Carries the document being printed, its WPF print ticket and its System.Drawing printer settings
 * as event data; Document and PrintTicket can be reassigned by any holder, while PrinterSettings
 * is fixed at construction.
 */
using System;
using System.Windows.Documents;
using System.Drawing.Printing;
using System.Printing;

namespace ObroRo.CodeStat.Reports.PreviewWindow
{
	public class PrinterSettingsChangedEventArgs: EventArgs
	{
		public PrinterSettingsChangedEventArgs(IDocumentPaginatorSource documentPaginatorSource, PrintTicket printTicket, PrinterSettings printerSettings)
		{
			Document = documentPaginatorSource;
			PrinterSettings = printerSettings;
			PrintTicket = printTicket;
		}

		public IDocumentPaginatorSource Document { get; set; }
		public PrinterSettings PrinterSettings { get; private set; }

		public PrintTicket PrintTicket { get; set; }

	}
}
