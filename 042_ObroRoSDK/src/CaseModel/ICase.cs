using System;
using System.Runtime.InteropServices;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// Represents a case created by a device – potentially grouping combination of physiological data, device status changes, and/or clinical care observations.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("297EF5DB-5D86-442A-A382-D3EDEE974DA0")]
    public interface ICase : ISdkEntity
    {
        /// <summary>
        ///  Gets model of the source device used to capture the data included in the case.
        /// </summary>
        /// <example>LifepakCore_Fr3</example>
        SdkDeviceModel DeviceModel { get; }

        /// <summary>
        ///  Gets ID of the source device used to capture the data included in the case.
        ///  Alphanumeric, no spaces or punctuations
        ///  Maximum length of 10 (equivalent to 50 bits)
        ///  If DeviceId is Empty for the device is expected that the device is transitional.
        /// </summary>
        /// <example>DeviceId must not have first leading symbol '0' minus for strings like "0123456789". It can contain hexadecimal letters. </example>
        string DeviceId { get; }

        /// <summary>
        /// Gets / sets whether patient activity after the case was completed may be used to populate data from the completed case.
        /// </summary>
        bool IsCompleted { get; set; }

        /// <summary>
        /// Gets / sets the source device description, including manufacturer, model, and serial number.
        /// </summary>
        /// <example>"LIFEPAK CORE #1234567"</example>
        string DataSourceDescription { get; set; }

        /// <summary>
        /// Gets the earliest time of the episode that is included (syn. RCP Start Time, Adjusted Start time)
        /// </summary>
        SdkComNullableDateTime AdjustedStartTime { get; }

        /// <summary>
        /// Gets / sets the notes of the user.
        /// </summary>
        string Notes { get; set; }

        /// <summary>
        /// Gets the patient information.
        /// </summary>
        IPatient Patient { get; }

        /// <summary>
        /// Gets the incident information.
        /// </summary>
        IIncident Incident { get; }

        /// <summary>
        /// Gets the list of events in this case.
        /// </summary>
        ICaseEventList CaseEvents { get; }

        /// <summary>
        /// Gets list of Device-Patient episodes in this case.
        /// </summary>
        IDevicePatientRecordList DevicePatientRecords { get; }

        /// <summary>
        /// Gets case comment list.
        /// </summary>
        ICaseCommentList Comments { get; }
    }
}
