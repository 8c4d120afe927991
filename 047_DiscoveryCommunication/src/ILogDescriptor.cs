/*
 * COM-visible descriptor for a log record on the device, with its status, a system flag and
 * operations to read and delete it. ReadLog takes a Stream and is therefore hidden from COM.
 */
using System.IO;
using System.Runtime.InteropServices;
using Discovery.LogParser;
using ObroRo.Device.Communication.Abstract;

namespace Discovery.Communication
{
    [ComVisible(true)]
    [Guid("43E94FA9-56C8-411E-99C4-85F5104AF4D1")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILogDescriptor : IRecordDescriptor
    {
        LogStatuses LogStatus { get; }

        void SetLogDownloaded();

        [ComVisible(false)]
        void ReadLog(Stream stream);

        void DeleteLog();

        bool IsSystem { get; }
    }
}
