/*
 * Prints device case reports through a COM single-report printer object that draws directly onto
 * the printer's device context. PrepareDocument builds and configures that object from the report
 * configuration before the base preparation runs. BeginPrint hands it the details rectangle and
 * stores the page count it returns, and PrintReportDetails has it draw each page and end printing
 * after the last one. Create picks the test-log subclass for test-log reports and the general
 * viewer subclass otherwise; each subclass supplies its own header, caption and orientation, and
 * Dispose releases the COM object.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using ObroRo.CodeStat.Reports.Headers;
using ObroRo.CodeStat.Reports.Reports.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.Interop.CaseReports;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.CodeStat.Reports.Reports.CaseReports
{
	abstract class ViewerPrintOutReportBase: DeviceReport, IDisposable
	{
		private IViewerPrintOut _viewerPrintOut;
		private readonly IReportEntity _reportEntity;
		private readonly IDeviceReportConfiguration _reportConfiguration;

		protected ViewerPrintOutReportBase(IDeviceReportData deviceReportData)
			:base(deviceReportData)
		{
			_reportEntity = deviceReportData.ReportEntity;
			_reportConfiguration = deviceReportData.ReportConfiguration;
		}

		/// <summary>
		/// Builds a new printer object on each call and copies the whole configuration onto it: the
		/// report entity first, then every region and TrueCPR channel visibility entry, then
		/// events, sweep speed, ECG filter, impedance, twelve-lead and scale settings and the
		/// source TrueCPR viewer.
		/// </summary>
		IViewerPrintOut GetViewerPrintOut()
		{

			var printOut = new CLNSingleReportPrinterClass();

			printOut.AttachReportEntity(_reportConfiguration.DeviceReportType, _reportEntity);

			foreach (var regionVisibility in _reportConfiguration.RegionVisibility)
			{
				printOut.SetRegionVisible(regionVisibility.Key, regionVisibility.Value);
			}

			foreach (var regionVisibility in _reportConfiguration.TrueCPRChannelVisibility)
			{
				printOut.SetTrueCPRChannelVisible(regionVisibility.Key, regionVisibility.Value); 
			}

			printOut.SetCVEventsVisibility(_reportConfiguration.IsCVEventsVisible);

			printOut.SetSweepSpeed(_reportConfiguration.SweepSpeed);

			printOut.SetEcgFilterId(_reportConfiguration.EcgFilterId);

			printOut.SetImpedanceView(_reportConfiguration.ImpedanceView);

			printOut.SetTwelveLeadType(_reportConfiguration.TwelveLeadType);

			printOut.SetTwelveLeadFormat(_reportConfiguration.TwelveLeadFormat);

			printOut.SetScaleInfos(_reportConfiguration.ScaleInfos);

			printOut.SetSourceTrueCPRViewer(_reportConfiguration.TrueCPRViewer);

			return printOut;
		}

		/// <summary>
		/// Page index handed to the printer object; subclasses can override it to remap pages,
		/// while the end-of-printing check still uses CurrPageIndex.
		/// </summary>
		protected virtual int GetCurrectPageIndex()
		{
			return CurrPageIndex;
		}

		protected override void PrepareDocument(PrintDocument printDocument)
		{
			// The printer object is created here, so PrepareDocument must run before BeginPrint
			// and PrintReportDetails, which both call into it.
			_viewerPrintOut = GetViewerPrintOut();

			base.PrepareDocument(printDocument);
		}

		protected override void PrintReportDetails(Graphics graphics)
		{
			// While the HDC is held, GDI+ drawing on this Graphics is not allowed, so the finally
			// block releases it even when the native call throws.
			IntPtr dc = graphics.GetHdc();

			try
			{

				_viewerPrintOut.PrintPage(dc.ToInt32(), GetCurrectPageIndex());

				// Printing ends only when CurrPageIndex equals NumPages; for a three-page report
				// that is when CurrPageIndex is 3.
				if (NumPages - CurrPageIndex == 0)
				{
					_viewerPrintOut.EndPrinting(dc.ToInt32());
				}
			}
			finally
			{
				graphics.ReleaseHdc(dc);
			}
		}

		/// <summary>
		/// Begins the rendring of the data to print
		/// </summary>
		/// <param name="gr">The graphic passed in to draw onto </param>
		/// <param name="detailsRect">The rectangle in which to print</param>
		protected override void BeginPrint(Graphics gr, RectangleF detailsRect)
		{
			IntPtr dc = gr.GetHdc();

			try
			{
				// The rectangle is passed as top, left, bottom, right, each cast to int so
				// fractions are dropped; a top of 50.7 becomes 50.
				NumPages = _viewerPrintOut.BeginPrinting(dc.ToInt32(), (int)detailsRect.Top,
													(int)detailsRect.Left, (int)detailsRect.Bottom,
													(int)detailsRect.Right);
			}
			finally
			{
				gr.ReleaseHdc(dc);
			}
		}

		/// <summary>
		/// Only LN_TESTLOG_REPORTS yields a TestLogReport; every other printed report type yields a
		/// ViewerPrintOutReport.
		/// </summary>
		public static Report Create(IDeviceReportData dataSource)
		{
			if (dataSource.ReportConfiguration.DeviceReportType == LNPrintedReportType.LN_TESTLOG_REPORTS)
			{
				return new TestLogReport(dataSource);
			}

			return new ViewerPrintOutReport(dataSource);
		}

		public void Dispose()
		{
			// Releases the COM object created in PrepareDocument, dropping all its wrapper
			// references at once.
			Marshal.FinalReleaseComObject(_viewerPrintOut);
		}
	}

	class TestLogReport : ViewerPrintOutReportBase
	{
		private readonly IDeviceReportData _reportData;
		private readonly DeviceDataReportHeader _deviceDataReportHeader;

		internal TestLogReport(IDeviceReportData reportData) :
			base(reportData)
		{
			_reportData = reportData;
			_deviceDataReportHeader = new DeviceDataReportHeader(_reportData);
		}

		protected override RenderObject CreateHeaderContent(Graphics graphics, RectangleF headerArea, out string deviceReportTitle)
		{
			// The caption comes from the DeviceDataReportHeader built with the localized test-log
			// caption.
			deviceReportTitle = _deviceDataReportHeader.ReportCaption;

			// Only the area's location and width are kept; the height starts at zero and Measure
			// grows text elements to fit before the header is returned.
			var header = HeaderFooterFactory.CreateHeader(_deviceDataReportHeader, new RectangleF (headerArea.Location, new SizeF (headerArea.Width, 0)));
			header.Measure (graphics);

			return header;
		}

		protected override string GetReportCaption()
		{
			return _deviceDataReportHeader.ReportCaption;
		}

		protected override void PrepareDocument(PrintDocument printDocument)
		{
			// Non-TrueCPR test logs print landscape when the case-report ShowService setting is
			// true and portrait otherwise; TrueCPR test logs are always portrait. Orientation is
			// set before the base call builds the printer object and continues preparation.
			if (_reportData.ReportEntity.Type != ReportType.REPORT_TYPE_TRUE_CPR)
			{
				printDocument.PrinterSettings.DefaultPageSettings.Landscape =
					ApplicationWideServices.Lookup<CSS.ToolBox.ServiceLocator.Abstract.IConfigurationService>()
					.Configuration.FeatureSpecificSettings.CaseReportSettings.ShowService;
			}
			else
			{
				printDocument.PrinterSettings.DefaultPageSettings.Landscape = false;
			}

			base.PrepareDocument(printDocument);
		}


	}


	class ViewerPrintOutReport : ViewerPrintOutReportBase
	{
		private readonly IDeviceReportData _reportData;
		private readonly DeviceReportHeader _deviceReportHeader;

		public ViewerPrintOutReport(IDeviceReportData reportData) : 
			base (reportData)
		{
			_reportData = reportData;
			_deviceReportHeader = new DeviceReportHeader(_reportData);
		}

		protected override void PrepareDocument(PrintDocument printDocument)
		{
			// Landscape is the default; continuous summary, continuous complete, twelve-lead and
			// TrueCPR system reports switch to portrait, and twelve-lead reports also pass false
			// to SetPrintReportHeader.
			bool isLandscape = true;

			var reportType = _reportData.ReportEntity.Type;

			if (reportType == ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY || reportType == ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE || reportType == ReportType.REPORT_TYPE_TWELVE_LEAD || reportType == ReportType.REPORT_TYPE_TRUE_CPR_SYSTEM)
			{
				if (reportType == ReportType.REPORT_TYPE_TWELVE_LEAD)
				{
					SetPrintReportHeader(false);
				}

				isLandscape = false;
			}

			printDocument.PrinterSettings.DefaultPageSettings.Landscape = isLandscape;

			base.PrepareDocument(printDocument);
		}

		protected override RenderObject CreateHeaderContent(Graphics graphics, RectangleF headerArea, out string deviceReportTitle)
		{
			// Header == Title Plus Data
			deviceReportTitle = _deviceReportHeader.ReportCaption;

			// Unlike the test-log report, the full header area including its height is passed in,
			// then measured against the print graphics.
			var header = HeaderFooterFactory.CreateHeader(_deviceReportHeader, headerArea);

			header.Measure(graphics);

			return header;
		}

		protected override string GetReportCaption()
		{
			return _deviceReportHeader.ReportCaption;
		}
	}
}
