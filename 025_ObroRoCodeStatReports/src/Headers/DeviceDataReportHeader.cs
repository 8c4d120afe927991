using System;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStat.Reports.Reports.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;


namespace ObroRo.CodeStat.Reports.Headers
{
	/// <summary>
	/// Device Data Report Header
	/// </summary>
	internal class DeviceDataReportHeader: Header, Abstract.IDeviceDataHeader
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceDataReportHeader"/> class.
		/// </summary>
		/// <param name="deviceData">Device data.</param>
		internal DeviceDataReportHeader(string reportCaption, IDeviceData deviceData) :
			base (reportCaption)
		{
			// Only the device type and ID labels get a trailing colon here. Serial number,
			// software version and configuration labels are used as the resources give them.
			DeviceTypeLabel = String.Concat(LocalizableStrings.DeviceType, ":");
			DeviceType = deviceData.DeviceType;
			DeviceSerialNumberLabel = LocalizableStrings.DeviceSerialNumber;
			DeviceSerialNumber = deviceData.DeviceSerialNumber;
			DeviceIdLabel = String.Concat(LocalizableStrings.DeviceId, ":");
			DeviceId = deviceData.DeviceId;
			SoftwareVersionLabel = LocalizableStrings.SoftwareVersion;
			SoftwareVersion = deviceData.SoftwareVersion;
			DeviceConfigurationLabel = LocalizableStrings.DeviceConfiguration;
			DeviceConfiguration = deviceData.DeviceConfiguration;
			// The report type chooses between the TrueCPR and the default table layout in
			// HeaderFooterFactory.
			ReportType = deviceData.ReportEntity.Type;
		}

		/// <summary>
		/// Captions the header with the test log title; TestLogReport uses this constructor.
		/// </summary>
		internal DeviceDataReportHeader(IDeviceData deviceData) :
			this(LocalizableStrings.TestLogReport, deviceData)
		{
		}


		#region IDeviceHeader Members

		/// <summary>
		/// Device type label
		/// </summary>
			public string DeviceTypeLabel { get; private set; }

			/// <summary>
		/// Device type
		/// </summary>
		public string DeviceType { get; private set; }

		/// <summary>
		/// Device serial number label
		/// </summary>
		public string DeviceSerialNumberLabel { get; private set; }

		/// <summary>
		/// Device serial number
		/// </summary>
		public string DeviceSerialNumber { get; private set; }

		/// <summary>
		/// Device ID label
		/// </summary>
		public string DeviceIdLabel { get; private set; }

		/// <summary>
		/// Device ID
		/// </summary>
		public string DeviceId { get; private set; }

		/// <summary>
		/// Device software version label
		/// </summary>
		public string SoftwareVersionLabel { get; private set; }

		/// <summary>
		/// Device software version
		/// </summary>
		public string SoftwareVersion { get; private set; }

		/// <summary>
		/// Device configuration label
		/// </summary>
		public string DeviceConfigurationLabel { get; private set; }

		/// <summary>
		/// Device configuration
		/// </summary>
		public string DeviceConfiguration { get; private set; }


		/// <summary>
		/// Set once from the report entity in the constructor.
		/// </summary>
		public ReportType ReportType { get; private set; }

		#endregion
	}
}
