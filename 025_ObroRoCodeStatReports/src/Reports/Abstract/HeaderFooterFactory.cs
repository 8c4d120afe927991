using System;
using System.Drawing;
using ObroRo.CodeStat.Reports.Headers.Abstract;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.Reports.Reports.Abstract
{
	/// <summary>
	/// Factory to create header and footer.
	/// </summary>
	internal static class HeaderFooterFactory
	{
		/// <summary>
		/// Creates the title.
		/// </summary>
		/// <param name="reportCaption">The report caption.</param>
		/// <param name="titleArea">The TitleArea.</param>
		/// <returns>Report title.</returns>
		public static DocumentSection CreateTitle(string reportCaption, RectangleF titleArea)
		{
			// The title section has no border and holds one bold 13-point caption centred across
			// the given width; only the area's width is used, not its location.
			var section = new DocumentSection(titleArea.Width) { ShowBorder = false };
			var title1 = new RenderText(reportCaption, new PointF(0f, 0), section.Size.Width)
			{
				FontSize = 13,
				IsBold = true,
				HorizontalAlignment = RenderHorizontalTextAlignment.Center
			};

			section.Add(title1);

			return section;
		}

		/// <summary>
		/// Creates the header.
		/// </summary>
		/// <param name="deviceDataHeader">The header data.</param>
		/// <param name="headerArea">The HeaderArea.</param>
		/// <returns>Header.</returns>
		public static RenderObject CreateHeader(IDeviceDataHeader deviceDataHeader, RectangleF headerArea)
		{
			// Device-data headers stack the title, a separator line and the device table, which is
			// given an empty point and the full header width.
			var headerSection = new DocumentSection(headerArea.Location, headerArea.Size.Width);

			headerSection.Add(CreateTitle(deviceDataHeader.ReportCaption, headerArea));
			headerSection.AddLine();
			headerSection.Add(CreateDeviceDataSection(deviceDataHeader, Point.Empty, headerArea.Width));

			return headerSection;
		}

		/// <summary>
		/// Creates the header.
		/// </summary>
		/// <param name="deviceReportHeader">The header data.</param>
		/// <param name="headerArea">The HeaderArea.</param>
		/// <returns>Header.</returns>
		public static RenderObject CreateHeader(IDeviceReportHeader deviceReportHeader, RectangleF headerArea)
		{
			// Borderless container that receives the title, a separator, the label/value table
			// and, depending on report type, the time-adjustment note.
			var headerSection = new DocumentSection(headerArea.Location, headerArea.Size.Width) { ShowBorder = false };
			var titleSection = CreateTitle(deviceReportHeader.ReportCaption, headerArea);
			headerSection.Add(titleSection);
			headerSection.AddLine();
			headerSection.Add(CreateReportHeaderSection(deviceReportHeader, PointF.Empty, headerSection.Size.Width));

			// The note is always created and added; when IsTimeAdjustmentLabelVisible is false it
			// is only marked Hidden, so RenderText.Draw and Measure skip it.
			var timeAdjustmentLabel = new RenderText(deviceReportHeader.TimeAdjustmentLabel)
			{
				HorizontalAlignment = RenderHorizontalTextAlignment.Left,
				Hidden = !deviceReportHeader.IsTimeAdjustmentLabelVisible
			};

			// For report types other than continuous summary, continuous complete and TrueCPR
			// system, the note goes inside the title section at the title's location, spanning the
			// title's width with zero height, which RenderText.Measure then grows to the text's
			// measured height.
			if (deviceReportHeader.ReportType != ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY &&
				deviceReportHeader.ReportType != ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE &&
				deviceReportHeader.ReportType != ReportType.REPORT_TYPE_TRUE_CPR_SYSTEM)
			{
				timeAdjustmentLabel.Location = titleSection.Location;
				timeAdjustmentLabel.Size = new SizeF(titleSection.Size.Width, 0);
				titleSection.Add(timeAdjustmentLabel);
			}
			else
			{
				// For the three continuous and system report types the note gets its own row below
				// the table: full header width, a minimum height of 0.2 in RenderText's inch
				// units, and vertical centring within that row.
				timeAdjustmentLabel.Size = new SizeF(headerSection.Size.Width, .2f);
				timeAdjustmentLabel.VerticalAlignment = RenderVerticalTextAlignment.Middle;
				
				headerSection.AddLine();
				headerSection.Add(timeAdjustmentLabel);
			}

			return headerSection;
		}

		/// <summary>
		/// Creates device data.
		/// </summary>
		/// <param name="deviceDataHeader">Data for header.</param>
		/// <returns>Device data section render object.</returns>
		private static DocumentSection CreateDeviceDataSection(IDeviceDataHeader deviceDataHeader, PointF location, float width)
		{
			// Only REPORT_TYPE_TRUE_CPR gets the TrueCPR layout; every other report type, TrueCPR
			// system included, falls through to the LifePak layout.
			if (deviceDataHeader.ReportType == ReportType.REPORT_TYPE_TRUE_CPR)
			{
				return CreateTrueCPRDeviceDataSection(deviceDataHeader, location, width);
			}
			return CreateLifePakDeviceDataSection(deviceDataHeader, location, width);
		}

		/// <summary>
		/// Creates device data.
		/// </summary>
		/// <param name="deviceDataHeader">Data for header.</param>
		/// <returns>Device data section render object.</returns>
		private static DocumentSection CreateLifePakDeviceDataSection(IDeviceDataHeader deviceDataHeader, PointF location, float width)
		{
			// Three rows by four columns, with the indexer taking the column first: columns 0 and
			// 1 hold type, ID and serial-number labels and values in rows 0 to 2, and columns 2
			// and 3 hold the configuration and software-version pairs in rows 0 and 1, leaving row
			// 2 of the right half empty.
			var deviceDataTable = new RenderTable(3, 4, location, width)
			{
				ShowBorder = true
			};

			deviceDataTable[0, 0].Content = deviceDataHeader.DeviceTypeLabel;
			deviceDataTable[0, 1].Content = deviceDataHeader.DeviceIdLabel;
			deviceDataTable[0, 2].Content = deviceDataHeader.DeviceSerialNumberLabel;

			deviceDataTable[1, 0].Content = deviceDataHeader.DeviceType;
			deviceDataTable[1, 1].Content = deviceDataHeader.DeviceId;
			deviceDataTable[1, 2].Content = deviceDataHeader.DeviceSerialNumber;

			deviceDataTable[2, 0].Content = deviceDataHeader.DeviceConfigurationLabel;
			deviceDataTable[2, 1].Content = deviceDataHeader.SoftwareVersionLabel;

			deviceDataTable[3, 0].Content = deviceDataHeader.DeviceConfiguration;
			deviceDataTable[3, 1].Content = deviceDataHeader.SoftwareVersion;

			return deviceDataTable;
		}

		/// <summary>
		/// Creates TrueCPR device data.
		/// </summary>
		/// <param name="deviceDataHeader">Data for header.</param>
		/// <returns>Device data section render object.</returns>
		private static DocumentSection CreateTrueCPRDeviceDataSection(IDeviceDataHeader deviceDataHeader, PointF location, float width)
		{
			// Two rows by four columns, column index first: the left pair shows type and ID, the
			// right pair shows serial number and software version; device configuration does not
			// appear in this layout.
			var deviceDataTable = new RenderTable(2, 4, location, width)
			{
				ShowBorder = true
			};

			deviceDataTable[0, 0].Content = deviceDataHeader.DeviceTypeLabel;
			deviceDataTable[0, 1].Content = deviceDataHeader.DeviceIdLabel;
			deviceDataTable[1, 0].Content = deviceDataHeader.DeviceType;
			deviceDataTable[1, 1].Content = deviceDataHeader.DeviceId;

			deviceDataTable[2, 0].Content = deviceDataHeader.DeviceSerialNumberLabel;
			deviceDataTable[2, 1].Content = deviceDataHeader.SoftwareVersionLabel;
			deviceDataTable[3, 0].Content = deviceDataHeader.DeviceSerialNumber;
			deviceDataTable[3, 1].Content = deviceDataHeader.SoftwareVersion;

			return deviceDataTable;
		}

		/// <summary>
		/// Creates report header.
		/// </summary>
		/// <param name="data">Data for report header.</param>
		/// <returns>Report header section render object.</returns>
		static DocumentSection CreateReportHeaderSection(IDeviceReportHeader data, PointF location, float width)
		{
			// Frequency rows can only show on continuous summary and complete reports; for every
			// other type both frequency rows end up hidden.
			var isEcgSection = data.ReportType == ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY ||
							   data.ReportType == ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE;

			// A frequency counts as present only when it is neither null nor empty and the report
			// is an ECG section.
			var isVisible4CShow = !String.IsNullOrEmpty(data.PaddlesFrequency) && isEcgSection;
			var isVisible16CShow = !String.IsNullOrEmpty(data.ECGFrequency) && isEcgSection;
			
			// Seven rows by four columns; the left label/value pair holds incident, patient,
			// power-on, speed and frequency fields, the right pair holds device fields and the ECG
			// filter.
			var reportHeaderTable = new RenderTable(7, 4, location, width)
			{
				ShowBorder = true
			};

			SetTableField(reportHeaderTable, 0, 0, data.IncidentIdLabel, data.IncidentId);
			SetTableField(reportHeaderTable, 1, 0, data.PatientIdLabel, data.PatientId);
			SetTableField(reportHeaderTable, 2, 0, data.PatientNameLabel, data.PatientName);
			SetTableField(reportHeaderTable, 3, 0, data.PowerOnLabel, data.PowerOn);
			// Speed/size is hidden only for test-log reports.
			SetTableField(reportHeaderTable, 4, 0, data.SpeedSizeLabel, data.SpeedSize, data.ReportType != ReportType.REPORT_TYPE_TEST_LOG);
			// Paddles frequency takes precedence for row 5. Example: a continuous summary with
			// both paddles and ECG frequencies shows paddles on row 5 and ECG on row 6; with only
			// an ECG frequency, row 5 shows ECG and row 6 is hidden.
			SetTableField(reportHeaderTable, 5, 0, data.FrequencyLabel, isVisible4CShow ? data.PaddlesFrequency : data.ECGFrequency, isVisible4CShow ? true : isVisible16CShow);
			// The second frequency row has an empty label, so the ECG frequency reads as a
			// continuation of the frequency field above it.
			SetTableField(reportHeaderTable, 6, 0, 
				string.Empty, 
				data.ECGFrequency, isVisible4CShow ? isVisible16CShow : false);

			SetTableField(reportHeaderTable, 0, 2, data.DeviceTypeLabel, data.DeviceType);
			SetTableField(reportHeaderTable, 1, 2, data.DeviceIdLabel, data.DeviceId);
			SetTableField(reportHeaderTable, 2, 2, data.DeviceSerialNumberLabel, data.DeviceSerialNumber);
			SetTableField(reportHeaderTable, 3, 2, data.DeviceConfigurationLabel, data.DeviceConfiguration);
			SetTableField(reportHeaderTable, 4, 2, data.SoftwareVersionLabel, data.SoftwareVersion);
			// The filter row is hidden only when the filter name is null; an empty name still
			// shows the label.
			SetTableField(reportHeaderTable, 5, 2, data.EcgFilterLabel, data.EcgFilterName, data.EcgFilterName != null);
			// Row 6 on the right is always hidden, so both halves still span the seven rows.
			SetTableField(reportHeaderTable, 6, 2, string.Empty, string.Empty, false);

			return reportHeaderTable;
		}

		/// <summary>
		/// Writes one label/value pair into adjacent cells of a row, label in column col and value
		/// in col + 1, and hides or shows both together; callers pass col 0 or 2, so values land in
		/// column 1 or 3.
		/// </summary>
		private static void SetTableField(RenderTable table, int row, int col, string label, string value, bool visible = true)
		{
			table[col, row].Content = label;
			table[col + 1, row].Content = value;
			table[col, row].Hidden = !visible;
			table[col + 1, row].Hidden = !visible;
		}

		public static RenderObject CreateFooter(Footer.Abstract.IReportFooter reportFooter, RectangleF footerArea)
		{
			var ptFooterLocation = footerArea.Location;
			// The footer section takes the area's full location and size; its children are
			// positioned starting from an empty point.
			var footerSection = new DocumentSection(ptFooterLocation, footerArea.Size)
			{
				Name = "Footer",
				Hidden = false,
				ShowBorder = false
			};

			var footerPointZero = PointF.Empty;
			// Horizontal rule across the full footer width.
			var footerLine = new RenderLine(footerPointZero, new PointF (footerSection.Size.Width, footerPointZero.Y));

			// The first row splits the width 20/60/20 and chains each X from the previous item's
			// right edge: for a width of 10, the date covers 0 to 2, the organization 2 to 8 and
			// the page numbers 8 to 10. The date is the local time, formatted by the current
			// culture, at the moment the footer is built.
			var date = new RenderText(DateTime.Now.ToString(), footerPointZero, new SizeF(footerArea.Width * .2f, 0))
			{
				HorizontalAlignment = RenderHorizontalTextAlignment.Left,
				FontSize = 9,
				IsBold = true
			};

			var organizationString = new RenderText(reportFooter.OrganizationLabel, new PointF(date.Location.X + date.Size.Width, 0), new SizeF(footerArea.Width * .6f, 0))
			{
				HorizontalAlignment = RenderHorizontalTextAlignment.Center,
				FontSize = 9,
				IsBold = true
			};

			// The page-number cell is named PageNumbers and starts with the localized PageXofY
			// text as its content.
			var pageNumbers = new RenderText (new PointF (organizationString.Location.X + organizationString.Size.Width, 0), new SizeF (footerArea.Width * .2f, 0))
			{
				Name = "PageNumbers",
				HorizontalAlignment = RenderHorizontalTextAlignment.Right,
				FontSize = 9,
				IsBold = true,
				Content = LocalizableStrings.PageXofY
			};
			var copyRights = new RenderText(reportFooter.CopyRightsLabel, footerPointZero, footerSection.Size.Width)
			{
				FontSize = 7
			};
				var assemblyName = new RenderText(reportFooter.AssemblyNameLabel, footerPointZero, footerSection.Size.Width)
								   				{
													   				HorizontalAlignment = RenderHorizontalTextAlignment.Right,
																				FontSize = 7
													   };

			footerSection.Add(footerLine);

			footerSection.Add(organizationString);
			footerSection.Add(date);
			footerSection.Add (pageNumbers);

			footerSection.AddLine();

			footerSection.Add(assemblyName);
			footerSection.Add(copyRights);

			return footerSection;
		}
	}
}
