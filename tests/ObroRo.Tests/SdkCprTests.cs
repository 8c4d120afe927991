/*
 * Checks the CPR and TrueCPR statistics of the single report in case files built on disk and
 * opened through a case-file repository session. MakeCaseFile writes case XML with one device
 * record and one report, adds the given episode and saves the file into a per-test temporary
 * directory. Open then yields a session whose case entity SingleReport wraps in a CaseProxy. The
 * constructor initializes the SDK, and Dispose uninitializes it and deletes the directory, so
 * every test reads from an initialized SDK unless it uninitializes it itself, as the last test
 * does.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.SDK;
using ObroRo.SDK.CaseModel;
using ObroRo.SDK.CaseModel.DataModelProxy;
using ObroRo.SDK.CPR;
using ObroRo.SDK.CPR.Statistics;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.Types;
using ObroRo.SDK.Utils;
using ObroRo.TrueCPRStatistics;
using ObroRo.ZalleNo;
using Xunit;
using IReport = ObroRo.SDK.CaseModel.IReport;

namespace ObroRo.Tests
{
    /// <summary>
    /// CPR and TrueCPR statistics of a report (027): what CprStatisticsAccessor does once its feature check has
    /// passed (through 021's CPR data and 038's TrueCPR statistics), over a case file made with the case-file
    /// stand-in and opened as the SDK opens it (030); and the check refusing under the default key.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class SdkCprTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps each test's files apart and lets Dispose delete the
        /// whole folder.
        /// </summary>
        private readonly string _directory = Path.Combine(Path.GetTempPath(), "SdkCprTests-" + Guid.NewGuid().ToString("N"));

        public SdkCprTests()
        {
            Directory.CreateDirectory(_directory);
            // The report methods below run against an initialized SDK; the last test checks what
            // they do after Uninitialize.
            SdkInitializer.Initialize("SdkCprTests", new Version(1, 0, 0, 0));
        }

        public void Dispose()
        {
            SdkInitializer.Uninitialize();
            // The recursive delete removes every case file written during the test.
            Directory.Delete(_directory, true);
        }

        /// <summary>A case file holding one device record with one report of the given type over the episode.</summary>
        internal static string MakeCaseFile(string directory, IDeviceEpisode episode, string deviceType, ReportType reportType)
        {
            var caseFile = new CaseFileClass();
            // The XML declares one device with one DPR holding one Rpt whose TypeID is the report
            // type's integer value; that is the report SingleReport finds later.
            caseFile.XML.Data =
                "<LifeNetCase Reviewed=\"No\" Version=\"10.0\" Type=\"EMS\">" +
                "<Device Type=\"" + deviceType + "\"><DeviceID>D1</DeviceID><DeviceSN>SN9</DeviceSN>" +
                "<DPR><DevicePatientRecordID>DPR1</DevicePatientRecordID><TimeStamp><DT>20210304 10:00:00</DT></TimeStamp>" +
                "<Rpt RptKey=\"1\" Status=\"New\" TypeID=\"" + (int)reportType + "\" DeviceEventID=\"-1\" /></DPR></Device>" +
                "<Incident><IncidentID>INC-7</IncidentID></Incident>" +
                "<Outcome><SurvivedToAdmission>0</SurvivedToAdmission><SurvivedToDischarge>0</SurvivedToDischarge>" +
                "<SurvivedToED>0</SurvivedToED><SurvivedToOneYear>0</SurvivedToOneYear></Outcome>" +
                "<Patient><PatientID>P-1</PatientID><PersonName><First>Ann</First><Last>Lee</Last></PersonName></Patient>" +
                "</LifeNetCase>";
            // The episode goes into the case file's episode list and is saved together with the
            // XML.
            caseFile.DeviceEpisodes.Add(episode);
            // A fresh GUID name keeps several case files in one directory apart.
            string path = Path.Combine(directory, Guid.NewGuid().ToString("N") + ".sysalio");
            caseFile.SaveAs(path, true);
            return path;
        }

        /// <summary>The case as the SDK's CaseAccessor opens it: a repository session over the file, the case proxy over its entity.</summary>
        internal static ICaseFileRepositorySession Open(SYSALIOFile file, bool readOnly)
        {
            // Dispatcher.CurrentDispatcher gives the calling thread's dispatcher, creating one if
            // the thread has none.
            return new CaseFileRepository().OpenCase(Dispatcher.CurrentDispatcher, file.CaseFile, readOnly, true, true);
        }

        private static IReport SingleReport(ICaseFileRepositorySession session)
        {
            // Single throws unless the case has exactly one device record holding exactly one
            // report, which MakeCaseFile sets up.
            return new CaseProxy(session.CaseEntity).DevicePatientRecords.Single().Reports.Single();
        }

        [Fact]
        public void TrueCprStatisticsOfAReportComeFromItsEpisodeInMillimetres()
        {
            // Ten compressions 0.55 s apart: eight of 5.5 cm, one too shallow (4.5 cm), one too deep (6.5 cm).
            var peaks = Enumerable.Range(0, 10).Select(i => 10 + 22 * i).ToArray();
            // Depths in hundredths of a centimetre, so 550 is the 5.5 cm of the comment above.
            var depths = new short[] { 550, 550, 550, 550, 450, 550, 550, 650, 550, 550 };
            // The report's TrueCPR type is what makes report.Type TrueCPR below; the episode's
            // peaks, depths and 240 are passed as given.
            string path = MakeCaseFile(_directory, TrueCprStatisticsTests.NewTrueCprEpisode(peaks, depths, 240), "TrueCPR", ReportType.REPORT_TYPE_TRUE_CPR);

            using (var file = SYSALIOFile.Open(path, true))
            using (var session = Open(file, true))
            {
                IReport report = SingleReport(session);
                // CanCalculateTrueCPRStatistics: the report's type.
                Assert.Equal(SdkReportType.TrueCPR, report.Type);

                // CalculateTrueCprStatistics: the statistics attached to the report's episode, depths in cm.
                ITrueCprStatistics statistics;
                // The episode reference is disposed when the block ends, after the statistics have
                // been calculated and wrapped.
                using (IDeviceEpisodeReference episode = report.GetDalEntity<IReportEntity>().CreateDeviceEpisodeReference())
                {
                    var calculated = new Statistics();
                    calculated.AttachPDO(episode.Value);
                    // Set before Calculate so the figures come out in centimetres; the proxy then
                    // gives the median depth in millimetres, 5.5 cm as 55.0 mm.
                    calculated.DepthMeasureUnits = DEPTH_UNITS.DEPTH_UNITS_CM;
                    calculated.Calculate();
                    statistics = new TrueCprStatisticsProxy(calculated);
                }

                Assert.Equal(10u, statistics.CompressionCount);
                Assert.Equal(55.0, statistics.CompressionDepthMedianMm, 6);
                Assert.Equal(1u, statistics.TooShallowCompressionCount);
                Assert.Equal(1u, statistics.TooDeepCompressionCount);
                // 8 of 10 compressions within target is 80%, and 1 too shallow of 10 is 10%.
                Assert.Equal(8u, statistics.WithTargetDepthCompressionCount);
                Assert.Equal(80.0, statistics.WithTargetDepthCompressionPercent, 6);
                Assert.Equal(10.0, statistics.TooShallowCompressionPercent, 6);
                // Peaks 22 samples apart are 0.55 s apart, so 60 / 0.55 = 2400 / 22, about 109.1
                // compressions per minute.
                Assert.Equal(2400.0 / 22, statistics.MedianCompressionRate, 6);

                // The full-recoil figures are a trait the key has no bit for: never available.
                Assert.False(statistics.CanGetFullRecoilCompressionsStatistics);
                // Asking for the count anyway throws InvalidOperationException rather than
                // returning zero.
                Assert.Throws<InvalidOperationException>(() => statistics.GetFullRecoilCompressionCount());
            }
        }

        [Fact]
        public void CprStatisticsOfAReportAreTheAnalysisResultOrTheLicensedEnginesRefusal()
        {
            var episode = new DeviceEpisodeClass();
            // An episode with only a report type and power-on time; the first read below finds its
            // CPR data not processed.
            episode.Report().ReportType = ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY;
            episode.Report().PowerOnDateTime = new DateTime(2021, 3, 4, 10, 0, 0);
            string path = MakeCaseFile(_directory, episode, "LP15", ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY);

            // Opened read-only first, since this part only reads the statistics.
            using (var file = SYSALIOFile.Open(path, true))
            using (var session = Open(file, true))
            {
                IReportEntity report = SingleReport(session).GetDalEntity<IReportEntity>();
                // CalculateCprStatistics: the CPR data's statistics, the result code taken over by value.
                ICPRStatisticsEntity statistics;
                // GetByMinuteStatistics returns an integer code, cast here to
                // SdkCPRAlgorithmResult; the not-processed result leaves the out statistics null.
                Assert.Equal(SdkCPRAlgorithmResult.NotProcessedWithCVDAC, (SdkCPRAlgorithmResult)report.CPRData.GetByMinuteStatistics(out statistics));
                Assert.Null(statistics);
            }

            // Opened writable this time, because the test changes the CPR data's processing
            // status.
            using (var file = SYSALIOFile.Open(path, false))
            using (var session = Open(file, false))
            {
                IReportEntity report = SingleReport(session).GetDalEntity<IReportEntity>();
                ICPRStatisticsEntity statistics;
                // Once the impedance was analysed, the figures come from the licensed statistics engine, which the
                // launcher refuses.
                report.CPRData.CVDACResult.CDACProcessingStatus = CDACStatus.Successfully;
                var refusal = Assert.Throws<CacheException>(() => report.CPRData.GetByPeriodStatistics(out statistics));
                // The cache wraps the engine's refusal, so the refusal is checked as the inner
                // exception.
                Assert.IsType<ResuscitationSuiteException>(refusal.InnerException);
            }
        }

        [Fact]
        public void TheCprStatisticsAreRefusedBeforeInitializeAndUnderTheDefaultKey()
        {
            // One compression is enough, since the calls are refused before any statistics are
            // worked out.
            string path = MakeCaseFile(_directory, TrueCprStatisticsTests.NewTrueCprEpisode(new[] { 10 }, new short[] { 550 }, 40), "TrueCPR", ReportType.REPORT_TYPE_TRUE_CPR);

            using (var file = SYSALIOFile.Open(path, true))
            using (var session = Open(file, true))
            {
                IReport report = SingleReport(session);
                IIntervalCprStatisticsList byMinute;

                // Each feature-gated call throws InvalidOperationException with the feature-key
                // message while the SDK is initialized.
                var refusal = Assert.Throws<InvalidOperationException>(() => report.CalculateTrueCprStatistics());
                Assert.Equal("This feature is disabled in the feature key.", refusal.Message);
                Assert.Throws<InvalidOperationException>(() => report.CalculateCprStatisticsByMinute(out byMinute));
                Assert.Throws<InvalidOperationException>(() => report.CanPrintCprReport());

                // After Uninitialize the check throws SdkNotInitializedException instead; Dispose
                // calls Uninitialize once more afterwards.
                SdkInitializer.Uninitialize();
                Assert.Throws<SdkNotInitializedException>(() => report.CanCalculateCprStatistics());
            }
        }
    }
}
