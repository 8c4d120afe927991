/*
 * Builds device episodes in memory, writes them through the case-file interop and checks what is
 * read back. NewTrueCprEpisode turns a list of peak samples and depths into depth, force and
 * chest-height waveforms plus a status-flag stream. Calculate saves such an episode to a temporary
 * file, reopens it through a file accessor and runs the statistics over it, so every figure is
 * checked after a save and reload. The last test round-trips a whole case file with its XML, an
 * episode, an event and an attachment. Services are registered per test and restored in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.CSS.ToolBox.ComHelpers;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.TrueCPRStatistics;
using Xunit;
using ApplicationContext = ObroRo.LifeNetSettings.Abstract.ApplicationContext;
using CompressionLogStatuses = Discovery.LogParser.CompressionLogStatuses;

namespace ObroRo.Tests
{
    /// <summary>
    /// TrueCPR statistics (038) over a TrueCPR session episode made through the case-file and device-episode
    /// stand-in the way the TrueCPR converter (019) makes one, saved and opened as a report's episode is (021's
    /// DeviceEpisodeFileAccessor); and a case file saved and loaded, its episode read by 021's waveform parser.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class TrueCprStatisticsTests : IDisposable
    {
        /// <summary>The TrueCPR device samples every lead at 40 Hz.</summary>
        private const int SampleRateMilliHz = 40000;

        /// <summary>
        /// Every segment starts here, so sample n lies n / 40 seconds after power-on.
        /// </summary>
        private static readonly DateTime PowerOn = new DateTime(2021, 3, 4, 10, 0, 0);

        public TrueCprStatisticsTests()
        {
            new StandardCodeStatServices("Case Review", string.Empty, ApplicationContext.CodeStat).RegisterAll();
        }

        public void Dispose()
        {
            new DefaultServices().RegisterAll();
        }

        /// <summary>
        /// One compression a peak: the depth rises over three samples to the peak and falls back to 0 four samples
        /// later, where the device flags the compression's end (with a good recoil).
        /// </summary>
        internal static IDeviceEpisode NewTrueCprEpisode(int[] peaks, short[] depths, int sampleCount)
        {
            // Depth samples are hundredths of a centimetre: 550 is 5.5 cm, as the median assertion
            // in the first test shows.
            var depth = new short[sampleCount];
            // Every sample is flagged as having data; only compression ends get more flags.
            var statuses = Enumerable.Repeat((short)CompressionLogStatuses.DataPresent, sampleCount).ToArray();
            for (int i = 0; i < peaks.Length; i++)
            {
                for (int k = 0; k < 4; k++)
                {
                    // Example for a depth of 550 at peak p: p gets 550, p±1 gets 412, p±2 gets 275
                    // and p±3 gets 137, while p±4 stays 0. Peaks must lie at least 3 samples from
                    // the start and 4 from the end, or the indexing throws; peaks 6 or fewer
                    // samples apart overwrite each other's slopes.
                    depth[peaks[i] - k] = depth[peaks[i] + k] = (short)(depths[i] * (4 - k) / 4);
                }
                // The flags are OR-ed in so the DataPresent bit stays set.
                statuses[peaks[i] + 4] |= (short)(CompressionLogStatuses.CompressionEnd | CompressionLogStatuses.GoodRecoil);
            }

            IDeviceEpisode episode = new DeviceEpisode { ConverterID = "TrueCPR", ConversionUtc = DateTime.UtcNow };
            IReport report = episode.Report();
            report.ReportType = ReportType.REPORT_TYPE_TRUE_CPR;
            report.PowerOnDateTime = PowerOn;
            ITrueCPRData trueCpr = report.AdditionalData().TrueCPRData();
            // Two bytes per status record, matching the short array written below; the stream
            // length is given in bytes.
            trueCpr.StatusFlagsRecordSize = 2;
            trueCpr.StatusFlagsSampleRate = SampleRateMilliHz;
            Write(trueCpr.StatusFlagsStream(), statuses);
            trueCpr.StatusFlagsStreamLength = sampleCount * 2;

            var leads = new[] { TrueCPRLeadId.TrueCPR_DEPTH, TrueCPRLeadId.TrueCPR_FORCE, TrueCPRLeadId.TrueCPR_CHEST_HEIGHT_X_DIMENSION, TrueCPRLeadId.TrueCPR_CHEST_HEIGHT_H_METHOD };
            short region = 1;
            foreach (var lead in leads)
            {
                IWaveform waveform = report.Waveforms().Add((short)lead, 2, 10, SampleRateMilliHz, 0, 0, false);
                // Only the depth lead gets the given depths; the force and chest-height leads get
                // half of each, rounded toward zero, so 412 becomes 206.
                Write(waveform.Stream(), lead == TrueCPRLeadId.TrueCPR_DEPTH ? depth : depth.Select(d => (short)(d / 2)).ToArray());
                // One segment covers the whole lead: 930 samples run from power-on to 23.25 s
                // after it.
                waveform.Segments().Add(0, sampleCount, 0, sampleCount * 2, PowerOn, PowerOn.AddSeconds(sampleCount / 40.0));
                waveform.StreamLength = sampleCount * 2;
                // Each lead gets its own region number, 1 to 4 in the order of leads.
                report.RegionMappings().Add(0, sampleCount, (short)lead, region++, 0);
            }
            return episode;
        }

        /// <summary>
        /// Two runs of ten compressions, 22 samples (0.55 s) apart, the second 12.5 s after the first. One
        /// compression of the first run is too shallow (4.5 cm), one too deep (6.5 cm); the second run goes
        /// from 5.0 to 5.9 cm.
        /// </summary>
        internal static readonly int[] TwoRunsPeaks = Enumerable.Range(0, 10).Select(i => 10 + 22 * i).Concat(Enumerable.Range(0, 10).Select(i => 708 + 22 * i)).ToArray();
        /// <summary>
        /// Peaks are 10, 32, … 208 and 708, 730, … 906. The gap from 208 to 708 is 500 samples,
        /// 12.5 s at 40 Hz. Index 4 (450) is the shallow compression and index 7 (650) the deep
        /// one.
        /// </summary>
        internal static readonly short[] TwoRunsDepths = { 550, 550, 550, 550, 450, 550, 550, 650, 550, 550, 500, 510, 520, 530, 540, 550, 560, 570, 580, 590 };

        internal static IDeviceEpisode TwoRunsOfCompressions()
        {
            // 930 samples leave room after the last compression's end, at 906 + 4 = 910.
            return NewTrueCprEpisode(TwoRunsPeaks, TwoRunsDepths, 930);
        }

        private static void Write(object stream, short[] samples)
        {
            // BitConverter lays out each short in the machine's byte order, two bytes per sample;
            // an empty array would fail at bytes[0].
            var bytes = samples.SelectMany(BitConverter.GetBytes).ToArray();
            uint written = 0;
            ((ObroRo.Interop.CaseAndDeviceFile.IStream)stream).RemoteWrite(ref bytes[0], (uint)bytes.Length, ref written);
            ((ObroRo.Interop.CaseAndDeviceFile.IStream)stream).Commit(0);
        }

        private static Statistics Calculate(IDeviceEpisode episodeToSave)
        {
            // GetTempFileName creates the file; the finally block deletes it whether or not saving
            // and calculating succeed.
            var file = Path.GetTempFileName();
            try
            {
                episodeToSave.SaveAs(file, true);
                // The episode is read back from the file rather than used in memory, so the
                // statistics see what was saved. The reference and its manager are disposed before
                // the file is deleted.
                using (var manager = new ReferenceManager<IDeviceEpisode>(new DeviceEpisodeFileAccessor(file, false)))
                using (var episode = new DeviceEpisodeReference(manager))
                {
                    var statistics = new Statistics();
                    statistics.AttachPDO(episode.Value);
                    // Calculate runs after AttachPDO, and the figures stay on the Statistics
                    // object after the episode reference is released.
                    statistics.Calculate();
                    return statistics;
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void DepthRateGoodCompressionsAndLongPausesComeFromTheEpisode()
        {
            var statistics = Calculate(TwoRunsOfCompressions());

            // Compressions are found at the given peaks, each carrying its peak depth.
            Assert.Equal(TwoRunsPeaks, statistics.Compressions.Select(c => c.SampleNumber));
            Assert.Equal(TwoRunsDepths, statistics.Compressions.Select(c => c.Depth));
            // Sorted, the depths are 450, 500, 510, 520, 530, 540, nine of 550, then 560, 570,
            // 580, 590 and 650. The 10th and 11th are both 550, giving 5.5. The quartiles are the
            // medians of each half: (530 + 540) / 2 = 535 and (550 + 560) / 2 = 555.
            Assert.Equal(5.5, statistics.CompressionDepthMedian, 6);
            Assert.Equal(5.35, statistics.CompressionDepth25Percentile, 6);
            Assert.Equal(5.55, statistics.CompressionDepth75Percentile, 6);
            // Peaks 22 samples apart at 40 Hz are 0.55 s apart, and 60 / 0.55 = 2400 / 22, about
            // 109.1 per minute.
            Assert.Equal(2400.0 / 22, statistics.CompressionRate, 6);
            Assert.Equal(20, statistics.InTargetRateCompressions);
            // The 450 and 650 compressions are the two left out; 500 and 590 still count as good.
            Assert.Equal("18 / 20 (90%)", statistics.GoodCompressionsString);
            Assert.Equal("1 (5%)", statistics.TooShallowCompressionsString);
            Assert.Equal("1 (5%)", statistics.TooDeepCompressionsString);
            // Every compression end carries the good-recoil flag.
            Assert.Equal("20 / 20 (100%)", statistics.FullRecoilCompressionsString);
            // The only long pause is the 500-sample gap between the runs: measured exactly as 12.5
            // s and shown rounded as 13 seconds.
            Assert.Equal(1, statistics.PausesLongerThan10SecondsCount);
            Assert.Equal("13 seconds", statistics.LongestPauseString);
            Assert.Equal(TimeSpan.FromSeconds(12.5), statistics.LongestIntervalWithoutGoodCompression);
            // From the first sample deeper than 1 cm (7) to the last compression's end (910): 23 s, 12.5 s of it
            // paused.
            Assert.Equal("00:10 / 00:23 (46%)", statistics.CompressionRatioString);

            statistics.DepthMeasureUnits = DEPTH_UNITS.DEPTH_UNITS_IN;
            // In inches the median is 550 / 254, hundredths of a centimetre divided by 2.54 cm per
            // inch.
            Assert.Equal(550 / 254.0, statistics.CompressionDepthMedian, 6);
        }

        [Fact]
        public void TheQuartilesOfSevenDepthsLieAsFarFromTheMedianOnBothSides()
        {
            // Given unsorted, the depths sort to 400, 410, 420, 430, 440, 450, 460. The median is
            // 430, and the quartiles are the medians of the three values on each side, 410 and
            // 450; the median itself is in neither half.
            short[] quartiles = Statistics.CalculateDepthStatistics(new System.Collections.Generic.List<short> { 460, 400, 450, 410, 440, 420, 430 });

            // The array holds the 25th percentile, the median and the 75th percentile, in that
            // order.
            Assert.Equal(new short[] { 410, 430, 450 }, quartiles);
        }

        [Fact]
        public void OnlyTrueCprReportsWithTwoByteStatusRecordsAreAnalysed()
        {
            var peaks = new[] { 10, 32, 54 };
            var depths = new short[] { 550, 550, 550 };

            IDeviceEpisode system = NewTrueCprEpisode(peaks, depths, 100);
            // A system report of this kind yields no compressions, and the percentage shows as --%
            // when the total is zero.
            system.Report().ReportType = ReportType.REPORT_TYPE_TRUE_CPR_SYSTEM;
            var statistics = Calculate(system);
            Assert.Empty(statistics.Compressions);
            Assert.Equal("0 / 0 (--%)", statistics.GoodCompressionsString);
            Assert.Equal(0, statistics.PausesLongerThan10SecondsCount);

            IDeviceEpisode wideStatuses = NewTrueCprEpisode(peaks, depths, 100);
            // Only the declared record size changes, while the stream still holds two-byte
            // records, and Calculate throws ArgumentException.
            wideStatuses.Report().AdditionalData().TrueCPRData().StatusFlagsRecordSize = 4;
            Assert.Throws<ArgumentException>(() => Calculate(wideStatuses));
        }

        [Fact]
        public void CaseFileSavedAndLoadedKeepsItsXmlEpisodesAndAttachments()
        {
            IDeviceEpisode episode = new DeviceEpisode { ConverterID = "LP", ConverterVersion = "1.2.3" };
            episode.Device().SerialNumber = "SN 42";
            IReport report = episode.Report();
            report.ReportType = ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE;
            report.PowerOnDateTime = PowerOn;
            // 250000 millihertz is 250 Hz, the rate LeadWaveform reports after loading.
            IWaveform ecg = report.Waveforms().Add((short)LeadId.II, 2, 200, 250000, 0, 0, false);
            var samples = new short[] { 1, -2, 300, -400, 5 };
            var bytes = samples.SelectMany(BitConverter.GetBytes).ToArray();
            uint written = 0;
            ((ObroRo.Interop.CaseAndDeviceFile.IStream)ecg.Stream()).RemoteWrite(ref bytes[0], (uint)bytes.Length, ref written);
            // Five samples starting at sample 1000, 4 s after power-on; at 4 ms a sample, the last
            // one, 1004, falls at 4.016 s.
            ecg.Segments().Add(1000, samples.Length, 0, bytes.Length, PowerOn.AddSeconds(4), PowerOn.AddSeconds(4.016));
            ecg.StreamLength = bytes.Length;
            // 7 is the key FindEvent looks the event up by after loading.
            IEvent shock = episode.Events().Add((EventType)0x3003, 7, PowerOn.AddSeconds(4), -1, (short)LeadId.II, 1002, 250000);
            // Two values of different types, a short and a string, check that each comes back with
            // its type.
            shock.AddValue(EventValue.EV_DEFIB_ENERGY, (short)200);
            shock.AddValue(EventValue.LanguageRegion, "en-US");

            ILNCaseFile caseFile = new CaseFile();
            caseFile.XML.Data = "<LifeNetCase><Notes>n</Notes></LifeNetCase>";
            caseFile.DeviceEpisodes.Add(episode);
            var note = new MemoryStream(Encoding.ASCII.GetBytes("note text"));
            // The attachment's content comes from a MemoryStream wrapped in a StreamAdapter; its
            // Note is set on the attachment AddEx returns.
            caseFile.Attachments.AddEx("note.txt", PowerOn, new StreamAdapter(note)).Note = "from the crew";

            var file = Path.GetTempFileName();
            var attachmentFile = Path.GetTempFileName();
            try
            {
                caseFile.SaveAs(file, true);
                // Loaded into a fresh object, so everything checked below comes from the file.
                ILNCaseFile loaded = new CaseFileClass();
                loaded.Load(file, true);

                Assert.Equal(file, loaded.FileName);
                Assert.Equal(caseFile.XML.Data, loaded.XML.Data);
                Assert.Equal(1, loaded.DeviceEpisodes.Count);
                // These collections are indexed from 1: Count is 1 and the only item is at [1].
                IDeviceEpisode loadedEpisode = loaded.DeviceEpisodes[1];
                Assert.Equal("1.2.3", loadedEpisode.ConverterVersion);
                Assert.Equal("SN 42", loadedEpisode.Device().SerialNumber);

                // The samples as the case data model reads them: sample 1002 is 4.008 s after power-on.
                var waveform = new LeadWaveform(loadedEpisode, LeadId.II);
                Assert.Equal(250.0, waveform.SampleRateHz);
                Assert.Equal(samples, waveform.Segments.Single().Samples);
                // Sample 1002 is two samples past 1000, so 2 × 4 ms = 8 ms after the segment's
                // start at 4 s.
                Assert.Equal(PowerOn.AddSeconds(4.008), waveform.SampleNumberToDeviceTime(1002));

                IEvent loadedShock;
                Assert.True(loadedEpisode.Events().FindEvent(7, out loadedShock));
                Assert.Equal((short)200, loadedShock.GetValue(EventValue.EV_DEFIB_ENERGY));
                Assert.Equal("en-US", loadedShock.GetValue(EventValue.LanguageRegion));

                ILNCaseFileAttachment attachment = loaded.Attachments[1];
                Assert.Equal("note.txt", attachment.Name);
                Assert.Equal("from the crew", attachment.Note);
                // Write puts the attachment's content into the file, which must read back as the
                // original text.
                attachment.Write(attachmentFile);
                Assert.Equal("note text", File.ReadAllText(attachmentFile));
            }
            finally
            {
                // Both temporary files are deleted even when an assertion fails.
                File.Delete(file);
                File.Delete(attachmentFile);
            }
        }
    }
}
