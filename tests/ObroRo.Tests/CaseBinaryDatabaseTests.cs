using System;
using System.IO;
using System.Linq;
using ObroRo.CodeStat.CprAnalysis;
using ObroRo.CodeStatDataAccess;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// The binary and CPR data of a case in the case database (043 on the SQL Server stand-in): device episodes and
    /// attachments stored in chunks and read back through 043's cache, and the CPR data of a report.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class CaseBinaryDatabaseTests : DatabaseTests
    {
        private readonly string _directory = Path.Combine(Path.GetTempPath(), "CaseBinaryDatabaseTests-" + Guid.NewGuid().ToString("N"));


        public CaseBinaryDatabaseTests(DatabaseServer server) : base(server)
        {
            Directory.CreateDirectory(_directory);
        }

        public override void Dispose()
        {
            base.Dispose();
            Directory.Delete(_directory, true);
        }

        /// <summary>
        /// 043 keeps a copy of what it uploads in its file cache, named by the first chunk's id; a workstation that
        /// did not save the data has none. New chunk ids make this process such a workstation, so that data are
        /// read from their chunks.
        /// </summary>
        private void ForgetCachedCopies()
        {
            _server.Sql(_server.CaseDatabase, "UPDATE dbo.attachmentchunks SET chunk_id = gen_random_uuid(); UPDATE dbo.deviceepisodechunks SET chunk_id = gen_random_uuid();");
        }

        private string NewFile(byte[] content)
        {
            string path = Path.Combine(_directory, Guid.NewGuid().ToString("N") + ".bin");
            File.WriteAllBytes(path, content);
            return path;
        }

        /// <summary>An attachment's data, read as the program reads them.</summary>
        private static byte[] Read(ICaseAttachmentEntity attachment)
        {
            using (var reference = attachment.CreateAttachmentReference())
            using (var copy = new MemoryStream())
            {
                reference.Value.CopyTo(copy);
                return copy.ToArray();
            }
        }

        private ICaseEntity Load(int caseId, EntityLoadMode mode)
        {
            return _server.OpenSession().CaseDataAccessor.LoadCase(caseId, mode);
        }

        private static IReportEntity ContinuousReport(ICaseEntity caseEntity)
        {
            return caseEntity.DevicePatientRecords.SelectMany(r => r.Reports).Single(r => r.Type == ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY);
        }

        [Fact]
        public void ADeviceEpisodeAndAnAttachmentSavedWithACaseAreReadBack()
        {
            var session = _server.OpenSession();
            ICaseEntity caseEntity = session.CreateNewCase();
            IDevicePatientRecordEntity record = caseEntity.DevicePatientRecords.CreateNew();
            record.DeviceModel = DeviceModel.LP15;
            record.DeviceSerialNumber = "SN9";
            IReportEntity report = record.Reports.CreateNew(ReportType.REPORT_TYPE_STANDARD);
            var episode = new DeviceEpisodeClass();
            episode.Device().SerialNumber = "SN9";
            episode.Report().Comments = "episode one";
            report.SetDeviceEpisode(episode, true);
            ICaseAttachmentEntity attachment = caseEntity.Attachments.CreateNew();
            attachment.SetAttachmentFromFile(NewFile(new byte[] { 1, 2, 3, 4, 5 }), true);
            attachment.Note = "from the crew";
            session.CaseDataAccessor.SaveCase(caseEntity, true);
            ForgetCachedCopies();

            ICaseEntity loaded = Load(caseEntity.Id.Persistent, EntityLoadMode.ReadOnlyWithoutLock);

            using (var loadedEpisode = loaded.DevicePatientRecords.Single().Reports.Single().CreateDeviceEpisodeReference())
            {
                Assert.Equal("episode one", loadedEpisode.Value.Report().Comments);
                Assert.Equal("SN9", loadedEpisode.Value.Device().SerialNumber);
            }
            ICaseAttachmentEntity loadedAttachment = loaded.Attachments.Single();
            Assert.Equal("from the crew", loadedAttachment.Note);
            Assert.Equal(5, loadedAttachment.FileSize);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, Read(loadedAttachment));
        }

        /// <summary>
        /// A case from an LP15 (a continuous report with an impedance signal) and a TrueCPR sensor bound to it, its CPR
        /// data analysed (017) and saved; then a reviewer removes a sensor compression and adds one the analysis
        /// missed; later the sensor's compressions are analysed again.
        /// </summary>
        [Fact]
        public void CprDataOfAReportAreSavedWithTheCaseAndReadBack()
        {
            var session = _server.OpenSession();
            ICaseEntity caseEntity = session.CreateNewCase();
            IDevicePatientRecordEntity lp15 = caseEntity.DevicePatientRecords.CreateNew();
            lp15.DeviceModel = DeviceModel.LP15;
            IReportEntity report = lp15.Reports.CreateNew(ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY);
            report.SetDeviceEpisode(CprTestData.ImpedanceEpisode(ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY, "LP15", CprTestData.Impedance(60, 10, 40, 100)), true);
            IDevicePatientRecordEntity sensor = caseEntity.DevicePatientRecords.CreateNew();
            sensor.DeviceModel = DeviceModel.TrueCPR;
            IReportEntity trueCprReport = sensor.Reports.CreateNew(ReportType.REPORT_TYPE_TRUE_CPR);
            trueCprReport.SetDeviceEpisode(TrueCprStatisticsTests.TwoRunsOfCompressions(), true);
            report.SecondaryReportBindings.Add(new ReportDPRIdPair { DevicePatientRecordId = sensor.Id, ReportId = trueCprReport.Id });
            CprAlgorithm.RecalculateCPRData(report, 1.0, true, false, false, true, false);
            report.CPRData.ByCPRPeriodComment = "reviewed";
            session.CaseDataAccessor.SaveCase(caseEntity, true);
            ICVDACResultEntity cvdac = report.CPRData.CVDACResult;

            var reviewer = _server.OpenSession();
            ICaseEntity reviewed = reviewer.CaseDataAccessor.LoadCase(caseEntity.Id.Persistent, EntityLoadMode.WritableWithLock);
            ICPRDataEntity cprData = ContinuousReport(reviewed).CPRData;
            Assert.Equal("reviewed", cprData.ByCPRPeriodComment);
            Assert.Equal(CDACStatus.Successfully, cprData.CVDACResult.CDACProcessingStatus);
            Assert.Equal(cvdac.CDACAlgorithmVersion, cprData.CVDACResult.CDACAlgorithmVersion);
            Assert.Equal(CprTestData.PowerOn, cprData.CVDACResult.SampleZeroDeviceTime);
            Assert.Equal(CprTestData.ImpedanceRateHz, cprData.CVDACResult.SampleRateHz);
            Assert.Equal(cvdac.CPRSamplePoints.ToArray(), cprData.CVDACResult.CPRSamplePoints.ToArray());
            Assert.Equal(20, cprData.TrueCPRCompressions.Count());
            Assert.Equal(report.CPRData.TrueCPRCompressions.Select(c => Tuple.Create(c.DeviceTime, c.Depth, c.Rate, c.GoodRecoil)),
                         cprData.TrueCPRCompressions.Select(c => Tuple.Create(c.DeviceTime, c.Depth, c.Rate, c.GoodRecoil)));

            // The reviewer sees the compressions, removes one of the sensor and adds one.
            int shown = cprData.Compressions.Count();
            DateTime removed = cprData.TrueCPRCompressions.First().DeviceTime;
            DateTime added = CprTestData.PowerOn.AddSeconds(50);
            Assert.True(cprData.RemoveCompression(removed));
            Assert.True(cprData.AddCompression(added));
            reviewer.CaseDataAccessor.SaveCase(reviewed, true);

            cprData = ContinuousReport(Load(caseEntity.Id.Persistent, EntityLoadMode.ReadOnlyWithoutLock)).CPRData;
            Assert.True(cprData.TrueCPRCompressions.Single(c => c.DeviceTime == removed).DeletedByUser);
            Assert.Equal(19, cprData.TrueCPRCompressions.Count(c => !c.DeletedByUser));
            Assert.Contains(cprData.CVDACResult.DeviceTimeToSampleNumber(added), cprData.CVDACResult.CPRSamplePoints.SelectSamplesWithEvents(CPREventFilter.EventsC));
            Assert.Equal(shown, cprData.Compressions.Count());
            Assert.Contains(cprData.Compressions, c => c.DeviceTime == added);

            CprAlgorithm.RecalculateCPRData(ContinuousReport(reviewed), 1.0, false, false, false, true, false);
            reviewer.CaseDataAccessor.SaveCase(reviewed, true);

            cprData = ContinuousReport(Load(caseEntity.Id.Persistent, EntityLoadMode.ReadOnlyWithoutLock)).CPRData;
            Assert.Equal(20, cprData.TrueCPRCompressions.Count(c => !c.DeletedByUser));
            Assert.Equal(20, int.Parse(_server.Sql(_server.CaseDatabase, "SELECT count(*) FROM dbo.truecprcompressions WHERE report_id = :'report'", "report=" + report.Id.Persistent).Trim()));
        }

        /// <summary>
        /// Data are uploaded in chunks of 4,180,800 bytes, numbered from 1 (an empty file as one empty chunk), and
        /// downloaded chunk by chunk in their order, each in pieces of 1 MiB (here the second chunk is exactly one).
        /// </summary>
        [Fact]
        public void DataAreStoredInChunksAndReadBackInTheirOrder()
        {
            byte[] large = Enumerable.Range(0, 4180800 + 1048576).Select(i => (byte)(i * 7 % 251)).ToArray();
            var session = _server.OpenSession();
            ICaseEntity caseEntity = session.CreateNewCase();
            caseEntity.Attachments.CreateNew().SetAttachmentFromFile(NewFile(large), true);
            caseEntity.Attachments.CreateNew().SetAttachmentFromFile(NewFile(new byte[0]), true);
            session.CaseDataAccessor.SaveCase(caseEntity, true);
            ForgetCachedCopies();

            string chunks = _server.Sql(_server.CaseDatabase,
                "SELECT string_agg(c.chunk_num || ':' || octet_length(c.data), ' ' ORDER BY c.attachment_id, c.chunk_num) FROM dbo.attachmentchunks c JOIN dbo.attachments a USING (attachment_id) WHERE a.case_id = :'case'",
                "case=" + caseEntity.Id.Persistent);
            Assert.Equal("1:4180800 2:1048576 1:0", chunks.Trim());
            ICaseAttachmentList loaded = Load(caseEntity.Id.Persistent, EntityLoadMode.ReadOnlyWithoutLock).Attachments;
            Assert.Equal(large, Read(loaded.Single(a => a.FileSize > 0)));
            Assert.Empty(Read(loaded.Single(a => a.FileSize == 0)));
        }

        /// <summary>
        /// A reviewer still holding a case whose attachment another user deleted, and then the whole case, is told
        /// the attachment and the report no longer exist when he opens their data.
        /// </summary>
        [Fact]
        public void DataOfAnAttachmentOrReportThatNoLongerExistsAreRefused()
        {
            var session = _server.OpenSession();
            ICaseEntity caseEntity = session.CreateNewCase();
            IReportEntity report = caseEntity.DevicePatientRecords.CreateNew().Reports.CreateNew(ReportType.REPORT_TYPE_STANDARD);
            report.SetDeviceEpisode(new DeviceEpisodeClass(), true);
            caseEntity.Attachments.CreateNew().SetAttachmentFromFile(NewFile(new byte[] { 1 }), true);
            session.CaseDataAccessor.SaveCase(caseEntity, true);
            ICaseEntity held = Load(caseEntity.Id.Persistent, EntityLoadMode.ReadOnlyWithoutLock);
            ICaseAttachmentEntity heldAttachment = held.Attachments.Single();
            IReportEntity heldReport = held.DevicePatientRecords.Single().Reports.Single();

            var other = _server.OpenSession();
            ICaseEntity changed = other.CaseDataAccessor.LoadCase(caseEntity.Id.Persistent, EntityLoadMode.WritableWithLock);
            changed.Attachments.Delete(changed.Attachments.Single());
            other.CaseDataAccessor.SaveCase(changed, true);
            Assert.Throws<EntityDoesNotExistException>(() => Read(heldAttachment));

            other.CaseDataAccessor.UnlockCase(changed);
            other.DeleteCase(caseEntity.Id.Persistent);
            Assert.Throws<EntityDoesNotExistException>(() => heldReport.CreateDeviceEpisodeReference());
        }
    }
}
