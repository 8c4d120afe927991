using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
    /// <summary>
    /// This interface entitles entities that can be used as source of data while building a report that is based on device data.
    /// </summary>
    public interface IDeviceReportData : IDeviceData, ICaseReportData
    {
        /// <summary>
        /// Gets the speed that should be used in ECG stripe.
        /// </summary>
        string Speed { get; }

        /// <summary>
        /// Gets the name of ecg filter that is used in ECG stripe.
        /// </summary>
        string EcgFilterName { get; }

        /// <summary>
        /// Gets the ECG frequency.
        /// </summary>
        string EcgFrequency { get; }

        /// <summary>
        /// Gets the paddles frequency.
        /// </summary>
        string PaddlesFrequency { get; }

        /// <summary>
        /// Gets the report configuration.
        /// </summary>
        IDeviceReportConfiguration ReportConfiguration { get; }

        /// <summary>
        /// Gets a value indicating whether the user time adjustment is used.
        /// </summary>
        bool IsUserTimeAdjustmentUsed { get; }

        /// <summary>
        /// Gets a value indicating whether the system time adjustment is used.
        /// </summary>
        bool IsSystemTimeAdjustmentUsed { get; }
    }
}
