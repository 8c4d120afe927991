/*
 * Declares the COM-visible contract for a PDF renderer, extending IRenderer with page creation and
 * orientation, page counting, page dimensions and saving, and defines the page-size values that
 * contract reports. A further internal enum classifies table-of-contents report kinds and stays
 * hidden from COM.
 */
namespace ObroRo.CSS.Renderer.PdfRenderer
{
    using System;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.Runtime.InteropServices;
    using ComTypes = ObroRo.CSS.Renderer.ComTypes;

    [GuidAttribute("B1DCE52E-72B3-4E09-A22F-D069FBCD2DF6")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IPdfRenderer : IRenderer, IDisposable
    {
        void ChangeCurrentPageOrientation(bool bLandscape);
        void CreateTableOfContent();
        void NewPage(bool bLandscape);
        int PageCount { get; }
        int PageCountForCaseSummary { get; }
        /// <summary>
        /// Unlike the other page counts, this one has a setter, so callers can assign it as well as
        /// read it.
        /// </summary>
        int PageCountForTableOfContents { get; set; }
        float PageHeightMm { get; }
        PdfPageSize PageSize { get; }
        float PageWidthMm { get; }
        void Save(string path);
    }

    [ComVisible(true)]
    public enum PdfPageSize
    {
        /// <summary>
        /// Zero is the enum default, so an uninitialised PdfPageSize reads as Unknown.
        /// </summary>
        Unknown = 0,
        Letter = 1,
        A4 = 2
    }

    internal enum TableOfContentsReportType
    {
        Unspecified = 0,
        ReportSection = 1,
        OrdinaryReport = 2
    }
}
