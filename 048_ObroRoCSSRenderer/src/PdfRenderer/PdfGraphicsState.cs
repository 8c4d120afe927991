using PdfSharp.Drawing;

namespace ObroRo.CSS.Renderer.PdfRenderer
{
	/// <summary>
	/// Carries the PDFsharp state inside the AbstractGraphicsState that IGraphics.Save and Restore
	/// exchange.
	/// </summary>
	public class PdfGraphicsState : AbstractGraphicsState
	{
		public XGraphicsState PortDocFormatGraphicsState { get; set; }

		/// <summary>
		/// The state of the GDI+ graphics that PdfGraphics keeps beside the XGraphics.
		/// </summary>
		public System.Drawing.Drawing2D.GraphicsState GdiGraphicsState { get; set; }
	}
}
