/*
 * Tests the Discovery communication stack against a fake USB unit made only of bytes. TestUnit
 * joins the canned bulk replies into one in-pipe stream, keeps what the host writes on the out
 * pipe, and records every control-in request as "request:value". Packet builds a 12-byte header
 * followed by a payload, WithCrc appends a CRC32, and Summary builds the unit's summary reply.
 * SentHeaders reads the host's requests back from the out pipe. The replies must be passed in the
 * order the host will ask for them, because they are read from a single stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Common.MemoryUtilities;
using Discovery.Communication;
using Discovery.Communication.Entities;
using Discovery.Communication.Exceptions;
using Discovery.UsbCommunication;
using ObroRo.Device.Communication.Abstract;
using Xunit;

namespace ObroRo.Tests
{
    public class DiscoveryCommunicationTests
    {
        /// <summary>
        /// A TrueCPR unit made of bytes: its bulk replies are queued in the in pipe, its control
        /// replies answer version and mode requests, and what the host sends is kept.
        /// </summary>
        private sealed class TestUnit : UsbDevice
        {
            /// <summary>
            /// The out pipe's stream, kept so a test can read back every request the host wrote.
            /// </summary>
            internal readonly MemoryStream Sent;
            /// <summary>
            /// Filled in call order, which the tests compare exactly, so an extra or reordered
            /// control request fails them.
            /// </summary>
            internal readonly List<string> ControlRequests = new List<string>();

            /// <summary>
            /// One interface of class 0xFF and subclass 0x01. Endpoint 0x81, with the USB
            /// in-direction bit set, serves the replies; endpoint 0x01 takes the host's writes.
            /// </summary>
            private TestUnit(MemoryStream replies, MemoryStream sent)
                : base(new[] { new UsbInterface(0xFF, 0x01, new[] { new UsbPipe(0x81, replies), new UsbPipe(0x01, sent) }) })
            {
                Sent = sent;
            }

            /// <summary>
            /// Two replies of 272 and 20 bytes become one 292-byte stream, read in argument order.
            /// </summary>
            internal TestUnit(params byte[][] replies)
                : this(new MemoryStream(replies.SelectMany(r => r).ToArray()), new MemoryStream())
            {
            }

            public override void ControlIn(byte requestType, byte request, ushort value, ushort index, byte[] buffer, int length)
            {
                ControlRequests.Add(request + ":" + value);
                Array.Clear(buffer, 0, length);          // status 0
                // Version 7 is what the download test expects as ProtocolVersion.
                if (request == 100) buffer[2] = 7;       // protocol version 7
            }
        }

        /// <summary>
        /// The CRC covers bytes crcFrom to the end and is XORed with spoil. Spoil 0 keeps it valid,
        /// and any other value makes it mismatch.
        /// </summary>
        private static byte[] WithCrc(byte[] data, int crcFrom = 0, uint spoil = 0)
        {
            return data.Concat(BitConverter.GetBytes(new Crc32().CrcBuf(data, crcFrom, data.Length - crcFrom) ^ spoil)).ToArray();
        }

        // Header: request id, size (header + payload), subpacket number, subpacket count, error code, reserved.
        private static byte[] Packet(ushort requestId, ushort number, ushort count, byte[] payload, ushort error = 0)
        {
            // Six ushorts of two bytes each form the 12-byte header, so a 3-byte payload gives a
            // size of 15.
            return new[] { requestId, (ushort)(12 + payload.Length), number, count, error, (ushort)0 }
                .SelectMany(BitConverter.GetBytes).Concat(payload).ToArray();
        }

        /// <summary>
        /// The 256-byte summary holds "ID-1" at 0, the model at 32 and the serial at 64, zero
        /// elsewhere. The CRC over all of it makes a 260-byte payload, sent as reply 0x2001,
        /// subpacket 0 of 1.
        /// </summary>
        private static byte[] Summary(string model, string serial, uint spoil = 0)
        {
            var summary = new byte[256];
            Encoding.ASCII.GetBytes("ID-1").CopyTo(summary, 0);
            Encoding.ASCII.GetBytes(model).CopyTo(summary, 32);
            Encoding.ASCII.GetBytes(serial).CopyTo(summary, 64);
            return Packet(0x2001, 0, 1, WithCrc(summary, 0, spoil));
        }

        private static List<ushort[]> SentHeaders(TestUnit unit)
        {
            var bytes = unit.Sent.ToArray();
            var headers = new List<ushort[]>();
            // Steps by each packet's size field at offset 2, so two 12-byte requests are read at
            // offsets 0 and 12.
            for (int at = 0; at < bytes.Length; at += BitConverter.ToUInt16(bytes, at + 2))
            {
                // Keeps request id, size, subpacket number and subpacket count.
                headers.Add(Enumerable.Range(0, 4).Select(i => BitConverter.ToUInt16(bytes, at + 2 * i)).ToArray());
            }
            return headers;
        }

        [Fact]
        public void DeviceManager_WithNoDeviceAttached_ListsNone()
        {
            Assert.Empty(new DeviceManager().GetDeviceInfoList());
        }

        [Fact]
        public void Download_ListsTheLogsAcrossSubpacketsAndSavesALogWithItsCrc()
        {
            var seconds = (uint)(new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Utc) - new DateTime(1970, 1, 1)).TotalSeconds;
            // Twelve bytes: four zero bytes, log id 5, then the timestamp as seconds since 1970.
            var descriptor = new byte[] { 0, 0, 0, 0 }.Concat(BitConverter.GetBytes(5u)).Concat(BitConverter.GetBytes(seconds)).ToArray();
            // A count of 1 plus the descriptor is 14 bytes. The CRC covers only the descriptor
            // (bytes 2 to 13), giving 18 bytes in all.
            var list = WithCrc(BitConverter.GetBytes((ushort)1).Concat(descriptor).ToArray(), 2);
            var log = Encoding.ASCII.GetBytes("log bytes of the unit");
            // The list is split 8 + 10 bytes across subpackets 0 and 1 of 2, so the host must ask
            // for the second part.
            var unit = new TestUnit(
                Summary("TrueCPR", "SN-0042"),
                Packet(0x3001, 0, 2, list.Take(8).ToArray()),
                Packet(0x3001, 1, 2, list.Skip(8).ToArray()),
                Packet(0x3002, 0, 1, WithCrc(log)));

            var deviceInfo = new DeviceInfo(unit, "unit", null);
            Assert.Equal(("TrueCPR", "SN-0042", (ushort)7), (deviceInfo.DeviceModel, deviceInfo.SerialNumber, deviceInfo.ProtocolVersion));

            IRecordDescriptorList records = deviceInfo.DeviceControl.GetPatientRecords();
            Assert.Equal(1, records.Count);
            Assert.Equal(new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Utc), records[0].TimeStamp);
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tcr");
            try
            {
                records[0].SaveRecord(file);
                // The saved file holds the log with its trailing CRC.
                Assert.Equal(WithCrc(log), File.ReadAllBytes(file));
            }
            finally
            {
                File.Delete(file);
            }

            // Requests: summary, log list, next subpacket, log 5 (its id is the payload).
            var headers = SentHeaders(unit);
            Assert.Equal(new[] { 0x2001, 0x3001, 0x0001, 0x3002 }, headers.Select(h => (int)h[0]));
            Assert.All(headers, h => Assert.Equal(new ushort[] { 0, 1 }, h.Skip(2)));
            // Each request is a bare 12-byte header, except the log request, which adds the 4-byte
            // log id.
            Assert.Equal(new[] { 12, 12, 12, 16 }, headers.Select(h => (int)h[1]));
            Assert.Equal(5u, BitConverter.ToUInt32(unit.Sent.ToArray(), (int)unit.Sent.Length - 4));
            // Version, then the mode each request group needs: configuration (3), data exchange (1).
            Assert.Equal(new[] { "100:0", "102:3", "102:1" }, unit.ControlRequests);
        }

        [Fact]
        public void Reset_MakesTheNextRequestSetItsModeAgain()
        {
            // One all-zero descriptor, so the log id and timestamp are both 0.
            var list = WithCrc(BitConverter.GetBytes((ushort)1).Concat(new byte[12]).ToArray(), 2);
            var unit = new TestUnit(Summary("TrueCPR", "SN-0042"), Packet(0x3001, 0, 1, list), Packet(0x3002, 0, 1, WithCrc(new byte[] { 1, 2, 3 })));
            var deviceControl = new DeviceInfo(unit, "unit", null).DeviceControl;
            var record = deviceControl.GetPatientRecords()[0];

            // After the reset the unit is back in its start mode: reading the log sets data exchange (1) again.
            ((ITrueCprDeviceControl)deviceControl).Reset();
            ((ILogDescriptor)record).ReadLog(new MemoryStream());
            // 101:0 is the reset; without it the log read would add no further mode request.
            Assert.Equal(new[] { "100:0", "102:3", "102:1", "101:0", "102:1" }, unit.ControlRequests.ToArray());
        }

        [Fact]
        public void Replies_WithABadCrcOrAnErrorCode_AreRefused()
        {
            // A summary whose CRC does not match leaves the device with the marker id only.
            var deviceInfo = new DeviceInfo(new TestUnit(Summary("TrueCPR", "SN-0042", spoil: 1)), "unit", null);
            // The summary's CRC fails, so the marker id stands in place of a real one.
            Assert.Equal("### Cannot get device info ###", deviceInfo.DeviceId);
            Assert.Null(deviceInfo.DeviceModel);

            // A log whose trailing CRC does not match its bytes.
            var list = WithCrc(BitConverter.GetBytes((ushort)1).Concat(new byte[12]).ToArray(), 2);
            // The log's CRC is spoiled with 1, while the summary and list stay valid.
            var unit = new TestUnit(Summary("TrueCPR", "SN-0042"), Packet(0x3001, 0, 1, list), Packet(0x3002, 0, 1, WithCrc(new byte[] { 1, 2, 3 }, 0, 1)));
            var record = new DeviceInfo(unit, "unit", null).DeviceControl.GetPatientRecords()[0];
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tcr");
            try
            {
                Assert.Throws<InvalidCrcException>(() => record.SaveRecord(file));
            }
            finally
            {
                File.Delete(file);
            }

            // The unit's status word in a reply header: 9 is low battery.
            unit = new TestUnit(Summary("TrueCPR", "SN-0042"), Packet(0x3001, 0, 1, list), Packet(0x3002, 0, 1, new byte[0], error: 9));
            record = new DeviceInfo(unit, "unit", null).DeviceControl.GetPatientRecords()[0];
            var ex = Assert.Throws<LowBatteryException>(() => ((ILogDescriptor)record).ReadLog(new MemoryStream()));
            // The exception carries the low-battery HResult, so callers can tell the status code
            // apart.
            Assert.Equal((int)CommunicationErrorHResult.LowBattery, ex.HResult);
        }
    }
}
