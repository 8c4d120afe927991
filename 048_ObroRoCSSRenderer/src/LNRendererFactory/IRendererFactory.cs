/*
 * Declares the COM entry point that creates a renderer for a device-context handle, or a PDF
 * renderer for a page size.
 */
using System;
using ObroRo.CSS.Renderer.PdfRenderer;
using System.Runtime.InteropServices;

namespace ObroRo.CSS.Renderer.LNRendererFactory
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("45DF7103-D064-46AA-837D-E7F29E48C5C3")]
	public interface IRendererFactory
	{
		IRenderer CreateDeviceContextRenderer(IntPtr hdc);
		IPdfRenderer CreatePdfRenderer(PdfPageSize pdfPageSize);
	}
}
