/*
 * Sends and receives framed packets over the device's bulk pipes, each packet being a PacketHeader
 * followed by payload. Before writing, SendOutPacket lets PacketSending subscribers veto the
 * packet and drains stale input if an earlier read failed. It then switches the device, through
 * the shared Endpoint0Communications, into the mode the request id belongs to. ReceiveInPacket
 * reads a header, then exactly the remaining bytes its Size announces, and turns a non-success
 * error code into an exception. Both pipes are looked up lazily on first use.
 */
using System.Runtime.InteropServices;
using Common.MemoryUtilities;
using Discovery.Communication.Entities;
using Discovery.Communication.Exceptions;
using Discovery.UsbCommunication;

namespace Discovery.Communication.Requests
{
    internal class BulkCommunications
    {
        /// <summary>
        /// Null when the instance is built from a bare UsbDevice, in which case the device state
        /// check before each send is skipped.
        /// </summary>
        private readonly DiscoveryDevice _discoveryDevice;
        private readonly UsbDevice _usbDevice;
        private UsbPipe _inPipe;
        private UsbPipe _outPipe;

        private readonly Endpoint0Communications _endpoint0Communications;

        internal static readonly ushort HeaderSize = (ushort)Marshal.SizeOf(typeof(PacketHeader));
        internal static readonly int MaximumPacketSize = 32768;

        /// <summary>
        /// Set when a read fails, because part of a packet may still sit in the in pipe. Those
        /// leftover bytes would otherwise be read as the start of the next reply.
        /// </summary>
        private bool _flushInPpipeBeforeSendingNextRequest;

        internal BulkCommunications(DiscoveryDevice discoveryDevice, Endpoint0Communications endpoint0Communications)
        {
            _discoveryDevice = discoveryDevice;
            _usbDevice = _discoveryDevice.UsbDevice;
            _endpoint0Communications = endpoint0Communications;
        }

        internal BulkCommunications(UsbDevice usbDevice, Endpoint0Communications endpoint0Communications)
        {
            _usbDevice = usbDevice;
            _endpoint0Communications = endpoint0Communications;
        }

        /// <summary>
        /// Both pipes are resolved together by GetPipes on first access. If no matching interface
        /// exists, both stay null and the lookup repeats on the next access.
        /// </summary>
        private UsbPipe InPipe
        {
            get
            {
                if (_inPipe == null)
                {
                    UsbUtils.GetPipes(_usbDevice, out _inPipe, out _outPipe);
                }
                return _inPipe;
            }
        }

        private UsbPipe OutPipe
        {
            get
            {
                if (_outPipe == null)
                {
                    UsbUtils.GetPipes(_usbDevice, out _inPipe, out _outPipe);
                }
                return _outPipe;
            }
        }

        #region PacketSending

        internal event PacketSendingEventHandler PacketSending;

        internal void OnPacketSending(byte[] packet, ref bool cancel)
        {
            if (PacketSending != null)
            {
                PacketSending(packet, ref cancel);
            }
        }

        #endregion

        /// <summary>
        /// A length of -1 takes buffer.Length, or 0 for a null buffer. Size counts header plus
        /// payload, so a 10-byte payload gives HeaderSize + 10.
        /// </summary>
        internal void SendOutPacket(ushort requestId, ushort subpacketCount, ushort subpacketNumber, byte[] buffer, int offset = 0, int length = -1)
        {
            if (_discoveryDevice != null)
            {
                _discoveryDevice.CheckState();
            }
            if (length == -1)
            {
                length = buffer == null ? 0 : buffer.Length;
            }

            var header = new PacketHeader()
                             {
                                 RequestId = requestId,
                                 SubpacketCount = subpacketCount,
                                 SubpacketNumber = subpacketNumber,
                                 Size = (ushort)(HeaderSize + length),
                             };
            var headerBuffer = MemoryUtility.StructToBuffer(ref header);
            if (length > 0)
            {
                headerBuffer = MemoryUtility.JoinArrays(headerBuffer, buffer, offset, length);
            }
            SendOutPacket(headerBuffer);
        }

