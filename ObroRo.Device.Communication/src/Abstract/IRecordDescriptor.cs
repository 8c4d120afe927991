using System;
using System.Runtime.InteropServices;

namespace ObroRo.Device.Communication.Abstract
{
    /// <summary>
    /// One record (log, patient record) available on a device.
    /// </summary>
    [ComVisible(true)]
    [Guid("0FB76B86-4352-47E6-B292-FC07ED7B7C83")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRecordDescriptor
    {
        DateTime TimeStamp { get; }

        /// <summary>
        /// The control of the device that holds the record.
        /// </summary>
        IDeviceControl DeviceControl { get; }

        RecordStatus Status { get; }

        /// <summary>
        /// Writes the record into the file <paramref name="fileName"/>.
        /// </summary>
        void SaveRecord(string fileName);
    }
}
