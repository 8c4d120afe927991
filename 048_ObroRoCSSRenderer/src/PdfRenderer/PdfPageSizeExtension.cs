using System;
using PdfSharp;

namespace ObroRo.CSS.Renderer.PdfRenderer
{
    /// <summary>
    /// Extension class to convert the pdf page size to pdf sharp page size.
    /// </summary>
    public static class PdfPageSizeExtension
    {
        /// <summary>
        /// extension class convert the pdf page size to pdf sharp page size
        /// </summary>
        /// <param name="pdfPageSize">
        /// Specifies the pdf page size.
        /// </param>
        /// <returns>
        /// Converted pdf sharp page size.
        /// </returns>
        public static PageSize ToPdfSharpPageSize(this PdfPageSize pdfPageSize)
        {
            if (pdfPageSize == PdfPageSize.Letter)
                return PageSize.Letter;
            if (pdfPageSize == PdfPageSize.A4)
                return PageSize.A4;
            // Only Letter and A4 are mapped. Any other value throws ArgumentException, which in
            // the PdfGraphics constructor happens after its page was added.
            throw new ArgumentException("pdfPageSize");
        }
    }
}