        internal void SendOutPacket(byte[] packet)
        {
            bool cancel = false;
            OnPacketSending(packet, ref cancel);
            if (cancel)
                throw new RequestCanceledException();
            // The drain uses a 50 timeout and stops at the first read shorter than the 1024-byte
            // buffer, and any UsbException ends it quietly. The previous timeout and the cleared
            // flag are restored either way.
            if (_flushInPpipeBeforeSendingNextRequest)
            {
                int oldTimeout = InPipe.Policy.PipeTransferTimeout;
                try
                {
                    InPipe.Policy.PipeTransferTimeout = 50;
                    byte[] buffer = new byte[1024];
                    while (InPipe.Read(buffer) == 1024) { }
                }
                catch(UsbException)
                {
                    //do nothing
                }
                finally
                {
                    InPipe.Policy.PipeTransferTimeout = oldTimeout;
                    _flushInPpipeBeforeSendingNextRequest = false;
                }
            }
            if (packet.Length > 1)
            {
                // The first two bytes are read as a little-endian request id; for example, bytes
                // 0x05, 0x01 give 0x0105.
                var request = (MultiPacketCommunication.Request)(packet[0] + (packet[1] << 8));
                CheckDeviceMode(request);
            }
            OutPipe.Write(packet);
        }

        /// <summary>
        /// Requests in the calibration, configuration or data-exchange ranges select that mode
        /// before the write. Ids outside all three ranges leave the current mode alone.
        /// </summary>
        private void CheckDeviceMode(MultiPacketCommunication.Request request)
        {
            DeviceMode deviceMode;

            if (request >= MultiPacketCommunication.Request.CalibrationMinValue &&
                request <= MultiPacketCommunication.Request.CalibrationMaxValue)
            {
                deviceMode = DeviceMode.Calibration;
            }
            else if (request >= MultiPacketCommunication.Request.ConfigurationMinValue &&
                request <= MultiPacketCommunication.Request.ConfigurationMaxValue)
            {
                deviceMode = DeviceMode.Configuration;
            }
            else if (request >= MultiPacketCommunication.Request.DataExchangeMinValue &&
                request <= MultiPacketCommunication.Request.DataExchangeMaxValue)
            {
                deviceMode = DeviceMode.DataExchange;
            }
            else
            {
                return;
            }
            // Endpoint0Communications sends a control request only when the cached mode differs,
            // so consecutive requests of one kind cost no extra transfer.
            _endpoint0Communications.DeviceMode = deviceMode;
        }

        internal byte[] ReceiveInPacket(out PacketHeader packetHeader, bool checkError = true)
        {
            int headerSize = HeaderSize;
            packetHeader = MemoryUtility.BufferToStruct<PacketHeader>(ReadBytes(headerSize));
            // Size includes the header, so the payload is Size minus HeaderSize, and ReadBytes
            // treats a negative result as empty. The payload is read before the error check, so
            // the pipe ends on a packet boundary even when an exception follows.
            byte[] buffer = ReadBytes(packetHeader.Size - headerSize);
            CommunicationException ex;
            // With checkError false the payload is returned even for an error reply, leaving
            // packetHeader.ErrorCode for the caller to inspect.
            if (checkError && !CommunicationException.CheckErrorCode(packetHeader.ErrorCode, out ex))
            {
                throw ex;
            }
            return buffer;
        }

        private byte[] ReadBytes(int size)
        {
            try 
            { 
                if (size < 0) 
                {
                    size = 0;
                }
                byte[] buffer = new byte[size];
                int read = 0;
                // A bulk read may return fewer bytes than asked, so the loop keeps filling the
                // rest of the buffer from the current offset.
                while(read < size)
                {
                    read += InPipe.Read(buffer, read, size - read);
                }
                return buffer;
            }            
            catch (UsbException)
            {
                // The next SendOutPacket will drain the in pipe before writing.
                _flushInPpipeBeforeSendingNextRequest = true;
                throw;
            }
        }

        /// <summary>
        /// The new timeout stays in force for all later reads until set again. A drain in
        /// SendOutPacket puts back whatever value was set here.
        /// </summary>
        internal void SetInTimeout(int timeOut)
        {
            InPipe.Policy.PipeTransferTimeout = timeOut;
        }

    }
}
