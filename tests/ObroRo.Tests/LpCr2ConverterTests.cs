/*
 * Writes small LIFENET patient-record XML files into a per-test folder and runs them through the
 * LpCr2 converter, checking the episode it builds: device and report fields, the waveform's merged
 * segments and byte stream, events with their values, and schema refusal. Samples, Segment and
 * WriteRecord build a record up from raw samples, and some tests edit the written text to reach
 * shapes WriteRecord can't make. Each converter uses the Schemas folder beside the test binaries
 * and UTC, so file times come back unshifted.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Common.MemoryUtilities;
using ObroRo.ConverterBase;
using ObroRo.Interop.LifenetInterfaceDefs;
using Xunit;
using CdfStream = ObroRo.Interop.CaseAndDeviceFile.IStream;

namespace ObroRo.Tests
{
    /// <summary>
    /// LIFENET patient record XML (.lpcr2) converted to a device episode (020), validated against the schemas shipped
    /// with the converter.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class LpCr2ConverterTests : IDisposable
    {
        /// <summary>
        /// The converter files this lead under number 254, which is how the tests find it with
        /// FindLead.
        /// </summary>
        private const string Lead = "PaddlesQuikCombo254";
        private static readonly string SchemaFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schemas");
        /// <summary>
        /// xunit makes a new instance for each test, so each test writes into its own folder, which
        /// Dispose deletes with its contents.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "LpCr2ConverterTests-" + Guid.NewGuid().ToString("N"));

        public LpCr2ConverterTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Each short becomes two bytes in BitConverter's machine order, which matches the record's
        /// declared little-endian samples on a little-endian host.
        /// </summary>
        private static byte[] Samples(params short[] values)
        {
            return values.SelectMany(BitConverter.GetBytes).ToArray();
        }

        /// <summary>
        /// The sample count is the byte count halved, the crc32 covers the raw bytes as eight hex
        /// digits, and the samples go in as Base64: Samples(1, 2, 3, 4) makes an 8-byte, 4-sample
        /// segment.
        /// </summary>
        private static string Segment(int start, byte[] samples)
        {
            return string.Format("<WaveformSegment leadtype=\"{0}\" startingsamplenumber=\"{1}\" numberofsamplesinsegment=\"{2}\" crc32=\"0x{3:X8}\">{4}</WaveformSegment>",
                Lead, start, samples.Length / 2, new Crc32().CrcBuf(samples, 0, samples.Length), Convert.ToBase64String(samples));
        }

        /// <summary>
        /// rootNamespace and abstractExtra let the schema test break a record. The fixed shock sits
        /// at sample 500 of a 250 Hz lead, 2 s after power-on, with its post-shock start at sample
        /// 520.
        /// </summary>
        private string WriteRecord(string name, string rootNamespace, string abstractExtra, params string[] segments)
        {
            var xml = new StringBuilder()
                .AppendFormat("<?xml version=\"1.0\" encoding=\"utf-8\"?><CompletePatientRecord xmlns=\"{0}\" dprid=\"20240105103000001234\">", rootNamespace)
                .Append("<Abstract><DeviceModel>Galileo</DeviceModel><DeviceSerialNumber>AED-77</DeviceSerialNumber>")
                .Append("<PowerOnDateTime>2024-01-05T10:30:00Z</PowerOnDateTime>")
                .Append(abstractExtra)
                .Append("<WaveformInformation><Lead lead=\"" + Lead + "\"><SampleRate units=\"Hertz\">250</SampleRate>")
                .Append("<AmplitudeValuePerBit units=\"hundredths_microVolts\">500</AmplitudeValuePerBit>")
                .Append("<MagicNumbers><InvalidValue>-32768</InvalidValue></MagicNumbers><SampleType endian=\"little\">short</SampleType></Lead></WaveformInformation>")
                .Append("<EventWaveformTemplate eventid=\"EVTID_Defib\"><NumberOfSamplesPrior>500</NumberOfSamplesPrior><NumberofSamplesPost>250</NumberofSamplesPost></EventWaveformTemplate>")
                .Append("</Abstract><Events><Event eventid=\"EVTID_Defib\"><EventTime><Lead>" + Lead + "</Lead><SampleNumber>500</SampleNumber></EventTime>")
                .Append("<Defib_Data><SequenceNumber>1</SequenceNumber><SelectedEnergy units=\"J\">200</SelectedEnergy><SampleNumberPostShockStart>520</SampleNumberPostShockStart></Defib_Data>")
                .Append("</Event></Events><WaveformSegments>")
                // One segment a line, as devices write them.
                .Append(string.Concat(segments.Select(segment => segment + "\n")))
                .Append("</WaveformSegments></CompletePatientRecord>");
            var path = Path.Combine(_folder, name);
            File.WriteAllText(path, xml.ToString());
            return path;
        }

        [Fact]
        public void PatientRecordGivesWaveformsWithSamplesAndEventsWithValues()
        {
            // Listed last first, as devices write them; the first two are contiguous.
            var path = WriteRecord("record.lpcr2", "http://vendor.example/lifenet", string.Empty,
                Segment(20, Samples(-5, -6)), Segment(4, Samples(5, 6, 7, 8)), Segment(0, Samples(1, 2, 3, 4)));

            using (var converter = new ObroRo.LifeNetLpCr2ToDevObj.Converter(SchemaFolder, TimeZoneInfo.Utc))
            {
                converter.ConvertFile(path);
                var episode = converter.Cast<IDeviceEpisode>().Single();

                // The model is the converter's own name, not the file's Galileo.
                Assert.Equal("LPCR2", episode.Device().Model);
                Assert.Equal("AED-77", episode.Device().SerialNumber);
                var report = episode.Report();
                // The displayed ID is the first 16 characters of the 20-character dprid.
                Assert.Equal("2024010510300000", report.DisplayedPatientRecordID);
                Assert.Equal(new DateTime(2024, 1, 5, 10, 30, 0), report.PowerOnDateTime);

                IWaveform waveform;
                Assert.True(report.Waveforms().FindLead(254, out waveform));
                // The file's 250 Hz is held as 250000, a thousand times the Hertz value.
                Assert.Equal(250000, waveform.SampleRate);
                Assert.Equal(20, waveform.StreamLength);
                var segments = waveform.Segments().Cast<ISegment>().Select(s => new[] { s.AbsoluteSample, s.NumberOfSamples, s.StreamPosition, s.LengthInBytes }).ToArray();
                // Sorted by start, the segments at 0 and 4 join into one of 8 samples and 16 bytes
                // at stream position 0; the one at 20 doesn't touch sample 8, so it stays apart at
                // position 16 with 4 bytes, 20 in all.
                Assert.Equal(new[] { new[] { 0, 8, 0, 16 }, new[] { 20, 2, 16, 4 } }, segments);
                var bytes = new byte[20];
                // The stream holds only sample bytes, with nothing for the gap between samples 8
                // and 20.
                uint read = 0;
                ((CdfStream)waveform.Stream()).RemoteRead(ref bytes[0], 20, ref read);
                Assert.Equal(20u, read);
                Assert.Equal(Samples(1, 2, 3, 4, 5, 6, 7, 8, -5, -6), bytes);

                var events = episode.Events().Cast<IEvent>().ToList();
                // One Defib event gives two: the shock and the post-shock start at the sample
                // Defib_Data names.
                Assert.Equal(new[] { EventType.Defibrillation, EventType.DefibPostPulseStart }, events.Select(e => e.Type).ToArray());
                var shock = events[0];
                Assert.Equal(report.PowerOnDateTime.AddSeconds(2), shock.DateTime);
                Assert.Equal((short)1, shock.TemplateIndex);
                // The casts match the value type GetValue hands back, since a boxed int would not
                // equal a boxed short or byte.
                Assert.Equal((short)200, shock.GetValue(EventValue.EV_DEFIB_ENERGY));
                Assert.Equal((byte)1, shock.GetValue(EventValue.SequenceNumber));
                Assert.Equal(520, events[1].SampleNumber);
                Assert.Equal(1, episode.EventTemplates().Count);
            }
        }

        [Fact]
        public void MetronomeEventKeepsItsVentilationPauseInSeconds()
        {
            // The metronome event is spliced in before the closing Events tag, as WriteRecord has
            // no place for further events.
            var path = WriteRecord("metronome.lpcr2", "http://vendor.example/lifenet", string.Empty, Segment(0, Samples(1, 2, 3, 4)));
            File.WriteAllText(path, File.ReadAllText(path).Replace("</Events>",
                "<Event eventid=\"EVTID_MetronomeEvents\"><EventTime><Lead>" + Lead + "</Lead><SampleNumber>250</SampleNumber></EventTime>"
                + "<MetronomeEvents_Data><Status>On</Status><CompressionsPerCPRInterval>30</CompressionsPerCPRInterval>"
                + "<VentilationsPerCPRInterval>2</VentilationsPerCPRInterval><VentilationPauseDuration>PT4S</VentilationPauseDuration></MetronomeEvents_Data></Event></Events>"));

            using (var converter = new ObroRo.LifeNetLpCr2ToDevObj.Converter(SchemaFolder, TimeZoneInfo.Utc))
            {
                converter.ConvertFile(path);
                var metronome = converter.Cast<IDeviceEpisode>().Single().Events().Cast<IEvent>().Single(e => e.Type == EventType.MetronomeOn);

                Assert.Equal((byte)30, metronome.GetValue(EventValue.CprCompressionsPerInterval));
                // The xs:duration PT4S comes back as the byte 4, the pause in whole seconds.
                Assert.Equal((byte)4, metronome.GetValue(EventValue.CprVentilationPauseDuration));
            }
        }

        [Fact]
        public void EmptyEventsWithAnEndTagAndSegmentsWithoutWhitespaceConvertCompletely()
        {
            var path = WriteRecord("packed.lpcr2", "http://vendor.example/lifenet", string.Empty,
                Segment(8, Samples(9)), Segment(4, Samples(5, 6, 7, 8)), Segment(0, Samples(1, 2, 3, 4)));
            // Dropping the newlines leaves no whitespace between segments, and cutting all between
            // the Events tags leaves an empty element with an explicit end tag.
            var xml = File.ReadAllText(path).Replace("\n", string.Empty);
            var events = xml.IndexOf("<Events>", StringComparison.Ordinal) + "<Events>".Length;
            File.WriteAllText(path, xml.Remove(events, xml.IndexOf("</Events>", StringComparison.Ordinal) - events));

            using (var converter = new ObroRo.LifeNetLpCr2ToDevObj.Converter(SchemaFolder, TimeZoneInfo.Utc))
            {
                converter.ConvertFile(path);
                var report = converter.Cast<IDeviceEpisode>().Single().Report();

                IWaveform waveform;
                Assert.True(report.Waveforms().FindLead(254, out waveform));
                Assert.Equal(18, waveform.StreamLength);
                // The segments at 0, 4 and 8 are contiguous, so they merge into one 9-sample
                // segment of 18 bytes.
                Assert.Equal(new[] { new[] { 0, 9 } }, waveform.Segments().Cast<ISegment>().Select(s => new[] { s.AbsoluteSample, s.NumberOfSamples }).ToArray());
            }
        }

        [Fact]
        public void RecordThatBreaksTheSchemaIsRefused()
        {
            var samples = Segment(0, Samples(1, 2));
            // The first file adds an element the schema doesn't know; the second puts the root
            // into a namespace the converter doesn't expect.
            var unknownElement = WriteRecord("unknown.lpcr2", "http://vendor.example/lifenet", "<DeviceColour>red</DeviceColour>", samples);
            var otherNamespace = WriteRecord("other.lpcr2", "urn:other", string.Empty, samples);

            using (var converter = new ObroRo.LifeNetLpCr2ToDevObj.Converter(SchemaFolder, TimeZoneInfo.Utc))
            {
                var error = Assert.Throws<ConverterException>(() => converter.ConvertFile(unknownElement));
                Assert.StartsWith("ObroRo.LifeNetLpCr2ToDevObj: ", error.Message);
                Assert.Contains("DeviceColour", error.Message);
                // The schema error arrives two levels down, inside the converter's exception.
                Assert.IsType<System.Xml.Schema.XmlSchemaValidationException>(error.InnerException.InnerException);

                error = Assert.Throws<ConverterException>(() => converter.ConvertFile(otherNamespace));
                Assert.Equal("ObroRo.LifeNetLpCr2ToDevObj: Invalid namespace of source file root element.", error.Message);
                // Neither refused file leaves an episode in the converter.
                Assert.Equal(0, converter.Count);
            }
        }
    }
}
