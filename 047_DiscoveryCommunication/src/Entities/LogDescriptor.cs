/*
 * Wraps one entry of the device's log listing. The constructor decodes a packed record from a byte
 * buffer. The remaining operations pass the stored log id to the shared MultiPacketCommunication
 * to read the log, mark it downloaded or delete it on the device. DeleteLog raises the internal
 * Deleted event only after the device call returns, so a throwing delete notifies no one.
 */
using System;
using System.Runtime.InteropServices;
using Common.MemoryUtilities;
using Discovery.Communication.Requests;
using Discovery.LogParser;
using ObroRo.Device.Communication.Abstract;

namespace Discovery.Communication.Entities
{
    [ComVisible(true), ProgId("RS10v1Discovery.Communication.LogDescriptor"), ClassInterface(ClassInterfaceType.None), Guid("FE0339D6-AAB8-4E02-BAB8-008557D7953A")]
    public class LogDescriptor : ILogDescriptor, IRecordDescriptor
    {
        /// <summary>
        /// Pack = 1 and the explicit marshal sizes fix the wire layout: status (2 bytes), a 2-byte
        /// filler, log id (4) and timestamp (4). That makes 12 bytes in all, the value
        /// LogDescriptorStructSize holds.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct LogDescriptorInternal
        {
            [MarshalAs(UnmanagedType.U2)]
            internal readonly LogStatuses LogStatus;

            [MarshalAs(UnmanagedType.U2)]
            private readonly ushort DummyByte;

            [MarshalAs(UnmanagedType.U4)]
            internal readonly uint LogId;

            [MarshalAs(UnmanagedType.U4)]
            internal readonly uint TimeStamp;
        }

        internal static int LogDescriptorStructSize = Marshal.SizeOf(typeof(LogDescriptorInternal));
        private readonly uint _logId;
        private readonly MultiPacketCommunication _communication;

        internal event EventHandler Deleted;

        internal void InvokeDeleted(EventArgs e)
        {
            if (Deleted != null)
            {
                Deleted(this, e);
            }
        }

        internal LogDescriptor(byte[] buffer, int offset, MultiPacketCommunication communication, IDeviceControl parentDeviceControl)
        {
            var temp = MemoryUtility.BufferToStruct<LogDescriptorInternal>(buffer, offset, LogDescriptorStructSize);
            // The raw status is XORed with LogHeader.LogStatusConvertionMask and then ANDed with
            // LogStatusCutoffMask. Only the bits that the cutoff mask keeps survive into
            // LogStatus.
            LogStatus = (LogStatuses)((ushort)(temp.LogStatus ^ LogHeader.LogStatusConvertionMask) & (ushort)LogHeader.LogStatusCutoffMask);
            _logId = temp.LogId;
            // The raw timestamp is a count of seconds, turned into a DateTime by
            // MemoryUtility.SecondsToDateTime.
            TimeStamp = MemoryUtility.SecondsToDateTime(temp.TimeStamp);
            _communication = communication;
            DeviceControl = parentDeviceControl;
        }

        public LogStatuses LogStatus { get; private set; }
        public DateTime TimeStamp { get; private set; }
        public IDeviceControl DeviceControl { get; private set; }
        public RecordStatus Status
        {
            // Every descriptor reports NeedDownload, whatever its LogStatus holds.
            get { return RecordStatus.NeedDownload; }
        }

        public void SetLogDownloaded()
        {
            // The device is told only while the Downloaded flag is clear locally, so repeated
            // calls send at most one request. The flag is set after the call, so a throwing
            // request leaves it clear and a later call retries.
            if ((LogStatus & LogStatuses.Downloaded) == 0)
            {
                _communication.SetLogDownloaded(_logId);
            }
            LogStatus |= LogStatuses.Downloaded;
        }

        public void ReadLog(System.IO.Stream stream)
        {
            _communication.ReadLog(_logId, stream);
        }

        public void SaveRecord(string fileName)
        {
            // FileMode.Create truncates any existing file. The log is streamed straight into it,
            // and the file is closed even if the read throws.
            using (System.IO.FileStream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                ReadLog(stream);
            }
        }

        public void DeleteLog()
        {
            _communication.DeleteLog(_logId);
            InvokeDeleted(EventArgs.Empty);
        }

        public bool IsSystem
        {
            // A log id of zero marks the system log.
            get { return _logId == 0; }
        }
    }
}
