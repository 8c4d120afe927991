namespace ObroRo.CSS.Renderer.LNRendererFactory
{
    using DeviceContextRenderer;
    using PdfRenderer;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The renderer factory class.
    /// </summary>
    [Guid("FA1E8468-1E42-45C9-9C3A-0DB8D66C62D5")]
    [ComVisible(true), ClassInterface(ClassInterfaceType.None), ProgId("RS10v1Renderer.RendererFactory")]
    public class RendererFactory : IRendererFactory
    {
        /// <summary>
        /// Creates the device context renderer.
        /// </summary>
        /// <param name="hdc">The handle to the device context.</param>
        /// <returns>The IRenderer interface to the newly created renderer.</returns>
        public IRenderer CreateDeviceContextRenderer(IntPtr hdc)
        {
            // Rejects a zero handle before any renderer is built. The exception carries no
            // parameter name.
            if (IntPtr.Zero == hdc)
            {
                throw new ArgumentNullException();
            }

            return new DeviceContextRenderer(hdc);
        }

        /// <summary>
        /// Creates the PDF renderer.
        /// </summary>
        /// <param name="pdfPageSize">The page size.</param>
        /// <returns>the IPdfRenderer interface to the newly created renderer.</returns>
        public IPdfRenderer CreatePdfRenderer(PdfPageSize pdfPageSize)
        {
            // pdfPageSize is not checked. Whatever is passed becomes the renderer's PageSize and
            // is applied to every page added through NewPage.
            return new PdfRenderer(pdfPageSize);
        }
    }
}
