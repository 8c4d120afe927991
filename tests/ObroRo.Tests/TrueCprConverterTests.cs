/*
 * Builds TrueCPR binary logs in a per-test temporary folder and checks what the TrueCPR converters
 * make of them. Each log is assembled by hand: a header from DiscoveryLogTests, compression, event
 * and summary records, then a CRC32 trailer. WriteSessionLog gives the shared two-part log that
 * most tests convert. The tests check the selector's choice and its licence refusal, the session
 * and system episodes, the padded depth waveform and the summary values. They also check the
 * associated device read from a .tcz package, the record IDs and the refusal of a log whose CRC is
 * corrupted. The constructor creates the folder and Dispose deletes it with its contents.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Common.MemoryUtilities;
using ObroRo.ConverterBase;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.ImportingService.Common;
using ObroRo.Interop.LifenetInterfaceDefs;
using Xunit;
using CdfStream = ObroRo.Interop.CaseAndDeviceFile.IStream;

namespace ObroRo.Tests
{
    /// <summary>
    /// TrueCPR logs (.tcr, and .tcz packages with the associated device) converted to device episodes (019), as the
    /// converter selector (008) picks them; the case file is then refused at the licensed case accessor.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class TrueCprConverterTests : IDisposable
    {
        /// <summary>
        /// Power-on time of the session header, in the seconds that MemoryUtility.SecondsToDateTime
        /// takes; every other timestamp in these logs is an offset from it.
        /// </summary>
        private const uint Start = 1600000000;
        /// <summary>
        /// Event type that the converter reports as EventType.ManufacturerRangeFirst plus this
        /// value, as the first test asserts.
        /// </summary>
        private const ushort UnlistedDeviceEvent = 0xF000;
        /// <summary>
        /// The GUID suffix gives each test instance its own folder, so tests in the shared
        /// collection can reuse file names such as session.tcr.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "TrueCprConverterTests-" + Guid.NewGuid().ToString("N"));

        public TrueCprConverterTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Record type 2: the tick byte and a zero ushort, then depth and four more shorts. The
        /// second short is the depth times ten, so depth 52 writes 520.
        /// </summary>
        private static byte[] Compression(byte ticks, short depth)
        {
            var s = new MemoryStream();
            var w = new BinaryWriter(s);
            w.Write((byte)2); w.Write(ticks); w.Write((ushort)0);
            w.Write(depth); w.Write((short)(depth * 10)); w.Write((short)7); w.Write((short)8);
            return s.ToArray();
        }

        /// <summary>A summary whose minimum coil currents are 1, 2, 3 and maximum 11, 12, 13.</summary>
        private static byte[] Summary(ushort poweredOnSeconds)
        {
            var s = new MemoryStream();
            var w = new BinaryWriter(s);
            // Record type 4; the four bytes after it come back as the first four summary values
            // (90, 80, 110, 70) in the first test.
            w.Write((byte)4); w.Write((byte)90); w.Write((byte)80); w.Write((byte)110); w.Write((byte)70); w.Write((byte)0);
            // The powered-on seconds and the 3 after them come back as summary values 4 and 5.
            w.Write(poweredOnSeconds); w.Write((ushort)3);
            // The third to eighth shorts here (1, 2, 3, 11, 12, 13) are what the first test reads
            // at summary positions 8 to 13.
            foreach (short value in new short[] { 4100, 25, 1, 2, 3, 11, 12, 13, 30, 500 })
            {
                w.Write(value);
            }
            w.Write((ushort)9); w.Write(0u);
            return s.ToArray();
        }

        private static byte[] Event(ushort type, uint time, uint data)
        {
            // A 16-byte event record: record type 3 at offset 0, event type at offset 2, time at
            // offset 4 and data at offset 8, each written by BitConverter in machine byte order.
            var bytes = new byte[16];
            bytes[0] = 3;
            BitConverter.GetBytes(type).CopyTo(bytes, 2);
            BitConverter.GetBytes(time).CopyTo(bytes, 4);
            BitConverter.GetBytes(data).CopyTo(bytes, 8);
            new Crc32().Calculate(bytes);
            return bytes;
        }

        /// <summary>The records followed by the CRC32 of all of them, least significant byte first.</summary>
        private string WriteLog(string name, params byte[][] records)
        {
            var data = records.SelectMany(r => r).ToArray();
            // The CRC covers every record byte and is appended as the last four bytes, which
            // LogWithWrongCrcIsRefused then damages.
            var crc = new Crc32().CrcBuf(data, 0, data.Length);
            var path = Path.Combine(_folder, name);
            File.WriteAllBytes(path, data.Concat(BitConverter.GetBytes(crc)).ToArray());
            return path;
        }

        /// <summary>A session (compressions at ticks 1, 2 and 4, a device event, a summary) then the system part.</summary>
        private string WriteSessionLog(string name)
        {
            // Headers with first arguments 7 and 0 split the log into the session part and the
            // system part, 100 s later. There is no compression at tick 3, which the first test
            // expects to read as a short.MinValue gap.
            return WriteLog(name,
                DiscoveryLogTests.Header(7, Start, 1000),
                Compression(1, 50), Compression(2, 52), Compression(4, 54),
                Event(UnlistedDeviceEvent, Start + 1, 77),
                Summary(12),
                DiscoveryLogTests.Header(0, Start + 100, 1000),
                Event(UnlistedDeviceEvent, Start + 101, 5));
        }

        /// <summary>
        /// Casts the waveform's COM stream to the case-and-device-file IStream. RemoteRead fills
        /// the array by reference from its first element, and the assert fails the test on a short
        /// read.
        /// </summary>
        private static byte[] ReadStream(object comStream, int length)
        {
            var bytes = new byte[length];
            uint read = 0;
            ((CdfStream)comStream).RemoteRead(ref bytes[0], (uint)length, ref read);
            Assert.Equal((uint)length, read);
            return bytes;
        }

        [Fact]
        public void TrueCprLogGivesSessionAndSystemEpisodes()
        {
            var path = WriteSessionLog("session.tcr");

            // The selector's conversion runs up to the case accessor, which the licence launcher refuses.
            bool isSysalio;
            // The selector picks the converter from the file; the isSysalio output is not checked
            // here.
            using (var selected = ConverterSelector.CreateConverter(new FileInfo(path), out isSysalio))
            {
                Assert.Equal("TrueCPRConverter", selected.GetType().Name);
                Assert.Throws<ResuscitationSuiteException>(() => selected.Convert(new FileInfo(path)));
            }

            // Converting with the TrueCPR converter itself, outside the selector, yields the
            // episodes to inspect.
            using (var converter = new LifeNetTrueCPRToDevObj.Converter())
            {
                converter.ConvertFile(path);
                var episodes = converter.Cast<IDeviceEpisode>().ToList();
                Assert.Equal(2, episodes.Count);

                var session = episodes[0];
                var report = session.Report();
                Assert.Equal(ReportType.REPORT_TYPE_TRUE_CPR, report.ReportType);
                Assert.Equal(MemoryUtility.SecondsToDateTime(Start), report.PowerOnDateTime);
                Assert.Equal("SN-0042", session.Device().SerialNumber);
                Assert.Equal("LifeNetTrueCPRToDevObj", session.ConverterID);

                var events = session.Events().Cast<IEvent>().ToList();
                // The system event at Start + 101 is not among these; it belongs to the second
                // episode.
                Assert.Equal(new[] { EventType.SessionStart, EventType.ManufacturerRangeFirst + UnlistedDeviceEvent, EventType.SessionEnd }, events.Select(e => e.Type).ToArray());
                Assert.Equal(77u, events[1].GetValue(EventValue.Unknown));
                Assert.Equal(40, events[1].SampleNumber);
                // The session ends at power-on plus the report's elapsed time, which covers at
                // least the 12 powered-on seconds given to Summary.
                Assert.Equal(report.PowerOnDateTime.AddDays(report.ElapsedTime_days), events[2].DateTime);
                Assert.True(report.ElapsedTime_days * 86400 >= 12);

                // The summary pads the interval to 40 ticks; the skipped tick 3 holds no data.
                IWaveform depth;
                Assert.True(report.Waveforms().FindLead(221, out depth));
                // StreamLength is in bytes: 80 bytes hold the 40 two-byte samples.
                Assert.Equal(80, depth.StreamLength);
                var segment = depth.Segments()[1];
                Assert.Equal(40, segment.NumberOfSamples);
                var samples = ReadStream(depth.Stream(), 80);
                // Depths 50, 52 and 54 from ticks 1, 2 and 4 land at samples 0, 1 and 3. Sample 2
                // (the skipped tick 3) and sample 4 (padding) read short.MinValue.
                Assert.Equal(new short[] { 50, 52, short.MinValue, 54, short.MinValue },
                    Enumerable.Range(0, 5).Select(i => BitConverter.ToInt16(samples, i * 2)).ToArray());
                Assert.Equal(4, report.Waveforms().Count);

                var trueCpr = report.AdditionalData().TrueCPRData();
                Assert.Equal(80, trueCpr.StatusFlagsStreamLength);
                // The single summary comes out as an object array of its fields through a
                // non-generic enumerable.
                var summary = (object[])((IEnumerable)trueCpr.TrueCPRSummaries()).Cast<object>().Single();
                Assert.Equal(new object[] { (byte)90, (byte)80, (byte)110, (byte)70, (ushort)12, (ushort)3 }, summary.Take(6).ToArray());
                // Minimum then maximum current of the X, Y and Z coils.
                Assert.Equal(new object[] { (short)1, (short)2, (short)3, (short)11, (short)12, (short)13 }, summary.Skip(8).Take(6).ToArray());

                var system = episodes[1];
                Assert.Equal(ReportType.REPORT_TYPE_TRUE_CPR_SYSTEM, system.Report().ReportType);
                // Both episodes carry the same patient record ID, tying the system part to its
                // session.
                Assert.Equal(report.PatientRecordID, system.Report().PatientRecordID);
                // Data 5 comes from the event written after the second header, so that event went
                // to the system episode.
                Assert.Equal(5u, system.Events().Cast<IEvent>().Single().GetValue(EventValue.Unknown));
            }
        }

        [Fact]
        public void TrueCprPackageGivesTheSessionItsAssociatedDevice()
        {
            // The log goes into the .tcz under its own name beside device.tcx, whose XML supplies
            // the associated device.
            var log = WriteSessionLog("package.tcr");
            var package = Path.Combine(_folder, "package.tcz");
            using (var zip = ZipFile.Open(package, ZipArchiveMode.Create))
            {
                zip.CreateEntryFromFile(log, "package.tcr");
                using (var writer = new StreamWriter(zip.CreateEntry("device.tcx").Open()))
                {
                    writer.Write("<AssociatedDevice><Model>Monitor 9</Model><SerialNumber>M-123</SerialNumber><DeviceID>Unit 4</DeviceID></AssociatedDevice>");
                }
            }

            using (var converter = new LifeNetTrueCPRToDevObj.ZipConverter())
            {
                converter.ConvertFile(package);
                var episodes = converter.Cast<IDeviceEpisode>().ToList();

                Assert.Equal(2, episodes.Count);
                var associated = episodes[0].AssociatedDevice;
                Assert.Equal(new[] { "Monitor 9", "M-123", "Unit 4" }, new[] { associated.Model, associated.SerialNumber, associated.DeviceID });
                // The session keeps the same three events as a plain .tcr log.
                Assert.Equal(3, episodes[0].Events().Count);
                // Only the session gets the associated device; the system episode's model stays
                // null.
                Assert.Null(episodes[1].AssociatedDevice.Model);
            }
        }

        [Fact]
        public void AfternoonSessionGivesRecordIdsOnTheTwentyFourHourClock()
        {
            // One hour after Start: 2020-09-13 13:26:40.
            var path = WriteLog("afternoon.tcr", DiscoveryLogTests.Header(7, Start + 3600, 1000), Compression(1, 50), Summary(1));

            using (var converter = new LifeNetTrueCPRToDevObj.Converter())
            {
                converter.ConvertFile(path);
                var report = converter.Cast<IDeviceEpisode>().First().Report();
                // The hour reads 13, not 1. The full record ID ends with the serial number from
                // the header, while the displayed ID stops after the time.
                Assert.Equal("2020091313264000SN-0042", report.PatientRecordID);
                Assert.Equal("2020091313264000", report.DisplayedPatientRecordID);
            }
        }

        [Fact]
        public void LogWithWrongCrcIsRefused()
        {
            var path = WriteSessionLog("broken.tcr");
            var bytes = File.ReadAllBytes(path);
            // Inverting the last byte damages the stored CRC trailer and leaves the records
            // intact.
            bytes[bytes.Length - 1] ^= 0xFF;
            File.WriteAllBytes(path, bytes);

            using (var converter = new LifeNetTrueCPRToDevObj.Converter())
            {
                // The CRC failure keeps its type and code through ConvertFile's wrapping.
                var error = Assert.Throws<InvalidCrcException>(() => converter.ConvertFile(path));
                // The outer exception wraps an inner one of the same type and names the file in
                // its message.
                Assert.Equal(unchecked((int)0xA000000D), error.HResult);
                Assert.IsType<InvalidCrcException>(error.InnerException);
                Assert.Contains("incorrect crc for broken.tcr", error.Message);
                // A failed conversion leaves no episodes behind.
                Assert.Equal(0, converter.Count);
            }
        }
    }
}
