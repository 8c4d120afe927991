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
	}
}
