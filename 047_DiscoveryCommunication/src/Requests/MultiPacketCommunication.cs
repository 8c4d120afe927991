/*
 * Turns the device's numbered requests into packet exchanges over BulkCommunications and parses
 * replies into times, calibration samples, coefficients, log lists and module streams. Outgoing
 * data is split into payload-sized packets by Execute or ExecuteStream, each sent packet waits for
 * its reply, and multi-part replies are pulled by sending CommonGetNextSubpacket until the last
 * subpacket arrives. Several replies end in a 4-byte CRC-32 that CheckCrc or ExecuteIntoStream
 * verifies before the data is used. Methods needing a longer wait raise the receive timeout and
 * restore it to 500 in a finally block. Packet notifications from the bulk layer are re-raised
 * through this class's PacketSending event.
 */
namespace Discovery.Communication.Requests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Common.MemoryUtilities;
    using ObroRo.Device.Communication;
    using ObroRo.Device.Communication.Abstract;
    using Discovery.Communication.Entities;
    using Discovery.UsbCommunication;

    internal class MultiPacketCommunication
    {
        /// <summary>
        /// Raised for each packet the bulk layer is about to send, passing its cancel flag by ref.
        /// </summary>
        internal event PacketSendingEventHandler PacketSending;

        internal void OnPacketSending( byte[] packet, ref bool cancel )
        {
            PacketSendingEventHandler tmp = PacketSending;
            if( tmp != null )
            {
                tmp( packet, ref cancel );
            }
        }

        /// <summary>
        /// Values 1 and 2 match the literal mode numbers sent by SetScalingCoefficients and
        /// GetScalingCoefficients.
        /// </summary>
        private enum CalConstantsMode : ushort
        {
            CoilScaling = 1,
            ForceSensor = 2
        }

        /// <summary>
        /// The calibration, configuration and data-exchange codes each occupy a 0x1000-wide range
        /// bounded by MinValue and MaxValue entries; the common transfer-control codes sit below
        /// them.
        /// </summary>
        internal enum Request : ushort
        {
            /// <summary>
            /// Sent to pull the next part of a multi-part reply; see ReceiveInPackets.
            /// </summary>
            CommonGetNextSubpacket = 0x0001,
            CommonCancelMultipartTransfer = 0x0002,

            CalibrationMinValue = 0x1000,
            CalibrationGetConstants = 0x1001,
            CalibrationSetConstants = 0x1002,
            CalibrationGetData = 0x1003,
            CalibrationMaxValue = 0x1FFF,

            ConfigurationMinValue = 0x2000,
            ConfigurationGetDeviceSummary = 0x2001,
            ConfigurationSetDeviceId = 0x2002,
            ConfigurationSetSerialNumber = 0x2003,
            ConfigurationGetTime = 0x2004,
            ConfigurationSetTime = 0x2005,
            ConfigurationAdjustTime = 0x2006,
            ConfigurationGetModule = 0x2007,
            ConfigurationSetModule = 0x2008,
            ConfigurationUpgradeDsp = 0x2009,
            ConfigurationUpgradeMcu = 0x200A,
            ConfigurationSetModelNumber = 0x200B,
            ConfigurationSetHardwareVersion = 0x200C,
            ConfigurationExecuteDiagCommand = 0x200D,
            ConfigurationMaxValue = 0x2FFF,

            DataExchangeMinValue = 0x3000,
            DataExchangeListLogs = 0x3001,
            DataExchangeGetLog = 0x3002,
            DataExchangeDeleteLog = 0x3003,
            DataExchangeLogDownloaded = 0x3004,
            DataExchangeSetSessionStatus = 0x3005,
            DataExchangeMaxValue = 0x3FFF
        }

        /// <summary>
        /// The single bulk channel used for every request; both constructors create it and
        /// subscribe to its PacketSending event.
        /// </summary>
        private readonly BulkCommunications _bulkCommunications;

        /// <summary>
        /// The two constructors differ only in what BulkCommunications is built on: the owning
        /// DiscoveryDevice or a bare UsbDevice.
        /// </summary>
        internal MultiPacketCommunication(DiscoveryDevice discoveryDevice, Endpoint0Communications endpoint0Communications)
        {
            _bulkCommunications = new BulkCommunications(discoveryDevice, endpoint0Communications);
            _bulkCommunications.PacketSending += BulkCommunicationsPacketSending;
        }
        internal MultiPacketCommunication(UsbDevice usbDevice, Endpoint0Communications endpoint0Communications)
        {
            _bulkCommunications = new BulkCommunications(usbDevice, endpoint0Communications);
            _bulkCommunications.PacketSending += BulkCommunicationsPacketSending;
        }

        private void BulkCommunicationsPacketSending(byte[] packet, ref bool cancel)
        {
            OnPacketSending( packet, ref cancel );
        }

        /// <summary>
        /// Executes a request preceded by a variable length buffer and sends the input stream's content in one or more packets.
        /// </summary>
        /// <param name="request">The request being performed.</param>
        /// <param name="preDataBuffer">The buffer preceding the outStream content.</param>
        /// <param name="outStream">The stream to send out.</param>
        private void ExecuteStream( Request request, byte[] preDataBuffer, Stream outStream )
        {
            // preOffset is how much of the first packet holds preDataBuffer; it drops to 0 after
            // the first packet, so later packets carry stream bytes only.
            int preOffset = preDataBuffer.Length;
            int bufferSize = BulkCommunications.MaximumPacketSize - BulkCommunications.HeaderSize;
            int totalStreamTransferLength = ( int )(outStream.Length - outStream.Position);
            // One extra packet is reserved for the trailing CRC: with 6 pre-data bytes, 100 stream
            // bytes and a payload size of 50, ceil(106/50)+1 = 4, that is three data packets of
            // 50, 50 and 6 bytes plus a CRC packet. An empty stream with empty pre-data sends only
            // the CRC packet.
            ushort totalPackets = ( ushort )( Math.Ceiling( ( double )( totalStreamTransferLength + preOffset ) / bufferSize ) + 1 );
            ushort packetCounter;
            Crc32 crc = new Crc32();

            // One buffer is reused for every data packet; its leading bytes hold pre-data only on
            // the first pass.
            byte[] firstBuffer = new byte[ bufferSize ];
            Array.Copy( preDataBuffer, firstBuffer, preOffset );

            long totalBytesExceptCrc = totalStreamTransferLength + preDataBuffer.Length ;
            for( packetCounter = 0; packetCounter < totalPackets - 1; packetCounter++ )
            {
                // bytesLeft shrinks the final data packet: in the example above the third pass has
                // 106 - 2*50 = 6 bytes left.
                long bytesLeft = totalBytesExceptCrc - packetCounter * bufferSize;
                bufferSize = bytesLeft < bufferSize ? 
                    ( int )bytesLeft : 
                    bufferSize;

                // Reads just enough stream bytes to fill the packet after the pre-data; bytesRead
                // counts both parts.
                int bytesRead = outStream.Read( firstBuffer, preOffset, bufferSize - preOffset ) + preOffset;
                // The CRC covers stream bytes only, never the preDataBuffer header.
                crc.CrcBuf( firstBuffer, preOffset, bytesRead - preOffset );
                _bulkCommunications.SendOutPacket( ( ushort )request, totalPackets, packetCounter, firstBuffer, 0, bytesRead );
                // Each packet waits for the device's reply before the next one is sent.
                ReceiveInPackets();
                preOffset = 0;
            }
            uint crcValue = crc.Crc;
            // The last packet, numbered totalPackets-1, carries only the 32-bit CRC of the stream
            // content.
            _bulkCommunications.SendOutPacket( ( ushort )request, totalPackets, packetCounter, 
                MemoryUtility.StructToBuffer(ref crcValue), 0, -1 );
            ReceiveInPackets();
        }

        /// <summary>
        /// Sends a request with an optional payload and returns the full reply, following
        /// subpackets.
        /// </summary>
        private byte[] Execute( Request request, byte[] buffer = null)
        {
            return Execute( request, buffer, ReceiveInPackets );
        }

        /// <summary>
        /// Splits buffer across as many packets as needed, never fewer than one, so a null or empty
        /// buffer still sends one zero-length request. Each packet waits for receiveInPackets and
        /// only the reply to the last packet is returned; 130 bytes with a payload size of 50 go
        /// out as 50, 50 and 30 bytes.
        /// </summary>
        private byte[] Execute( Request request, byte[] buffer, Func<byte[]> receiveInPackets )
        {
            int bytesToSend = buffer == null ? 0 : buffer.Length;
            int byteCounter = 0;
            int bufferSize = BulkCommunications.MaximumPacketSize - BulkCommunications.HeaderSize;
            ushort totalPackets = ( ushort )Math.Ceiling( ( double )bytesToSend / bufferSize );
            if( totalPackets == 0 )
            {
                totalPackets = 1;
            }
            byte[] result = new byte[ 0 ];
            for( ushort packetCounter = 0; packetCounter < totalPackets; packetCounter++ )
            {
                // Trims the final packet to what remains; for a null buffer this makes bufferSize
                // 0.
                if( byteCounter + bufferSize > bytesToSend )
                {
                    bufferSize = bytesToSend - byteCounter;
                }
                _bulkCommunications.SendOutPacket( ( ushort )request, totalPackets, packetCounter, buffer, byteCounter, bufferSize );

                // Replies to earlier packets are overwritten here.
                result = receiveInPackets();
                byteCounter += bufferSize;
            }
            return result;
        }

        /// <summary>
        /// Reads one reply packet and, if it is not the last subpacket, requests the next and
        /// appends the rest; the recursion through Execute goes one level deeper per subpacket, so
        /// a 3-part reply is read as part 0 joined to (part 1 joined to part 2).
        /// </summary>
        private byte[] ReceiveInPackets()
        {
            PacketHeader header;
            byte[] inBuffer = _bulkCommunications.ReceiveInPacket( out header, true );
            
            if( header.SubpacketNumber < header.SubpacketCount - 1 )
            {
                inBuffer = MemoryUtility.JoinArrays(
                    inBuffer,
                    Execute( Request.CommonGetNextSubpacket )
                    );
            }
            
            return inBuffer;
        }

        // NOTE: the recursive logic assumes all the packets are the same 
        // length so changing this behavior will likely cause problems.
        private byte[] ReceiveInPackets( Stream inStream, Crc32 crc, bool writeCrcToStream )
        {
            PacketHeader header;
            byte[] inBuffer = _bulkCommunications.ReceiveInPacket( out header, true );
            bool last = ( header.SubpacketNumber == (header.SubpacketCount - 1) );
            // Only the final packet carries the 4-byte CRC, and it is kept out of the running CRC.
            int length = last ? inBuffer.Length - 4 : inBuffer.Length;
            crc.CrcBuf( inBuffer, 0, length );
            // writeCrcToStream decides whether those four trailing bytes also land in the stream;
            // ReadLog asks for them and ReadModule does not.
            inStream.Write( inBuffer, 0, writeCrcToStream ? inBuffer.Length : length );
            if( !last)
            {
                // Requests the next subpacket and continues in this same method; Execute returns
                // the last receive's result, so the final CRC bytes come back up through every
                // level.
                return Execute( Request.CommonGetNextSubpacket, null, 
                    delegate
                    {
                        return ReceiveInPackets( inStream, crc, writeCrcToStream );
                    }
                );
            }
            byte[] last4 = new byte[ 4 ];
            Array.Copy( inBuffer, inBuffer.Length - 4, last4, 0, 4 );
            return last4;
        }

        internal DateTime GetTime()
        {
            // Time requests use a 2000 receive timeout, restored to 500 in finally even if the
            // request throws.
            _bulkCommunications.SetInTimeout( 2000 );
            byte[] request;
            try
            {
                request = Execute( 
                    Request.ConfigurationGetTime
                    );
            }
            finally
            {
                _bulkCommunications.SetInTimeout( 500 );
            }
            // The reply starts with a 32-bit seconds count that MemoryUtility converts to a
            // DateTime.
            uint seconds = MemoryUtility.BufferToStruct<uint>( request );
            return MemoryUtility.SecondsToDateTime( seconds );
        }

        internal void SetTime( DateTime dateTime )
        {
            uint seconds = MemoryUtility.DateTimeToSeconds( dateTime );
            _bulkCommunications.SetInTimeout( 2000 );
            try
            {
                Execute(
                    Request.ConfigurationSetTime,
                    MemoryUtility.StructToBuffer( ref seconds )
                    );
            }
            finally
            {
                _bulkCommunications.SetInTimeout( 500 );
            }
        }

        internal void AdjustTime( int seconds )
        {
            _bulkCommunications.SetInTimeout( 2000 );
            try
            {
                // seconds is sent as a signed 32-bit value, so negative deltas from
                // AdjustTimeToSystemTime go out as they are.
                Execute(
                    Request.ConfigurationAdjustTime,
                    MemoryUtility.StructToBuffer( ref seconds )
                    );
            }
            finally
            {
                _bulkCommunications.SetInTimeout( 500 );
            }
        }


        internal DeviceSummary GetDeviceSummary()
        {
            byte[] buffer = Execute( 
                Request.ConfigurationGetDeviceSummary
                );
            // The whole reply is CRC-checked before being mapped onto DeviceSummary.
            CheckCrc( buffer );

            return MemoryUtility.BufferToStruct<DeviceSummary>( buffer );
        }

        /// <summary>
        /// Computes CRC-32 over buffer[offset .. Length-4) and compares it with the last four bytes
        /// read as a uint; for a 26-byte reply and offset 2, bytes 2 to 21 are checked against
        /// bytes 22 to 25. A mismatch throws InvalidCrcException.
        /// </summary>
        static private void CheckCrc( byte[] buffer, int offset = 0 )
        {
            Crc32 crc32Calculator = new Crc32();
            uint crc = crc32Calculator.CrcBuf( buffer, offset, buffer.Length - offset - 4 );

            if( crc != MemoryUtility.BufferToStruct<uint>( buffer, buffer.Length - 4, 4 ) )
            {
                throw new Exceptions.InvalidCrcException();
            }
        }

        /// <summary>
        /// Passes the buffer and crcOffset to Crc32.Calculate before sending it, letting callers
        /// such as SetScalingCoefficients keep leading bytes out of that step.
        /// </summary>
        private void ExecuteBufferWithCrc( Request request, byte[] buffer, int crcOffset = 0 )
        {
            Crc32 crc32Calculator = new Crc32();
            crc32Calculator.Calculate(buffer, crcOffset);
            Execute( request, buffer );
        }

        /// <summary>
        /// Serializes the struct and sends it through ExecuteBufferWithCrc with the calculation
        /// starting at byte 0.
        /// </summary>
        private void ExecuteStructWithCrc<T>( Request request, ref T structure )
        {
            byte[] buffer = MemoryUtility.StructToBuffer(ref structure);

            ExecuteBufferWithCrc(request, buffer, 0);
        }

        internal void SetDeviceId( string deviceId )
        {
            // The value is placed in a Char32WithCrc struct and sent as one buffer;
            // SetSerialNumber, SetDeviceModel and SetHardwareVersion follow the same pattern with
            // their own request codes.
            Char32WithCrc data = new Char32WithCrc
            {
                Char32 = deviceId
            };

            ExecuteStructWithCrc(Request.ConfigurationSetDeviceId, ref data);
        }

        internal void SetSerialNumber( string serialNumber )
        {
            Char32WithCrc data = new Char32WithCrc
            {
                Char32 = serialNumber
            };

            ExecuteStructWithCrc(Request.ConfigurationSetSerialNumber, ref data);
        }

        internal void SetDeviceModel( string modelNumber )
        {
            Char32WithCrc data = new Char32WithCrc { Char32 = modelNumber };

            ExecuteStructWithCrc(Request.ConfigurationSetModelNumber, ref data);
        }

        internal void SetHardwareVersion( string hardwareVersion )
        {
            Char32WithCrc data = new Char32WithCrc { Char32 = hardwareVersion };

            ExecuteStructWithCrc(Request.ConfigurationSetHardwareVersion, ref data);
        }

        internal IList<CalibrationData> GetCalibrationData( byte sampleCount )
        {
            // The request payload is the sample count followed by a zero byte.
            byte[] request = new byte[] { sampleCount, 0 };
            byte[] response;
            // Uses a 10000 receive timeout for this request, restored to 500 afterwards.
            _bulkCommunications.SetInTimeout( 10000 );
            try
            {
                response = Execute(
                    Request.CalibrationGetData,
                    request
                    );
            }
            finally
            {
                _bulkCommunications.SetInTimeout( 500 );
            }

            // Reply layout: a 2-byte record count, the records, then a CRC over everything after
            // the count.
            CheckCrc( response, 2 );
            ushort count = MemoryUtility.BufferToStruct<ushort>( response, 0, 2 );

            // count records are parsed starting at offset 2, just after the count.
            return MemoryUtility.BufferToStructList<CalibrationData>( response, 2, count );
        }

        internal void SetScalingCoefficients<T>( ref T constants )
        {
            // Mode 1 selects coil scaling; any other type gets mode 2, the force-sensor set.
            short mode = ( short )( constants is CoilScalingCoefficients ?
                1 : 2 );
            byte[] modeBuffer = MemoryUtility.StructToBuffer(ref mode);
            // Four zero bytes follow the serialized struct, and this part is run through Calculate
            // from offset 0 before it is joined after the mode word.
            byte[] structBuffer =  MemoryUtility.JoinArrays( 
                MemoryUtility.StructToBuffer(ref constants),
                new byte[4]);
            Crc32 calculator = new Crc32();
            calculator.Calculate(structBuffer, 0);
            byte[] buffer = MemoryUtility.JoinArrays( modeBuffer, structBuffer );
            // Four more zero bytes go after the combined buffer, which ExecuteBufferWithCrc then
            // processes from just past the mode word.
            buffer = MemoryUtility.JoinArrays(buffer, new byte[4]);

            ExecuteBufferWithCrc( Request.CalibrationSetConstants, buffer, modeBuffer.Length );
        }

        internal T GetScalingCoefficients<T>()
        {
            // Picks the mode from T itself, sends it, checks the CRC over the whole reply, then
            // maps the reply onto T.
            short mode = ( short )( typeof( T ) == typeof( CoilScalingCoefficients ) ?
                1 : 2 );
            byte[] response = Execute(
                Request.CalibrationGetConstants,

                MemoryUtility.StructToBuffer(ref mode)
                );
            CheckCrc( response );

            return MemoryUtility.BufferToStruct<T>( response );
        }

        /// <summary>
        /// Sends outBuffer, writes the multi-part reply into stream, and compares the CRC bytes
        /// returned from the final packet with the CRC computed over the received data. A mismatch
        /// throws InvalidCrcException, but only after the data has been written.
        /// </summary>
        private void ExecuteIntoStream( Request request, byte[] outBuffer, Stream stream, bool writeCrcToStream = false )
        {
            Crc32 crc = new Crc32();
            byte[] resultCrc = Execute(
                request, outBuffer, 
                delegate
                {
                    return ReceiveInPackets( stream, crc, writeCrcToStream );
                }
                );
            if( MemoryUtility.BufferToStruct<uint>( resultCrc ) != crc.Crc )
            {
                throw new Exceptions.InvalidCrcException();
            }
        }

        internal void ReadModule( ModuleType type, Stream stream )
        {
            // The module type is narrowed through short to a 16-bit request parameter.
            ushort typeParameter = ( ushort )( short )type;

            ExecuteIntoStream(
                Request.ConfigurationGetModule, MemoryUtility.StructToBuffer(ref typeParameter),
                stream, false);
        }
        internal void WriteModule( ModuleType type, Stream stream )
        {
            ushort typeParameter = ( ushort )( short )type;
            // Pre-data is the 16-bit type followed by the 32-bit stream length, so the first
            // packet holds these 6 bytes before the module data.
            uint length = ( uint )stream.Length;

            _bulkCommunications.SetInTimeout( 300000 ); // 5 minutes.
            try
            {
                ExecuteStream(
                    Request.ConfigurationSetModule,
                    MemoryUtility.JoinArrays(
                        MemoryUtility.StructToBuffer(ref typeParameter),
                        MemoryUtility.StructToBuffer(ref length)
                    ),
                    stream
                );
            }
            finally
            {
                _bulkCommunications.SetInTimeout( 500 );
            }
        }

        internal void UpgradeDsp()
        {
            _bulkCommunications.SetInTimeout( 60000 ); // Upgrade doesn't hurt anything if we wait for a bit, so we
                                                        // are going to wait 60s.
            try
            {
                Execute(
                    Request.ConfigurationUpgradeDsp
                );
            }
            finally
            {
                _bulkCommunications.SetInTimeout( 500 );
            }
        }

        internal void UpgradeMcu()
        {
            // The MCU upgrade reply gets only a 1000 timeout, compared with 60000 for the DSP
            // upgrade.
            _bulkCommunications.SetInTimeout( 1000 );
            try
            {
                Execute(
                    Request.ConfigurationUpgradeMcu
                    );
            }
            finally
            {
                _bulkCommunications.SetInTimeout( 500 );
            }
        }

        internal void ReadLog( uint logId, Stream stream )
        {
            // Log downloads keep the trailing CRC bytes in the stream, unlike ReadModule.
            ExecuteIntoStream(
                Request.DataExchangeGetLog,
                MemoryUtility.StructToBuffer(ref logId),
                stream, true
            );
        }

        internal void SetSessionStatus( SessionStatus status, ushort totalFiles, ushort downloadedFiles )
        {
            // The status is stored as its 16-bit value next to the two file counts.
            SessionStatusDescriptor descriptor = new SessionStatusDescriptor
            {
                Status    = (ushort)status,
                DownloadedFiles = downloadedFiles,
                TotalFiles = totalFiles
                
            };
            Execute( Request.DataExchangeSetSessionStatus, MemoryUtility.StructToBuffer(ref descriptor) );
        }

        internal IRecordDescriptorList ListLogs( IDeviceControl parentDeviceControl, EventHandler deleteEventHandler )
        {
            // Reply layout: a 2-byte little-endian count, that many fixed-size descriptors, then a
            // CRC over everything after the count; leading bytes 0x03, 0x01 give 3 + 256 = 259
            // descriptors.
            byte[] listBuffer = Execute( Request.DataExchangeListLogs );
            const int count = 2;
            CheckCrc( listBuffer, count );
            int logCount = listBuffer[0] + ( listBuffer[1] << 8 );
            RecordDescriptorList result = new RecordDescriptorList( logCount );
            int offset = count;
            while( logCount > 0 )
            {
                // Each descriptor parses its own bytes at offset and receives this channel and the
                // parent controller.
                LogDescriptor descriptor = new LogDescriptor( listBuffer, offset, this, parentDeviceControl );
                result.Add( descriptor );
                // Hooking Deleted lets DiscoveryDevice drop its cached list when any log is
                // deleted.
                descriptor.Deleted += deleteEventHandler;
                offset += LogDescriptor.LogDescriptorStructSize;
                --logCount;
            }
            return result;
        }

        internal void SetLogDownloaded( uint logId )
        {
            Execute( Request.DataExchangeLogDownloaded, MemoryUtility.StructToBuffer(ref logId) );
        }

        internal void DeleteLog( uint logId )
        {
            Execute( Request.DataExchangeDeleteLog, MemoryUtility.StructToBuffer(ref logId) );
        }

        internal uint[] ExecuteDiagCommand( uint[] request, int timeOut )
        {
            // Each 32-bit word becomes 4 bytes in order, so the eight-word request from
            // DiscoveryDevice becomes 32 bytes.
            byte[] convertedRequest = new byte[ request.Length * 4 ];
            for( int i = 0; i < request.Length; i++ )
            {
                byte[] itemBuffer = MemoryUtility.StructToBuffer( ref request[i] );
                itemBuffer.CopyTo( convertedRequest, i * 4 );
            }
            _bulkCommunications.SetInTimeout( timeOut );
            byte[] result;
            try
            {
                result = Execute( Request.ConfigurationExecuteDiagCommand, convertedRequest );
            }
            finally
            {
                _bulkCommunications.SetInTimeout( 500 );
            }

            // Reply bytes are regrouped into 32-bit words, rounding up; a short tail forms a last
            // word built little-endian from the bytes present, so 10 bytes give 3 words, the third
            // being result[8] + (result[9] << 8).
            int uintCount = (int)Math.Ceiling(result.Length / 4.0);
            uint[] response = new uint[uintCount]; 
            for (int i = 0; i < uintCount; i++)
            {
                if ((i + 1) * 4 <= result.Length)
                {
                    response[i] = MemoryUtility.BufferToStruct<uint>(result, i * 4, 4);
                }
                else
                {
                    int offset = i * 4;
                    response[i] = result[offset];
                    for (int j = 1; (offset + j) < result.Length; j++)
                    {
                        response[i] += (uint)(result[offset + j] << 8 * j);
                    }
                }
            }
            return response;
        }

        internal byte[] SendCommonRequest( byte[] request, int timeOut )
        {
            // The request goes out before the timeout is changed, so timeOut governs only the wait
            // for the reply.
            _bulkCommunications.SendOutPacket( request );
            _bulkCommunications.SetInTimeout( timeOut );
            PacketHeader responseHeader;
            byte[] responseBytes;
            try
            {
                responseBytes = _bulkCommunications.ReceiveInPacket( out responseHeader, false );
            }
            finally
            {
                _bulkCommunications.SetInTimeout( 500 );
            }
            // Returns the reply header serialized back to bytes, followed by the payload.
            return MemoryUtility.JoinArrays( MemoryUtility.StructToBuffer( ref responseHeader ), responseBytes );
        }
    }
}
