/*
 * Tests the case file repository end to end on real files. MakeCaseFile writes a case file into a
 * temporary directory that belongs to one test instance, and SYSALIOFile.Open with
 * CaseFileRepository.OpenCase turns it into a session. Tests that write attach a CaseSaved handler
 * that saves the case file before calling SaveCase, so the change reaches disk. They then reopen
 * the file read-only and check that it reads back. Dispose deletes the directory together with
 * every file a test wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ZalleNo;
using ObroRo.ZalleNo.CaseAccess;
using ObroRo.ZalleNo.Exceptions;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// The case file as a repository (030): a case file made with the case-file stand-in is opened as a session,
    /// changed, saved and read back; a new case file is written from a case entity. Expanding unexpanded case XML
    /// needs the licensed case accessor, which is refused.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class CaseFileRepositoryTests : IDisposable
    {
        /// <summary>
        /// The tests derive variants with string.Replace on exact fragments such as Version="10.0",
        /// Reviewed="No", &lt;CaseNotes&gt; and &lt;/LifeNetCase&gt;, so those fragments must keep
        /// this spelling. The outcome codes are read by a separate table per field: the same -3
        /// reads as ExtendedCare for admission and FatalTraffic for discharge.
        /// </summary>
        private const string CaseXml =
            "<LifeNetCase Reviewed=\"No\" Version=\"10.0\" Type=\"EMS\">" +
            "<Cardiac InitialRhythm=\"VF\" ArrestWitness=\"Bystander\" ROSC=\"Yes\" EtiologyType=\"Cardiac\" />" +
            "<CaseNotes>Arrived late</CaseNotes>" +
            "<Device Type=\"LP15\"><DeviceID>D1</DeviceID><DeviceSN>SN9</DeviceSN>" +
            "<DPR><DevicePatientRecordID>DPR1</DevicePatientRecordID><TimeStamp><DT>20210304 10:00:00</DT></TimeStamp>" +
            "<Rpt RptKey=\"1\" Status=\"New\" TypeID=\"10\" DeviceEventID=\"-1\" /></DPR></Device>" +
            "<Incident><IncidentID>INC-7</IncidentID></Incident>" +
            "<Outcome><SurvivedToAdmission>-3</SurvivedToAdmission><SurvivedToDischarge>-3</SurvivedToDischarge>" +
            "<SurvivedToED>0</SurvivedToED><SurvivedToOneYear>-2</SurvivedToOneYear></Outcome>" +
            "<Patient><PatientID>P-1</PatientID><PersonName><First>Ann</First><Last>Lee</Last></PersonName></Patient>" +
            "</LifeNetCase>";

        /// <summary>
        /// The GUID gives each test instance its own directory, so tests cannot collide on file
        /// names.
        /// </summary>
        private readonly string _directory = Path.Combine(Path.GetTempPath(), "CaseFileRepositoryTests-" + Guid.NewGuid().ToString("N"));

        public CaseFileRepositoryTests()
        {
            Directory.CreateDirectory(_directory);
        }

        public void Dispose()
        {
            // The recursive delete removes the case files and any files written next to them.
            Directory.Delete(_directory, true);
        }

        /// <summary>A case file as the stand-in writes it: the case XML and one device episode (report key 1).</summary>
        private string MakeCaseFile(string caseXml)
        {
            var caseFile = new CaseFileClass();
            caseFile.XML.Data = caseXml;
            // The device episode carries the comment "episode one", which EpisodeComments later
            // reads back through the report entity.
            var episode = new DeviceEpisodeClass();
            episode.Device().ModelType = "LP15";
            episode.Device().SerialNumber = "SN9";
            episode.Report().ReportType = ReportType.REPORT_TYPE_STANDARD;
            episode.Report().PowerOnDateTime = new DateTime(2021, 3, 4, 10, 0, 0);
            episode.Report().Comments = "episode one";
            caseFile.DeviceEpisodes.Add(episode);
            // A GUID file name lets one test make several case files in the same directory.
            string path = Path.Combine(_directory, Guid.NewGuid().ToString("N") + ".lncase");
            caseFile.SaveAs(path, true);
            return path;
        }

        private static ICaseFileRepositorySession Open(SYSALIOFile file, bool readOnly)
        {
            // The last argument asks OpenCase to expand unexpanded case XML;
            // UnexpandedCaseXmlNeedsTheLicensedCaseAccessorWhichIsRefused passes false to see the
            // other path.
            return new CaseFileRepository().OpenCase(Dispatcher.CurrentDispatcher, file.CaseFile, readOnly, true);
        }

        private static string EpisodeComments(ICaseEntity caseEntity)
        {
            // Single throws unless the case holds exactly one report across all its device
            // records.
            IReportEntity report = caseEntity.DevicePatientRecords.SelectMany(dpr => dpr.Reports).Single();
            // The episode reference is disposable, so the comment is read inside the using block
            // before the reference is released.
            using (var episode = report.CreateDeviceEpisodeReference())
            {
                return episode.Value.Report().Comments;
            }
        }

        [Fact]
        public void ACaseFileIsOpenedChangedSavedAndReadsBackChanged()
        {
            string path = MakeCaseFile(CaseXml);

            using (var file = SYSALIOFile.Open(path, false))
            using (var session = Open(file, false))
            {
                // TryWritableWithLock loads case 1 for editing in this session, which was opened
                // writable.
                ICaseEntity caseEntity = session.CaseDataAccessor.LoadCase(1, EntityLoadMode.TryWritableWithLock);
                Assert.Equal("Arrived late", caseEntity.Notes);
                Assert.Equal("Lee", caseEntity.Patient.Name.LastName);
                caseEntity.Notes = "Arrived on time";
                caseEntity.Patient.Name.LastName = "Leeds";
                // The program writes the file when the session reports the save.
                session.CaseSaved += (sender, e) => file.CaseFile.Save();
                session.CaseDataAccessor.SaveCase(caseEntity, true);
            }

            // Reopening read-only reads the values from the file on disk, not from the first
            // session's entities.
            using (var file = SYSALIOFile.Open(path, true))
            using (var session = Open(file, true))
            {
                ICaseEntity caseEntity = session.CaseEntity;
                Assert.Equal("Arrived on time", caseEntity.Notes);
                Assert.Equal("Leeds", caseEntity.Patient.Name.LastName);
                // What was not changed reads back as it was: the cardiac data, the outcome (each field
                // with its own code table), the device record and its episode.
                Assert.Equal(NonRemovableSelectionItemId.InitialRhythmVentricularFibrillation.ToLocalizedString(), caseEntity.Cardiac.InitialRhythm);
                Assert.Equal(CardiacROSC.Yes, caseEntity.Cardiac.ROSC);
                Assert.Equal(OutcomeSurvivedToAdmission.ExtendedCare, caseEntity.Outcome.SurvivedToAdmission);
                Assert.Equal(OutcomeSurvivedToDischarge.FatalTraffic, caseEntity.Outcome.SurvivedToDischarge);
                Assert.Equal(OutcomeSurvivedToED.Yes, caseEntity.Outcome.SurvivedToED);
                Assert.Equal(OutcomeSurvivedToOneYear.Unspecified, caseEntity.Outcome.SurvivedToOneYear);
                IDevicePatientRecordEntity record = caseEntity.DevicePatientRecords.Single();
                Assert.Equal("SN9", record.DeviceSerialNumber);
                Assert.Equal(DeviceModel.LP15, record.DeviceModel);
                Assert.Equal("episode one", EpisodeComments(caseEntity));
            }
        }

        [Fact]
        public void ANewCaseFileIsWrittenFromACaseEntity()
        {
            string source = MakeCaseFile(CaseXml);
            string target = Path.Combine(_directory, "new.lncase");
            // This GUID is later expected in the written originator as CLSID, in the "B" format
            // with braces.
            var applicationId = Guid.NewGuid();

            using (var file = SYSALIOFile.Open(source, true))
            using (var session = Open(file, true))
            {
                ICaseEntity caseEntity = session.CaseEntity;
                // CreateSYSALIO builds a new case file from the entity, together with the program
                // name, application GUID and version for the originator. It is saved under a new
                // name while the source stays open read-only.
                using (var created = new SYSALIOFile(new CaseFileRepository().CreateSYSALIO(caseEntity, "Tester", applicationId, new Version(1, 2, 3, 4)), false))
                {
                    created.CaseFile.SaveAs(target, false);
                }
            }

            using (var file = SYSALIOFile.Open(target, true))
            {
                // The originator is the application that wrote the file.
                XElement originator = XElement.Parse(file.CaseFile.XML.Data).Element("Originator");
                Assert.Equal("Tester", (string)originator.Element("ProgramName"));
                Assert.Equal(applicationId.ToString("B"), (string)originator.Element("CLSID"));
                Assert.Equal("1.2.3.4", (string)originator.Element("Version"));
                // The source's one device episode is carried into the new file.
                Assert.Equal(1, file.CaseFile.DeviceEpisodes.Count);

                using (var session = Open(file, true))
                {
                    ICaseEntity caseEntity = session.CaseEntity;
                    Assert.Equal("Arrived late", caseEntity.Notes);
                    Assert.Equal("Lee", caseEntity.Patient.Name.LastName);
                    // Type="EMS" in the case XML comes back as the session's storage type.
                    Assert.Equal(CaseStorageType.EMS, session.StorageType);
                    Assert.Equal(CardiacEtiologyFlag.Cardiac, caseEntity.Cardiac.EtiologyFlag);
                    Assert.Equal(NonRemovableSelectionItemId.ArrestWitnessedByBystander.ToLocalizedString(), caseEntity.Cardiac.ArrestWitnessedBy);
                    Assert.Equal(OutcomeSurvivedToAdmission.ExtendedCare, caseEntity.Outcome.SurvivedToAdmission);
                    Assert.Equal("episode one", EpisodeComments(caseEntity));
                }
            }
        }

        [Fact]
        public void ASessionOpenedReadOnlyRefusesToSave()
        {
            using (var file = SYSALIOFile.Open(MakeCaseFile(CaseXml), true))
            using (var session = Open(file, true))
            {
                ICaseEntity caseEntity = session.CaseEntity;
                caseEntity.Notes = "changed";
                // Saving from a read-only session throws CaseFileIsReadOnlyException, and asking
                // for a writable load throws InvalidOperationException. Both show that a read-only
                // session gives no write access.
                Assert.Throws<CaseFileIsReadOnlyException>(() => session.CaseDataAccessor.SaveCase(caseEntity, true));
                Assert.Throws<InvalidOperationException>(() => session.CaseDataAccessor.LoadCase(1, EntityLoadMode.WritableWithLock));
            }
        }

        [Fact]
        public void EtiologyTagsOfFilesBeforeVersion10ReadSwapped()
        {
            // The same EtiologyType="Cardiac" attribute reads as NonCardiac once the file's
            // version is below 10.
            string path = MakeCaseFile(CaseXml.Replace("Version=\"10.0\"", "Version=\"9.0\""));
            using (var file = SYSALIOFile.Open(path, true))
            using (var session = Open(file, true))
            {
                Assert.Equal(CardiacEtiologyFlag.NonCardiac, session.CaseEntity.Cardiac.EtiologyFlag);
            }
        }

        [Fact]
        public void UnexpandedCaseXmlNeedsTheLicensedCaseAccessorWhichIsRefused()
        {
            // The IsExpandedFromDeviceData="No" attribute marks the case XML as not yet expanded
            // from device data.
            string path = MakeCaseFile(CaseXml.Replace("Reviewed=\"No\"", "Reviewed=\"No\" IsExpandedFromDeviceData=\"No\""));
            using (var file = SYSALIOFile.Open(path, true))
            {
                // Not asked to expand: the unexpanded XML is refused as it is.
                var notExpanded = Assert.Throws<CaseFileException>(() => new CaseFileRepository().OpenCase(Dispatcher.CurrentDispatcher, file.CaseFile, true, false));
                // The inner exception is compared by type name only.
                Assert.Equal("CaseXmlException", notExpanded.InnerException.GetType().Name);

                // Asked to expand: the licensed case accessor can't be had (licence checks stay in force).
                var refused = Assert.Throws<CaseFileException>(() => new CaseFileRepository().OpenCase(Dispatcher.CurrentDispatcher, file.CaseFile, true, true));
                Assert.IsType<ResuscitationSuiteException>(refused.InnerException);
            }
        }

        [Fact]
        public void ProvidersEditedOrDeletedInASessionStaySoAfterSynchronizing()
        {
            // Two providers, P1 and P2, are added to the case XML before its closing tag.
            string path = MakeCaseFile(CaseXml.Replace("</LifeNetCase>",
                "<Provider ProviderID=\"P1\"><PersonName><First>Ann</First><Last>Lee</Last></PersonName></Provider>" +
                "<Provider ProviderID=\"P2\"><PersonName><Last>Berg</Last></PersonName></Provider></LifeNetCase>"));
            using (var file = SYSALIOFile.Open(path, false))
            using (var session = Open(file, false))
            {
                IConfigurationAccessor configuration = session.ConfigurationAccessor;
                configuration.EventProviders.ByProviderId("P1").Name.LastName = "Leeds";
                configuration.EventProviders.ByProviderId("P1").Type = "Paramedic";
                configuration.EventProviders.Delete(configuration.EventProviders.ByProviderId("P2"));
                // Synchronizing after the edit and the delete must not bring back P1's old name or
                // the deleted P2.
                configuration.SynchronizeProviders(SynchronizationOptions.Default);

                Assert.Equal("Leeds", configuration.EventProviders.ByProviderId("P1").Name.LastName);
                Assert.Equal("Paramedic", configuration.EventProviders.ByProviderId("P1").Type);
                Assert.Null(configuration.EventProviders.ByProviderId("P2"));
            }
        }

        [Fact]
        public void ASavedCaseKeepsItsCaseIdAndOpensAgainWithAnIPAlarmThatNamesNoLead()
        {
            // The CaseSID element is inserted before the notes, so the save has to carry it
            // through.
            string path = MakeCaseFile(CaseXml.Replace("<CaseNotes>", "<CaseSID>C-77</CaseSID><CaseNotes>"));
            using (var file = SYSALIOFile.Open(path, false))
            using (var session = Open(file, false))
            {
                ICaseEntity caseEntity = session.CaseDataAccessor.LoadCase(1, EntityLoadMode.TryWritableWithLock);
                ICaseEventEntity alarm = caseEntity.Events.CreateNew(EventType.eIEAlarmIP1High);
                alarm.DeviceTime = new DateTime(2021, 3, 4, 10, 1, 0);
                // Only the high alarm state is set; the alarm is saved without a lead value.
                alarm.Values.CreateNew(EventValue.HighAlarmState).ValueInt32Raw = 1;
                session.CaseSaved += (sender, e) => file.CaseFile.Save();
                session.CaseDataAccessor.SaveCase(caseEntity, true);
            }

            using (var file = SYSALIOFile.Open(path, true))
            {
                // The case id is read from the saved XML to show the save did not replace it.
                Assert.Equal("C-77", (string)XElement.Parse(file.CaseFile.XML.Data).Element("CaseSID"));
                using (var session = Open(file, true))
                {
                    // Values.Single shows that reopening adds no lead value to an alarm saved
                    // without one.
                    Assert.Equal(1, session.CaseEntity.Events.Single(e => e.Type == EventType.eIEAlarmIP1High).Values.Single().ValueInt32Raw);
                }
            }
        }

        [Fact]
        public void ADeviceRecordOfMoreThanADayIsSavedAndOpensAgainWithItsDays()
        {
            string path = MakeCaseFile(CaseXml);
            using (var file = SYSALIOFile.Open(path, false))
            using (var session = Open(file, false))
            {
                ICaseEntity caseEntity = session.CaseDataAccessor.LoadCase(1, EntityLoadMode.TryWritableWithLock);
                // 30 hours of recording, 90 minutes of pacing.
                caseEntity.DevicePatientRecords.Single().DurationInDays = 1.25;
                caseEntity.DevicePatientRecords.Single().PacingDurationInDays = 0.0625;
                session.CaseSaved += (sender, e) => file.CaseFile.Save();
                session.CaseDataAccessor.SaveCase(caseEntity, true);
            }

            using (var file = SYSALIOFile.Open(path, true))
            using (var session = Open(file, true))
            {
                XElement record = XElement.Parse(file.CaseFile.XML.Data).Element("Device").Element("DPR");
                // Durations are written as days.hours:minutes:seconds without zero padding: 30 h
                // becomes 1.6:0:0, and 90 min becomes 1:30:0 with no day part.
                Assert.Equal("1.6:0:0", (string)record.Element("ElapseTime"));
                Assert.Equal("1:30:0", (string)record.Element("PacingTime"));
                // The precision of 9 decimal places allows for rounding when days are converted to
                // and from the text form.
                Assert.Equal(1.25, session.CaseEntity.DevicePatientRecords.Single().DurationInDays, 9);
                Assert.Equal(0.0625, session.CaseEntity.DevicePatientRecords.Single().PacingDurationInDays, 9);
            }
        }

        [Fact]
        public void EveryCaseEventTypeOfACaseFileIsSavedAndOpenedAgainWithItsValues()
        {
            // One event of each type that a case file holds by name (030) and the data model holds as a case event (021).
            EventType[] types = XmlEventHelper.EventTemplates.Keys.Where(t => t.IsCaseEvent()).OrderBy(t => t).ToArray();
            // Values are listed in type order as four-digit hex type=value, using the integer,
            // boolean or string form that the template's data type selects, so written and reread
            // events compare as plain strings.
            Func<ICaseEventEntity, string> valuesOf = e => string.Join(", ", e.Values.OrderBy(v => v.Type).Select(v => ((int)v.Type).ToString("X4") + "=" +
                (v.Template.DataType == EventValueDataType.Int32 ? v.ValueInt32Raw.ToString() : v.Template.DataType == EventValueDataType.Boolean ? v.ValueBoolean.ToString() : v.ValueString)));
            var written = new Dictionary<EventType, string>();
            string path = MakeCaseFile(CaseXml);
            using (var file = SYSALIOFile.Open(path, false))
            using (var session = Open(file, false))
            {
                ICaseEntity caseEntity = session.CaseDataAccessor.LoadCase(1, EntityLoadMode.TryWritableWithLock);
                foreach (EventType type in types)
                {
                    ICaseEventEntity caseEvent = caseEntity.Events.CreateNew(type);
                    caseEvent.DeviceTime = new DateTime(2021, 3, 4, 10, 1, 0);
                    // Each value of the event's template, numbered within the event: 1, 2, 3, ...
                    int number = 0;
                    foreach (IEventValueEntityTemplate template in caseEvent.Template.Values)
                    {
                        IEventValueEntity value = caseEvent.Values.CreateNew(template.ValueType);
                        number++;
                        switch (template.DataType)
                        {
                            case EventValueDataType.Int32: value.ValueInt32Raw = number; break;
                            case EventValueDataType.Boolean: value.ValueBoolean = true; break;
                            default: value.ValueString = "text " + number; break;
                        }
                    }
                    // The expected text is captured before saving, from the entities as written.
                    written.Add(type, valuesOf(caseEvent));
                }
                session.CaseSaved += (sender, e) => file.CaseFile.Save();
                session.CaseDataAccessor.SaveCase(caseEntity, true);
            }

            using (var file = SYSALIOFile.Open(path, true))
            using (var session = Open(file, true))
            {
                ICaseEventEntity[] events = session.CaseEntity.Events.OrderBy(e => e.Type).ToArray();
                // Equal sorted type lists mean every written event came back once and no event was
                // added.
                Assert.Equal(types, events.Select(e => e.Type).ToArray());
                Assert.All(events, e => Assert.Equal(written[e.Type], valuesOf(e)));
                // Among them: the shock's energy and waveform, a high alarm's value and an IP alarm's lead.
                Assert.Equal("0000=2, 0005=3, FF03=1", valuesOf(events.Single(e => e.Type == EventType.Shock)));
                Assert.Equal("0300=1", valuesOf(events.Single(e => e.Type == EventType.eIEAlarmHRHigh)));
                // This alarm type's template also has a second value, 0302; here it was written
                // explicitly and read back.
                Assert.Equal("0300=1, 0302=2", valuesOf(events.Single(e => e.Type == EventType.eIEAlarmIP1High)));
            }
        }
    }
}
