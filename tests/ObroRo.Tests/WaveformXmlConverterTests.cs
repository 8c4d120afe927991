/*
 * Tests conversion of a waveform XML patient record into one device episode. Each test writes a
 * temporary record into a per-instance folder and runs the converter on it. Converter messages are
 * gathered through a handler. The record holds device and software details, one lead description
 * and three Base64 waveform segments with CRC32 checksums. The tests check the device fields, the
 * report fields, how the segments are merged and their sample stream. They also check that an XML
 * schema violation is reported as a warning while conversion still finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.MemoryUtilities;
using ObroRo.ImportingService.Common;
using ObroRo.Interop.LifenetInterfaceDefs;
using Xunit;
using CdfStream = ObroRo.Interop.CaseAndDeviceFile.IStream;

namespace ObroRo.Tests
{
    /// <summary>
    /// CO2 waveform XML (.pdx) converted to a continuous-monitoring device episode (011).
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class WaveformXmlConverterTests : IDisposable
    {
        /// <summary>
        /// Records each converter message as its level name, a space and the text, so the tests can
        /// assert on the exact message.
        /// </summary>
        private sealed class MessageCollector : IConverterMessageHandler
        {
            public readonly List<string> Messages = new List<string>();

            public void HandleMessage(MessageLevel messageLevel, string message)
            {
                Messages.Add(messageLevel + " " + message);
            }
        }

        /// <summary>
        /// The folder name holds a new GUID, so each test instance writes into a separate folder;
        /// Dispose deletes it together with its contents.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "WaveformXmlConverterTests-" + Guid.NewGuid().ToString("N"));

        public WaveformXmlConverterTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Packs each ushort into two bytes in machine byte order with BitConverter, giving the raw
        /// sample bytes a segment carries.
        /// </summary>
        private static byte[] Samples(params ushort[] values)
        {
            return values.SelectMany(BitConverter.GetBytes).ToArray();
        }

        private static string Segment(int start, byte[] samples)
        {
            // The CRC32 of the raw bytes is written as 0x plus eight uppercase hex digits, and the
            // payload is Base64 text; leadtype 200 matches the single Lead described in the
            // record.
            return string.Format("<WaveformSegment leadtype=\"200\" startingsamplenumber=\"{0}\" crc32=\"0x{1:X8}\">{2}</WaveformSegment>",
                start, new Crc32().CrcBuf(samples, 0, samples.Length), Convert.ToBase64String(samples));
        }

        /// <summary>
        /// deviceExtra is placed right after SerialNumber inside DeviceInformation, which lets a
        /// test add an element the schema does not allow.
        /// </summary>
        private string WriteRecord(string name, string deviceExtra)
        {
            var xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><PatientRecord dprid=\"DPR-2024-0105\">"
                + "<DeviceInformation><Model>Monitor 15</Model><SerialNumber>CO2-9</SerialNumber>" + deviceExtra
                + "<Software><Module id=\"BOOT\"><PartNumber>B-1</PartNumber><Version>0.9</Version></Module>"
                + "<Module id=\"APP\"><PartNumber>A-2</PartNumber><Version>3.1</Version></Module></Software></DeviceInformation>"
                + "<WaveformInformation><Sample0DateTime>2024-01-05T10:30:00Z</Sample0DateTime><Lead leadtype=\"200\">"
                + "<AmplitudeValuePerBit units=\"tenths_mmHg\">3</AmplitudeValuePerBit><SampleType>unsignedShort</SampleType>"
                + "<SampleRate>125</SampleRate><ValidRangeLower>0</ValidRangeLower><ValidRangeUpper>1000</ValidRangeUpper>"
                + "<MagicNumbers><OverrangeValue>65535</OverrangeValue><InvalidValue>65534</InvalidValue></MagicNumbers></Lead></WaveformInformation>"
                + "<WaveformSegments>" + Segment(0, Samples(10, 20)) + Segment(2, Samples(65535, 30)) + Segment(10, Samples(65534)) + "</WaveformSegments>"
                + "</PatientRecord>";
            var path = Path.Combine(_folder, name);
            File.WriteAllText(path, xml);
            return path;
        }

        [Fact]
        public void WaveformXmlGivesTheLeadSamplesAndDeviceInformation()
        {
            var path = WriteRecord("co2.pdx", string.Empty);
            bool isSysalio;
            using (var selected = ConverterSelector.CreateConverter(new FileInfo(path), out isSysalio))
            {
                // The selector picks a generic FileConverter for this file, checked only by its
                // type name.
                Assert.Equal("FileConverter`1", selected.GetType().Name);
            }

            using (var converter = new ObroRo.LifeNetWaveformXmlToDevObj.Converter())
            {
                var messages = new MessageCollector();
                converter.SetMessageHandler(messages);
                converter.ConvertFile(path);
                // A valid record converts without producing any message.
                Assert.Empty(messages.Messages);

                var episode = converter.Cast<IDeviceEpisode>().Single();
                var device = episode.Device();
                // The expected software revision is the APP module's part number and version, not
                // those of the BOOT module.
                Assert.Equal(new[] { "Monitor 15", "CO2-9", "A-2 3.1" }, new[] { device.Model, device.SerialNumber, device.SoftwareRevision });
                var report = episode.Report();
                Assert.Equal(ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE, report.ReportType);
                Assert.Equal("DPR-2024-0105", report.PatientRecordID);
                // The trailing Z in Sample0DateTime yields a UTC power-on time.
                Assert.Equal(new DateTime(2024, 1, 5, 10, 30, 0, DateTimeKind.Utc), report.PowerOnDateTime);

                // The first two segments join; overrange and invalid samples become 32768.
                var waveform = report.Waveforms().Cast<IWaveform>().Single();
                Assert.Equal(new object[] { (short)200, (short)2, 30, 125000 }, new object[] { waveform.LeadID, waveform.SampleSize, waveform.CountsPerUnit, waveform.SampleRate });
                var segments = waveform.Segments().Cast<ISegment>().ToList();
                // Trace: segments 0 and 2 join into 4 samples at stream position 0 with 8 bytes,
                // and the segment at sample 10 follows with 1 sample at position 8 with 2 bytes.
                Assert.Equal(new[] { new[] { 0, 4, 0, 8 }, new[] { 10, 1, 8, 2 } },
                    segments.Select(s => new[] { s.AbsoluteSample, s.NumberOfSamples, s.StreamPosition, s.LengthInBytes }).ToArray());
                // At 125 samples per second each sample lasts 8 ms, so the last of the 4 joined
                // samples starts 3 × 8 = 24 ms after power-on.
                Assert.Equal(report.PowerOnDateTime.AddMilliseconds(24), segments[0].EndDate);
                // Five 2-byte samples in the stream give 10 bytes.
                Assert.Equal(10, waveform.StreamLength);
                var bytes = new byte[10];
                uint read = 0;
                ((CdfStream)waveform.Stream()).RemoteRead(ref bytes[0], 10, ref read);
                Assert.Equal(Samples(10, 20, 32768, 30, 32768), bytes);
                Assert.Equal(4, report.RegionMappings().Count);
            }
        }

        [Fact]
        public void SchemaViolationIsReportedAndConversionGoesOn()
        {
            // The extra Colour element inside DeviceInformation breaks the schema while the rest
            // of the record stays valid.
            var path = WriteRecord("extra.pdx", "<Colour>grey</Colour>");
            using (var converter = new ObroRo.LifeNetWaveformXmlToDevObj.Converter())
            {
                var messages = new MessageCollector();
                converter.SetMessageHandler(messages);
                converter.ConvertFile(path);

                Assert.Equal("Monitor 15", converter.Cast<IDeviceEpisode>().Single().Device().Model);
                // Exactly one message is expected: a warning that names the module and the
                // offending element, while the device model is still read.
                var message = Assert.Single(messages.Messages);
                Assert.StartsWith("MSGLVL_WARNING ObroRo.LifeNetWaveformXmlToDevObj: XML schema validation failed: ", message);
                Assert.Contains("Colour", message);
            }
        }
    }
}
