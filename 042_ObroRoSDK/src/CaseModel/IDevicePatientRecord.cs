using System;
using System.Runtime.InteropServices;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// Represents a block of time assigned to a single device, patient, and (often) a clinical encounter. This could be multiple unique cases.
    /// If two devices are used to monitor the same patient during the same time period, multiple sets of device-patient-encounter episode must be marked.
    /// No two Device-Patient device-patient episodes for the same device may be simultaneous. Time periods for device-patient episodes may overlap.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("4200ACD0-5172-41EB-A2C4-D516606C0343")]
    public interface IDevicePatientRecord : ISdkEntity
    {
        /// <summary>
        /// Gets unique identifier for this Device-Patient episode.
        /// Unique identifier for this resulting DPR.
        /// A GUID is a unique 128-bit integer used for e.g. CLSIDs and interface identifiers.
        /// GUIDs are machine generated and are, in practice, unique. Text, XML, and HTML use these in all cases.
        /// </summary>
        /// <example>"8509f5b0-0504-4637-96d4-0eb27120c426"</example>
        string DprId { get; }

        /// <summary>
        /// Gets unique identifier for this Device-Patient episode.
        /// Unique identifier for this resulting DPR.
        /// A GUID is a unique 128-bit integer used for e.g. CLSIDs and interface identifiers.
        /// GUIDs are machine generated and are, in practice, unique. Text, XML, and HTML use these in all cases.
        /// </summary>
        /// <example>"8509f5b0-0504-4637-96d4-0eb27120c426"</example>
        ISdkPermanentId RecordId { get; }

        /// <summary>
        /// Gets type of device with applicable model number.
        /// </summary>
        SdkDeviceModel DeviceModel { get; }

        /// <summary>
        /// Gets ID of the source device used to capture the data included in the case.
        /// </summary>
        /// <example>WIN-12344567</example>
        string DeviceId { get; }

        /// <summary>
        /// Gets serial number of the device (AutoPulse or other) which stored this Device-Patient episode.
        /// </summary>
        /// <example>"BN04030387"</example>
        string DeviceSerialNumber { get; }

        /// <summary>
        /// Gets TimeAdjustment computed for this DeviceId.
        ///  Time difference between the Device Time and the Adjusted Time.
        ///  Signed seconds of clock offset (positive interpreted as the dateTime indicated by case file needs to be corrected forward by x seconds). Older CS cases that were forwards or backwards from the ePCR application place the adjustment as seconds offset from Coordinated Universal Time (UTC). Newer CS cases may place a GMT offset adjustment.
        /// </summary>
        TimeSpan TimeAdjustment { get; }

        /// <summary>
        /// Gets device Time when device was powered on.
        /// </summary>
        DateTime PowerOnDeviceTime { get; }

        /// <summary>
        /// Gets Adjusted Time when device was powered on.
        /// </summary>
        DateTime PowerOnAdjustedTime { get; }

        /// <summary>
        /// Gets the interval for all Events in this episode (sum of non-collapsed episodes).
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// Gets the Duration of all events which are in pacing mode.
        /// </summary>
        TimeSpan PacingDuration { get; }

        /// <summary>
        /// Gets list of reports in this episode.
        /// </summary>
        IReportList Reports { get; }

        /// <summary>
        /// Gets Location info for this episode.
        /// </summary>
        ILocationInfo LocationInfo { get; }
    }
}
