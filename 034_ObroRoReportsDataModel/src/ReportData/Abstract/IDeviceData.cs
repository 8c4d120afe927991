using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
	/// <summary>
	/// This interface entitles entities that can be used as source of data while building Lifepak 15 Summary Report
	/// </summary>
	public interface IDeviceData : IReportData
	{
		/// <summary>
		/// Gets the device type of the incident being displayed
		/// </summary>
		string DeviceType { get; }

		/// <summary>
		/// Gets the serial number of the device being displayed
		/// </summary>
		string DeviceSerialNumber { get; }

		/// <summary>
		/// The id of the device being displayed
		/// </summary>
		string DeviceId { get; }

		/// <summary>
		/// Gets software version of the device.
		/// </summary>
		string SoftwareVersion { get; }

		/// <summary>
		/// Gets the configuration of the device.
		/// </summary>
		string DeviceConfiguration { get; }

		/// <summary>
		/// Gets the power on time.
		/// </summary>
		System.DateTime PowerOnTime { get; }

		/// <summary>
		/// Gets the report specific entity.
		/// </summary>
		IReportEntity ReportEntity { get; }
	}
}
