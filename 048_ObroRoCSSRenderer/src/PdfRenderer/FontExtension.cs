/*
 * Builds a PDFsharp XFont that matches a GDI+ Font's name, size and style, with Unicode encoding
 * and the font always embedded.
 */
using System.Drawing;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace ObroRo.CSS.Renderer.PdfRenderer
{
	public static class FontExtension
	{
		public static XFont ToXFontWithUnicodeSupport(this Font font)
		{
			var options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Always);
			return new XFont(font.Name, font.Size, (XFontStyleEx)font.Style, options);
		}
	}
}
