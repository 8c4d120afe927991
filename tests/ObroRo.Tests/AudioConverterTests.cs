/*
 * Writes small audio files into a temporary folder of its own, converts them and checks the device
 * episodes that come out. The constructor makes the folder and Dispose deletes it with everything
 * Write put there. AudioOf reads an episode's audio back through its stream for comparison with
 * the bytes written. One test runs a banner-led .lao file through the converter selector and
 * through LaoConverter; the other feeds WAV, MP3, non-audio and banner-less files and expects the
 * refusals.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ObroRo.ConverterBase;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.ImportingService.Common;
using ObroRo.ImportingService.Common.Exceptions;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetAudioToDevObj;
using Xunit;
using CdfStream = ObroRo.Interop.CaseAndDeviceFile.IStream;

namespace ObroRo.Tests
{
    /// <summary>
    /// Audio (device audio objects .lao, WAV and MP3 files) converted to audio device episodes, as the converter
    /// selector (008) picks them.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class AudioConverterTests : IDisposable
    {
        /// <summary>
        /// The tests expect the converters to accept these few bytes as WAV audio and to give them
        /// back unchanged.
        /// </summary>
        private static readonly byte[] Wav = Encoding.ASCII.GetBytes("RIFF\x1c\0\0\0WAVEfmt ").Concat(new byte[] { 16, 0, 0, 0, 1, 0, 1, 0 }).ToArray();
        /// <summary>
        /// A new GUID in "N" form (32 hex digits) for each test instance keeps tests from sharing
        /// files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "AudioConverterTests-" + Guid.NewGuid().ToString("N"));

        public AudioConverterTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // Recursive, so the files written by the test go too.
            Directory.Delete(_folder, true);
        }

        private string Write(string name, byte[] content)
        {
            var path = Path.Combine(_folder, name);
            File.WriteAllBytes(path, content);
            return path;
        }

        private static byte[] AudioOf(IDeviceEpisode episode, int length)
        {
            // One byte more than expected: a longer stream would report more than length and fail
            // the count check. For the 24-byte Wav, the buffer holds 25 and an exact stream
            // reports 24.
            var bytes = new byte[length + 1];
            // RemoteRead fills the buffer from its first element, passed by reference, and reports
            // the byte count in read.
            uint read = 0;
            ((CdfStream)episode.Report().AudioStream()).RemoteRead(ref bytes[0], (uint)bytes.Length, ref read);
            Assert.Equal((uint)length, read);
            // Drops the spare byte.
            return bytes.Take(length).ToArray();
        }

        [Fact]
        public void AudioObjectGivesAnAudioEpisodeWithItsBanner()
        {
            // Carriage returns split the fields; the checks below expect the first as model, the
            // second as serial number, the third as software version, the fifth as patient record
            // and the sixth as description.
            var banner = "Monitor 15\rSN-5\r3.1.0\r5.0\rPRID-77\rUnit 4\r120000";
            // Banner, a NUL that ends it, then the WAV bytes that become the episode's audio.
            var path = Write("voice.lao", Encoding.ASCII.GetBytes(banner + "\0").Concat(Wav).ToArray());

            bool isSysalio;
            // The selector picks AudioConverter for this file, yet its Convert throws, so the
            // episode is checked through LaoConverter itself.
            using (var selected = ConverterSelector.CreateConverter(new FileInfo(path), out isSysalio))
            {
                Assert.Equal("AudioConverter", selected.GetType().Name);
                Assert.Throws<ResuscitationSuiteException>(() => selected.Convert(new FileInfo(path)));
            }

            using (var converter = new LaoConverter())
            {
                converter.ConvertFile(path);
                var episode = converter.Cast<IDeviceEpisode>().Single();
                var report = episode.Report();

                Assert.Equal(ReportType.REPORT_TYPE_AUDIT, report.ReportType);
                Assert.Equal(AudioStatus.AudioStatus_Available, report.AudioStatus);
                Assert.Equal(Wav, AudioOf(episode, Wav.Length));
                var parsed = AudioBannerParser.Parse(report);
                Assert.True(parsed.IsComplete);
                Assert.Equal("3.1.0", parsed.DeviceSoftwareVersion);
                Assert.Equal("PRID-77", report.PatientRecordID);
                Assert.Equal(new[] { "Monitor 15", "SN-5", "Unit 4" }, new[] { episode.Device().Model, episode.Device().SerialNumber, episode.Device().DeviceDescription });
                Assert.Equal("ObroRo.LifeNetAudioToDevObj", episode.ConverterID);
            }
        }

        [Fact]
        public void WavAndMp3FilesAreKeptAsTheyAreAndOtherDataIsRefused()
        {
            // An ID3 tag start and four more bytes, expected back byte for byte.
            var mp3 = Encoding.ASCII.GetBytes("ID3\x03\0\0\0\0\0\0").Concat(new byte[] { 0xFF, 0xFB, 0x90, 0x64 }).ToArray();
            var wavPath = Write("voice.wav", Wav);
            var mp3Path = Write("voice.mp3", mp3);
            // An .mp3 name holding text: the refusal comes from the content, and its message names
            // the file.
            var textPath = Write("notes.mp3", Encoding.ASCII.GetBytes("not audio"));
            // No NUL ends a banner here.
            var noBanner = Write("plain.lao", new byte[] { 1, 2, 3 });

            using (var converter = new WavMp3Converter())
            {
                // One converter is reused; Single after each ConvertFile shows it holds only the
                // latest file's episode.
                converter.ConvertFile(wavPath);
                Assert.Equal(Wav, AudioOf(converter.Cast<IDeviceEpisode>().Single(), Wav.Length));
                // A plain WAV file has no banner, so its banner text is empty.
                Assert.Equal(string.Empty, AudioBannerParser.Parse(converter.Cast<IDeviceEpisode>().Single().Report()).BannerText);

                converter.ConvertFile(mp3Path);
                Assert.Equal(mp3, AudioOf(converter.Cast<IDeviceEpisode>().Single(), mp3.Length));

                var error = Assert.Throws<ConverterException>(() => converter.ConvertFile(textPath));
                Assert.Equal("ObroRo.LifeNetAudioToDevObj: notes.mp3 holds no WAV or MP3 audio.", error.Message);
            }

            using (var converter = new LaoConverter())
            {
                var error = Assert.Throws<ConverterException>(() => converter.ConvertFile(noBanner));
                Assert.Contains("the end of its banner is missing", error.Message);
            }

            bool isSysalio;
            // A .txt file is refused by the selector itself, before any converter is made.
            Assert.Throws<ImportingServiceException>(() => ConverterSelector.CreateConverter(new FileInfo(Write("notes.txt", new byte[1])), out isSysalio));
        }
    }
}
