using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ImportingSettings.Abstract
{
    /// <summary>
    /// Defines the methods and properties for Life-net Importing Settings Bag.
    /// </summary>
    [Guid("F7CA3B42-30C6-4D8B-A32A-FE06CE161F8C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IImportingSettings : ISettingsBag
    {
        /// <summary>
        /// Validates the identification template against a known
        /// set of incident ID macros known to the framework.
        /// </summary>
        /// <param name="identificationTemplate">the identification template to validate.</param>
        /// <returns>
        /// A validation error description, if the validation was unsuccessful,
        /// or <c>null</c> otherwise.
        /// </returns>
        string ValidateIdentificationTemplate(string identificationTemplate);

        /// <summary>
        /// Creates an incident Id based on the specified delegates to acquire the device model, serial number, ID, site, DPR ID and power on time,
        /// and the current incident ID and patient ID strings.
        /// </summary>
        /// <param name="getDeviceModel">The delegate to acquire the device model name.</param>
        /// <param name="getDeviceSerialNumber">The delegate to acquire the device serial number.</param>
        /// <param name="getDeviceId">The delegate to acquire the device ID.</param>
        /// <param name="getDeviceSite">The delegate to acquire the device site.</param>
        /// <param name="getDprId">The delegate to acquire the DPR ID.</param>
        /// <param name="getPowerOnTime">The delegate to acquire the device power on time.</param>
        /// <param name="getPatientId">The delegate to acquire the patient ID.</param>
        /// <param name="getIncidentId">The delegate to the acquire an incident ID.</param>
        /// <returns>The generated incident ID.</returns>
        [ComVisible(false)]
        string CreateIncidentId(
            Func<string> getDeviceModel,
            Func<string> getDeviceSerialNumber,
            Func<string> getDeviceId,
            Func<string> getDeviceSite,
            Func<string> getDprId,
            Func<DateTime?> getPowerOnTime,
            Func<string> getPatientId,
            Func<string> getIncidentId);

        /// <summary>
        /// Creates an patient Id based on the specified delegates to acquire the device model, serial number, ID, site, DPR ID and power on time,
        /// and the current incident ID and patient ID strings.
        /// </summary>
        /// <param name="getDeviceModel">The delegate to acquire the device model name.</param>
        /// <param name="getDeviceSerialNumber">The delegate to acquire the device serial number.</param>
        /// <param name="getDeviceId">The delegate to acquire the device ID.</param>
        /// <param name="getDeviceSite">The delegate to acquire the device site.</param>
        /// <param name="getDprId">The delegate to acquire the DPR ID.</param>
        /// <param name="getPowerOnTime">The delegate to acquire the device power on time.</param>
        /// <param name="getPatientId">The delegate to acquire the patient ID.</param>
        /// <param name="getIncidentId">The delegate to the acquire an incident ID.</param>
        /// <returns>The generated patient ID.</returns>
        [ComVisible(false)]
        string CreatePatientId(
            Func<string> getDeviceModel,
            Func<string> getDeviceSerialNumber,
            Func<string> getDeviceId,
            Func<string> getDeviceSite,
            Func<string> getDprId,
            Func<DateTime?> getPowerOnTime,
            Func<string> getPatientId,
            Func<string> getIncidentId);

        /// <summary>
        /// Gets or sets the import directory.
        /// </summary>
        string ImportDir { get; set; }

        /// <summary>
        /// Gets or sets the failed import directory.
        /// </summary>
        string FailedImportDir { get; set; }

        /// <summary>
        /// Gets or sets the imported data directory.
        /// </summary>
        string ImportedDataDir { get; set; }

        /// <summary>
        /// Gets or sets the keep imported data.
        /// </summary>
        bool KeepImportedData { get; set; }

        /// <summary>
        /// Gets or sets the enable SDK integration.
        /// </summary>
        bool EnableSDKIntegration { get; set; }

        /// <summary>
        /// Gets or sets the SDK integration folder.
        /// </summary>
        string SDKIntegrationFolder { get; set; }

        /// <summary>
        /// Gets or sets the database import folder.
        /// </summary>
        string DatabaseImportFolder { get; set; }

        /// <summary>
        /// Gets or sets the patient ID template.
        /// </summary>
        string PatientIdTemplate { get; set; }

        /// <summary>
        /// Gets or sets the incident ID template.
        /// </summary>
        string IncidentIdTemplate { get; set; }

        /// <summary>
        /// Gets or sets the network drive wait timeout.
        /// </summary>
        int NetworkDriveWaitTimeout { get; set; }

        /// <summary>
        /// Gets or sets the importer user password.
        /// </summary>
        string ImporterUserPassword { get; set; }

        /// <summary>
        /// Gets or sets the impedance correction override setting.
        /// </summary>
        int ImpedanceCorrection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [prefer adjusted time].
        /// </summary>
        bool PreferAdjustedTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show SDK integration setting].
        /// </summary>
        bool ShowSDKIntegrationSettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating [use default templates and time adjustment].
        /// </summary>
        bool UseDefaultTemplatesAndTimeAdjustment { get; set; }
    }
}
