/*
 * Declares the COM-visible renderer contract: a Graphics surface, a table-of-contents flag, and
 * calls that add report and section strings, set page numbers and delete the last page.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.CSS.Renderer
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("386A8835-98C5-47AB-8477-B9F4D5D288A8")]
	public interface IRenderer : IDisposable
	{
		IGraphics Graphics { get; }

		bool		HasTableOfContents { get; }

		void AddReport(string report);
		void AddReportSection(string reportSection);

		void DeleteLastPage();

		void SetReportPageNumber(int reportPageNumber);

		void SetReportSectionPageNumber(int reportSectionPageNumber);
	}
}
