/*
 * Defines the print pipeline for a report. Both internal entry points first call the derived
 * PrepareDocument with the printer settings and then the derived print step or Preview, so
 * preparation comes before output. It also measures the printer page from a Graphics device
 * context: it converts the page size from millimetres to inches, records the size and margins in
 * LayoutSize and LayoutMargins, and derives the printable rectangle inside them.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using ObroRo.CodeStat.Reports.Enumerations;

namespace ObroRo.CodeStat.Reports.Reports.Abstract
{
    public abstract class Report
    {

        protected const float MMperInch = 25.4f;
        /// <summary>
        /// 5.5 mm divided by MMperInch gives a minimum margin of about 0.217 inch, which is passed
        /// to GetMarginsExtra.
        /// </summary>
        private const float MinMarginSizeMM = (float)5.5;

        protected abstract void PrepareDocument(PrintMode printMode, PrinterSettings printerSettings);

        protected abstract void Print(PrintMode printMode);

        internal virtual void Print(PrintMode printMode, PrinterSettings printerSettings)
        {
            PrepareDocument(printMode, printerSettings);
            Print(printMode);
        }

        internal PrintDocument Preview(PrinterSettings printerSettings)
        {
            PrepareDocument(PrintMode.Preview, printerSettings);
            return Preview();
        }

        /// <summary>
        /// Returns null unless a derived class overrides it.
        /// </summary>
        protected virtual PrintDocument Preview()
        {
            return null;
        }

        protected RectangleF GetMarginsExtra(IntPtr printerDC)
        {
            return ReportsConfigurationHelper.GetMarginsExtra(printerDC, MinMarginSizeMM / MMperInch);
        }

        public SizeF LayoutSize { get; protected set; }
        public RectangleF LayoutMargins { get; protected set; }

        protected void Measure(Graphics graphics, out RectangleF printableArea, out RectangleF margins)
        {
            var hDc = IntPtr.Zero;

            try
            {
                hDc = graphics.GetHdc();
                // HorzSize and VertSize return millimetres, so dividing by 25.4 yields inches; a
                // page 216 mm wide gives about 8.5.
                var pageWidth  = (float)ReportsConfigurationHelper.GetDeviceCaps(hDc, ReportsConfigurationHelper.HorzSize) / MMperInch;
                var pageHeight = (float)ReportsConfigurationHelper.GetDeviceCaps(hDc, ReportsConfigurationHelper.VertSize) / MMperInch;

                margins = GetMarginsExtra(hDc);

                LayoutSize = new SizeF(pageWidth, pageHeight);
                LayoutMargins = margins;
                printableArea = new RectangleF(margins.Left, margins.Top, pageWidth - margins.Right - margins.Left, pageHeight - margins.Bottom - margins.Top);
            }
            finally
            {
                graphics.ReleaseHdc(hDc);
            }
        }
    }
}
