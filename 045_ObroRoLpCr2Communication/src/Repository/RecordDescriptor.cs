using System;
using System.IO;
using ObroRo.Device.Communication.Abstract;

namespace ObroRo.LpCr2.Communication.Repository
{
    /// <summary>
    /// Describes the Record.
    /// </summary>
    internal sealed class RecordDescriptor : IRecordDescriptor
    {
        /// <summary>
        /// Represents an error in matching timestamps.
        /// </summary>
        public static DateTime ErrorTimeStamp
        {
            // Returns DateTime.MinValue every time; this serves as the marker for a timestamp that
            // could not be matched.
            get { return DateTime.MinValue; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordDescriptor"/>.
        /// </summary>
        /// <param name="deviceControl">The device control </param>
        /// <param name="uploadData">The uploaded data.</param>
        private RecordDescriptor(IDeviceControl deviceControl, FileInfo uploadData)
        {
            if (deviceControl == null)
                throw new ArgumentNullException("deviceControl");
            if (uploadData == null)
                throw new ArgumentNullException("uploadData");

            this.DeviceControl = deviceControl;
            this.UploadData = uploadData;
        }

        /// <summary>
        /// Creates the instance of <see cref="RecordDescriptor"/>.
        /// </summary>
        /// <param name="deviceControl">The device control.</param>
        /// <param name="timeStamp">The timestamp.</param>
        /// <param name="status">The status.</param>
        /// <param name="uploadData">The uploaded data</param>
        /// <param name="containsPadsOnEvent">The 'Contains Pads on Event' flag.</param>
        /// <returns>The <see cref="RecordDescriptor"/>.</returns>
        public static RecordDescriptor Create(IDeviceControl deviceControl, DateTime timeStamp, RecordStatus status, FileInfo uploadData, bool containsPadsOnEvent)
        {
            if (deviceControl == null)
                throw new ArgumentNullException("deviceControl");
            if (uploadData == null)
                throw new ArgumentNullException("uploadData");

            // The constructor is private, so Create is the only way to get an instance. The
            // timestamp, status and flag are assigned only here.
            var result = new RecordDescriptor(deviceControl, uploadData)
            {
                TimeStamp = timeStamp,
                Status = status,
                ContainsPadsOnEvent = containsPadsOnEvent
            };

            return result;
        }

        /// <summary>
        /// The file holding the uploaded data. It is read only when the record is saved.
        /// </summary>
        private FileInfo UploadData { get; set; }

        #region public properties

        public bool ContainsPadsOnEvent { get; private set; }

        /// <summary>
        /// Gets the TimeStamp. 
        /// </summary>
        public DateTime TimeStamp { get; private set; }

        /// <summary>
        /// Gets the device control.
        /// </summary>
        public IDeviceControl DeviceControl { get; private set; }

        /// <summary>
        /// Gets the status.
        /// </summary>
        public RecordStatus Status { get; private set; }

        #endregion

        #region public methods

        /// <summary>
        /// Saves the record. 
        /// </summary>
        /// <param name="fileName">The name of the record.</param>
        /// <exception cref="ArgumentNullException">If the name is null.</exception>
        public void SaveRecord(string fileName)
        {
            // FileInfo.CopyTo without the overwrite flag throws IOException if fileName already
            // exists. The upload file itself stays where it is.
            this.UploadData.CopyTo(fileName);
        }

        #endregion
    }
}
