/*
 * Exercises the extended SDK on case files built in a temp directory of each test's own. The
 * constructor creates that directory and initializes the SDK under a name and version; Dispose
 * uninitializes the SDK and deletes the directory. MakeCaseFile builds a standard-report device
 * episode with a fixed power-on time and turns it into a case file through SdkCprTests. Files are
 * opened with SYSALIOFile.Open and a session from SdkCprTests.Open, with the same flag passed to
 * both. Changes go through Save, which hooks CaseSaved to write the file before asking the session
 * to save the case. They are then checked by opening the file again.
 */
using System;
using System.IO;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.ImportingService.Common;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.SDK;
using ObroRo.SDK.CaseModel;
using ObroRo.SDK.CaseModel.DataModelProxy;
using ObroRo.SDK.Extended;
using ObroRo.SDK.Extended.CaseModel;
using ObroRo.SDK.Extended.CaseModel.DataModelProxy;
using ObroRo.SDK.Types;
using ObroRo.SDK.Utils;
using ObroRo.ZalleNo;
using Xunit;
using IReport = ObroRo.SDK.CaseModel.IReport;

namespace ObroRo.Tests
{
    /// <summary>
    /// The extended SDK (044): what DeviceFileConverter and the extended case model do once their feature check
    /// has passed (008's converters, 030's case file, the SDK proxies over 021's entities), and the check refusing
    /// under the default key.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class SdkExtendedTests : IDisposable
    {
        /// <summary>
        /// The power-on time is fixed, so the event test can place its event two minutes later and
        /// compare the time exactly.
        /// </summary>
        private static readonly DateTime PowerOn = new DateTime(2021, 3, 4, 10, 0, 0);

        /// <summary>
        /// The directory is unique to each test instance, and Dispose deletes it recursively
        /// together with every file the test wrote.
        /// </summary>
        private readonly string _directory = Path.Combine(Path.GetTempPath(), "SdkExtendedTests-" + Guid.NewGuid().ToString("N"));

        public SdkExtendedTests()
        {
            Directory.CreateDirectory(_directory);
            // Initialize is paired with Uninitialize in Dispose, so each test runs between its own
            // pair of calls.
            SdkInitializer.Initialize("SdkExtendedTests", new Version(1, 0, 0, 0));
        }

        public void Dispose()
        {
            SdkInitializer.Uninitialize();
            Directory.Delete(_directory, true);
        }

        private string MakeCaseFile()
        {
            var episode = new DeviceEpisodeClass();
            episode.Report().ReportType = ReportType.REPORT_TYPE_STANDARD;
            episode.Report().PowerOnDateTime = PowerOn;
            return SdkCprTests.MakeCaseFile(_directory, episode, "LP15", ReportType.REPORT_TYPE_STANDARD);
        }

        /// <summary>Saves the session's case into its file, as the SDK's CaseAccessor does when the session reports the save.</summary>
        private static void Save(SYSALIOFile file, ICaseFileRepositorySession session)
        {
            // The handler is attached before SaveCase, so the CaseSaved raised for this save
            // reaches it and writes the file.
            session.CaseSaved += (sender, e) => file.CaseFile.Save();
            session.CaseDataAccessor.SaveCase(session.CaseEntity, true);
        }

        [Fact]
        public void ACaseFileGivenAsDeviceDataIsSavedAsTheTargetCaseFile()
        {
            string source = MakeCaseFile();
            var target = new FileInfo(Path.Combine(_directory, "converted.sysalio"));

            // DeviceFileConverter.Convert: the converter the selector picks, its case file saved as the target.
            using (var sysalioFile = new SYSALIOFile(ConverterSelector.Convert(new FileInfo(source)), true))
            {
                // This writes the converted case to the target path, and the using block then
                // disposes the converted file.
                sysalioFile.CaseFile.SaveAs(target.FullName, true);
            }

            using (var file = SYSALIOFile.Open(target.FullName, true))
            using (var session = SdkCprTests.Open(file, true))
            {
                ICase @case = new CaseProxy(session.CaseEntity);
                Assert.Equal("Lee", @case.Patient.Name.Last);
                // The standard report given to MakeCaseFile comes back as one record holding one
                // report, of type AbstractLog.
                Assert.Equal(SdkReportType.AbstractLog, @case.DevicePatientRecords.Single().Reports.Single().Type);
            }
        }

        [Fact]
        public void ADeviceFileReachesTheLicensedCaseAccessorAndTheConverterIsRefusedUnderTheDefaultKey()
        {
            var episode = new DeviceEpisodeClass();
            episode.Report().ReportType = ReportType.REPORT_TYPE_STANDARD;
            episode.Report().PowerOnDateTime = PowerOn;
            var device = new FileInfo(Path.Combine(_directory, "episode.pdo"));
            // The episode is saved as a device file rather than turned into a case file, so
            // reading it needs a real conversion.
            episode.SaveAs(device.FullName, true);

            // The device episode becomes a case file only through the licensed case accessor, which the launcher refuses.
            Assert.Throws<ResuscitationSuiteException>(() => ConverterSelector.Convert(device));

            // DeviceFileConverter checks its feature before converting and throws with this
            // message, for a device file and a case file alike.
            var refusal = Assert.Throws<InvalidOperationException>(() => DeviceFileConverter.Convert(device));
            Assert.Equal("This feature is disabled in the feature key.", refusal.Message);
            // Even a case file, which ConverterSelector converted in the first test, is refused
            // here.
            Assert.Throws<InvalidOperationException>(() => DeviceFileConverter.Convert(new FileInfo(MakeCaseFile()), new FileInfo(Path.Combine(_directory, "x.sysalio"))));
        }

        [Fact]
        public void AnAttachmentAddedToACaseIsSavedAndReadBack()
        {
            string path = MakeCaseFile();
            // The bytes include 0 and 250, so the read-back compares raw bytes rather than text.
            var content = new byte[] { 1, 2, 3, 250, 0, 7 };

            using (var file = SYSALIOFile.Open(path, false))
            using (var session = SdkCprTests.Open(file, false))
            {
                ICaseEx @case = new CaseProxyEx(new CaseProxy(session.CaseEntity));
                ICaseAttachmentEx attachment = @case.Attachments.AddNew();
                attachment.DisplayedFileName = "notes.bin";
                attachment.Note = "from the crew";
                // FileSize is set by hand to the content's length, and the read-back compares it
                // with that same length.
                attachment.FileSize = content.Length;
                attachment.SetAttachment(new MemoryStream(content));
                Save(file, session);
            }

            using (var file = SYSALIOFile.Open(path, true))
            using (var session = SdkCprTests.Open(file, true))
            {
                ICaseEx @case = new CaseProxyEx(new CaseProxy(session.CaseEntity));
                ICaseAttachmentEx attachment = @case.Attachments.Single();
                Assert.Equal("notes.bin", attachment.DisplayedFileName);
                Assert.Equal("from the crew", attachment.Note);
                Assert.Equal(content.Length, attachment.FileSize);
                var read = new MemoryStream();
                attachment.GetAttachment(read);
                Assert.Equal(content, read.ToArray());

                // A plain CaseProxy refuses ToExtendedEntity with InvalidOperationException, even
                // on a case that holds an attachment.
                Assert.Throws<InvalidOperationException>(() => new CaseProxy(session.CaseEntity).ToExtendedEntity());
            }
        }

        [Fact]
        public void AnEventAddedToACaseIsBoundToItsReportAndSaved()
        {
            string path = MakeCaseFile();
            DateTime time = PowerOn.AddMinutes(2);

            using (var file = SYSALIOFile.Open(path, false))
            using (var session = SdkCprTests.Open(file, false))
            {
                ICase @case = new CaseProxy(session.CaseEntity);
                IReport report = @case.DevicePatientRecords.Single().Reports.Single();
                // The extended list wraps the case's plain event list, and the cast expects
                // CaseEvents to be a CaseEventListProxy.
                ICaseEventListEx events = new CaseEventListProxyEx((CaseEventListProxy)@case.CaseEvents);

                ICaseEvent added = events.AddEvent(time, SdkEventType.InitialRhythm, report);

                // The entity's type is the SDK enum value cast to EventType, so both enums share
                // the numeric value.
                Assert.Equal((EventType)SdkEventType.InitialRhythm, added.GetDalEntity<ICaseEventEntity>().Type);
                // The new event is among the report's bound events, so AddEvent ties it to the
                // report that was passed in.
                Assert.Contains(added.GetDalEntity<ICaseEventEntity>(), report.GetDalEntity<IReportEntity>().SelectBoundEvents());
                Save(file, session);
            }

            using (var file = SYSALIOFile.Open(path, true))
            using (var session = SdkCprTests.Open(file, true))
            {
                IReportEntity report = session.CaseEntity.DevicePatientRecords.Single().Reports.Single();
                // After reopening, the event is found by type among the report's bound events,
                // which shows the binding was saved and not only made in memory.
                ICaseEventEntity saved = report.SelectBoundEvents().Single(e => e.Type == (EventType)SdkEventType.InitialRhythm);
                // DeviceTime keeps exactly the time that was given to AddEvent.
                Assert.Equal(time, saved.DeviceTime);
            }
        }
    }
}
