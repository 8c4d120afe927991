using System;
using System.Runtime.InteropServices;

namespace ObroRo.Device.Communication.Abstract
{
    /// <summary>
    /// Control of one connected device.
    /// </summary>
    [ComVisible(true)]
    [Guid("76A67205-CED5-45C3-BC60-E3D06E0075C1")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDeviceControl : IDisposable
    {
        /// <summary>
        /// Gets the records available on the device.
        /// </summary>
        IRecordDescriptorList GetPatientRecords();

        /// <summary>
        /// Sets the device clock to the system time.
        /// </summary>
        void AdjustTimeToSystemTime();
    }
}
