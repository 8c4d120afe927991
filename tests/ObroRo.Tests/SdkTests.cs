/*
 * Tests for the SDK layer. They show that SDK classes are refused before SdkInitializer.Initialize
 * and under the default feature key, then rebuild by hand what each refused class would hold, and
 * drive that: colour-scheme configuration, saving under an invalid key, a watched import folder
 * with file moves, opening, editing and saving case files, and merging two conflicting cases.
 * Initialize changes application-wide state: it registers services and SdkObject consults the key.
 * Dispose therefore undoes both after every test. The Collection attribute keeps these tests from
 * running in parallel with others that touch the same services.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using ObroRo.CodeStat.CaseMerge;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.LifeNetSettings.Abstract;
using ObroRo.SDK;
using ObroRo.SDK.CaseModel.DataModelProxy;
using ObroRo.SDK.Configuration;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.Integration;
using ObroRo.SDK.Resources;
using ObroRo.SDK.Utils;
using ObroRo.ZalleNo;
using ObroRo.ZalleNo.Exceptions;
using Xunit;
using SdkConfiguration = ObroRo.SDK.Configuration.ConfigurationProxy.Configuration;

namespace ObroRo.Tests
{
    /// <summary>
    /// The SDK (042). Every SDK class is refused before SdkInitializer.Initialize and under the default feature key
    /// ("demo", not valid); the tests show that, then drive what each class does once the key admits it: the
    /// configuration proxies over 024, the case proxies over 030's case file sessions, 046's merge, the import
    /// folder's files.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class SdkTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a fresh instance per test and disposes it afterwards. Uninitialize has to
        /// run before RegisterAll so that the default services replace what Initialize registered,
        /// and not the reverse; otherwise the next test would start with the SDK's configuration
        /// service.
        /// </summary>
        public void Dispose()
        {
            SdkInitializer.Uninitialize();
            new DefaultServices().RegisterAll();
        }

        [Fact]
        public void InitializeRegistersTheSdkServicesAndLogsTheStart()
        {
            // A unique name lets the log query at the end pick out only this run's entries, since
            // earlier runs may have logged under the same SDK application name.
            var appName = "SdkTests " + Guid.NewGuid().ToString("N");
            // Before Initialize the refusal is SdkNotInitializedException. After Initialize under
            // an invalid key it becomes InvalidOperationException, so the two states can be told
            // apart.
            Assert.Throws<SdkNotInitializedException>(() => new CaseAccessorFactory());

            // After this call the configuration service reports ApplicationContext.Sdk, which
            // shows that Initialize replaced the registered service.
            SdkInitializer.Initialize(appName, new Version(2, 1, 0, 7));

            Assert.True(SdkInitializer.IsInitialized);
            Assert.Equal(ApplicationContext.Sdk, ApplicationWideServices.Lookup<IConfigurationService>().Configuration.AppContext);
            // Read while initialized, because the log lookup after Uninitialize needs the name the
            // SDK logged under.
            var sdkName = ApplicationWideServices.Lookup<IApplicationNameService>().ApplicationName;
            // The default key ("demo") is not valid: every SDK class is refused.
            Assert.False(SdkObject.IsSdkTypeAllowed(typeof(CaseAccessorFactory)));
            Assert.Throws<InvalidOperationException>(() => new CaseAccessorFactory());

            // Uninitialize returns construction to the pre-initialization exception type, shown by
            // the next asserts.
            SdkInitializer.Uninitialize();

            Assert.False(SdkInitializer.IsInitialized);
            Assert.Throws<SdkNotInitializedException>(() => new CaseAccessorFactory());
            // Exactly two entries carry this run's name, one Initialize/Uninitialize pair. The
            // first carries the version passed to Initialize, formatted as 2.1.0.7.
            var logged = AppEventLogger.List(sdkName).Where(e => e.Message.Contains(appName)).ToList();
            Assert.Equal(2, logged.Count);
            Assert.Contains("2.1.0.7", logged[0].Message);
        }

        [Fact]
        public void AColorSchemeIsAddedAndSavedAndAnExistingNameIsRefused()
        {
            // ConfigurationManager is refused under the default key, so the test builds the
            // configuration proxy directly.
            SdkInitializer.Initialize("SdkTests", new Version(1, 0));
            Assert.Throws<InvalidOperationException>(() => new ConfigurationManager());
            var name = "Scheme " + Guid.NewGuid().ToString("N");

            // What ConfigurationManager.Configuration hands out once the key admits it.
            var configuration = new SdkConfiguration();
            // The collection belongs to this configuration object. Save and Reload act on the same
            // instance, so the count taken here can be compared after the reload.
            var schemes = configuration.CaseViewConfiguration.ColorSchemesConfiguration.ColorSchemes;
            var count = schemes.Count;
            // The new scheme is removed and saved in the finally block, so a failed assert does
            // not leave a test scheme in the stored settings.
            var scheme = schemes.AddNew(name);
            try
            {
                scheme.GridColor = Color.Teal;
                // A name already in use is refused both when adding and when renaming an existing
                // scheme. schemes[0] is any other scheme being given the taken name.
                Assert.Throws<ColorSchemeNameAlreadyExistsException>(() => schemes.AddNew(name));
                Assert.Throws<ColorSchemeNameAlreadyExistsException>(() => schemes[0].Name = name);
                // This stores Teal. The Olive set afterwards is never saved, so Reload must bring
                // Teal back.
                configuration.Save();

                schemes.GetColorScheme(name).GridColor = Color.Olive;
                configuration.Reload();

                Assert.Equal(count + 1, schemes.Count);
                // The colours are compared by ARGB value because Color equality also compares the
                // named-colour state, which a colour read back from storage need not keep.
                Assert.Equal(Color.Teal.ToArgb(), schemes.GetColorScheme(name).GridColor.ToArgb());
            }
            finally
            {
                // Cleanup looks the scheme up by name, because Reload may have replaced the object
                // held in the scheme variable.
                schemes.Remove(schemes.GetColorScheme(name));
                configuration.Save();
            }
        }

        [Fact]
        public void EveryLeadsColourAndWidthAreSavedAndReadBack()
        {
            SdkInitializer.Initialize("SdkTests", new Version(1, 0));
            var name = "Scheme " + Guid.NewGuid().ToString("N");
            var configuration = new SdkConfiguration();
            var schemes = configuration.CaseViewConfiguration.ColorSchemesConfiguration.ColorSchemes;
            // The lead entries of the new scheme are taken once. After Reload their values are
            // compared with what GetColorScheme returns for each lead type.
            var leads = schemes.AddNew(name).LeadColorSchemes.Cast<ILeadColorScheme>().ToList();
            try
            {
                // A colour and a width of its own for each lead type the SDK offers.
                leads.ForEach(lead => lead.TraceColor = Color.FromArgb(0, 10 * (int)lead.LeadType, 0));
                // The width is 1 to 5, from the lead type modulo 5; for example, type 7 gives 1 +
                // 2 = 3. The green channel set just above is 10 times the type, which has to stay
                // within 0–255 for Color.FromArgb.
                leads.ForEach(lead => lead.TraceWidth = 1 + (int)lead.LeadType % 5);
                configuration.Save();
                configuration.Reload();

                var read = schemes.GetColorScheme(name);
                // The SDK offers seven lead types per scheme.
                Assert.Equal(7, leads.Count);
                // Colour and width are paired in one tuple, so a failing lead reports both of its
                // expected and read values at once.
                Assert.All(leads, lead => Assert.Equal(
                    Tuple.Create(10 * (int)lead.LeadType, 1 + (int)lead.LeadType % 5),
                    Tuple.Create((int)read.GetLeadColorScheme(lead.LeadType).TraceColor.G, read.GetLeadColorScheme(lead.LeadType).TraceWidth)));
            }
            finally
            {
                schemes.Remove(schemes.GetColorScheme(name));
                configuration.Save();
            }
        }

        [Fact]
        public void SavingIsRefusedUnderAnInvalidKey()
        {
            SdkInitializer.Initialize("SdkTests", new Version(1, 0));
            var configuration = new SdkConfiguration();
            // The stored name is captured so the test can check that the failed Save wrote
            // nothing.
            var organization = configuration.SdkConfiguration.OrganizationName;
            configuration.SdkConfiguration.OrganizationName = "Organization " + Guid.NewGuid().ToString("N");

            Assert.False(configuration.SdkConfiguration.IsFeatureKeyValid);
            // Under an invalid key Save throws. The Reload that follows restores the stored
            // organization name, which proves the change was not persisted.
            Assert.Throws<InvalidFeatureKeyException>(() => configuration.Save());
            configuration.Reload();
            Assert.Equal(organization, configuration.SdkConfiguration.OrganizationName);
        }

        [Fact]
        public void FilesAddedToAndRemovedFromTheWatchedFolderAreReportedAndOneIsMoved()
        {
            SdkInitializer.Initialize("SdkTests", new Version(1, 0));
            // The unique temporary root keeps parallel runs apart. It is deleted recursively in
            // the finally block, including the in and out folders.
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "SdkTests " + Guid.NewGuid().ToString("N")));
            try
            {
                var source = root.CreateSubdirectory("in");
                var destination = root.CreateSubdirectory("out");
                // This file exists before watching starts, so it enters the set through the
                // initial snapshot and not through the watcher.
                File.WriteAllText(Path.Combine(source.FullName, "first.xml"), "<case/>");
                Assert.Throws<InvalidOperationException>(() => new FileProcessingManager(source, destination));

                // FileProcessingManager's watch once the key admits it: the files known by path, a read-only
                // view of them, and a watcher that adds created files and drops deleted ones.
                var files = new HashSet<SdkFile>(source.GetFiles().Select(f => new SdkFile(f, destination)));
                // The view wraps the same set instance, so it sees what the watcher adds and
                // removes later.
                var view = new ReadOnlySdkFileSet(files);
                // AutoResetEvent clears itself when a wait succeeds, so each WaitOne below waits
                // for a new change.
                var changed = new AutoResetEvent(false);
                // FileName limits events to names being created, deleted or renamed. Content
                // writes do not fire.
                using (var watcher = new FileSystemWatcher(source.FullName, "*") { NotifyFilter = NotifyFilters.FileName })
                {
                    // Watcher events arrive on other threads, hence the lock. The event is set
                    // only when Add returns true, so a duplicate event for a path already known
                    // does not signal.
                    watcher.Created += (s, e) => { lock (files) { if (files.Add(new SdkFile(new FileInfo(e.FullPath), destination))) changed.Set(); } };
                    // Removal uses a fresh SdkFile for the deleted path, which depends on SdkFile
                    // equality by path as the set is built on.
                    watcher.Deleted += (s, e) => { lock (files) { if (files.Remove(new SdkFile(new FileInfo(e.FullPath), destination))) changed.Set(); } };
                    watcher.EnableRaisingEvents = true;

                    File.WriteAllText(Path.Combine(source.FullName, "second.xml"), "<case/>");
                    // The ten-second timeout turns a missed event into a failure instead of a
                    // hang.
                    Assert.True(changed.WaitOne(TimeSpan.FromSeconds(10)));
                    // The lock is held while enumerating, because a watcher thread changing the
                    // HashSet mid-enumeration would throw.
                    lock (files)
                    {
                        // The names are sorted because HashSet enumeration order is not defined.
                        Assert.Equal(new[] { "first.xml", "second.xml" }, view.Select(f => f.FileInfo.Name).OrderBy(n => n).ToArray());
                    }

                    File.Delete(Path.Combine(source.FullName, "first.xml"));
                    Assert.True(changed.WaitOne(TimeSpan.FromSeconds(10)));
                    ISdkFile second;
                    lock (files)
                    {
                        // Single throws unless exactly one file remains after first.xml is
                        // deleted.
                        second = view.Single();
                    }

                    // Move with no argument sends the file to the destination passed at
                    // construction.
                    second.Move();

                    Assert.False(File.Exists(Path.Combine(source.FullName, "second.xml")));
                    Assert.Equal("<case/>", File.ReadAllText(Path.Combine(destination.FullName, "second.xml")));
                    // Exists stays true although the source file is gone, so the SdkFile follows
                    // the file to its new location.
                    Assert.True(second.Exists);

                    // A file still held open by its writer is not moved.
                    var third = Path.Combine(source.FullName, "third.xml");
                    // FileShare.None holds an exclusive handle, which Move treats as a file still
                    // being edited. It refuses with the localized editing message.
                    using (var writer = new FileStream(third, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        var error = Assert.Throws<InvalidOperationException>(() => new SdkFile(new FileInfo(third), destination).Move());
                        Assert.Equal(LocalizableStrings.CaseFileIsEditingError, error.Message);
                    }
                    // After the writer is closed, the file is still in the source folder; the
                    // failed move left it in place.
                    Assert.True(File.Exists(third));
                }
            }
            finally
            {
                root.Delete(true);
            }
        }

        [Fact]
        public void AFileMovedToAFolderGoesInsideIt()
        {
            // Initialize is not called here; SdkFile is constructed and moved directly.
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "SdkTests " + Guid.NewGuid().ToString("N")));
            try
            {
                var file = Path.Combine(root.FullName, "case.xml");
                File.WriteAllText(file, "<case/>");
                var folder = root.CreateSubdirectory("reviewed");

                // Given a folder path, Move places the file inside that folder under its own name.
                // The destination passed to the constructor is not used for this call.
                new SdkFile(new FileInfo(file), root.CreateSubdirectory("out")).Move(folder.FullName);

                Assert.Equal("<case/>", File.ReadAllText(Path.Combine(folder.FullName, "case.xml")));
            }
            finally
            {
                root.Delete(true);
            }
        }

        /// <summary>
        /// A case file as the case-file stand-in writes it, with the case XML only.
        /// </summary>
        private static string MakeCaseFile(string directory, string firstName, string lastName)
        {
            // The first and last names are concatenated into the XML unescaped, so they must not
            // contain XML markup characters. Empty strings yield empty First and Last elements.
            var caseFile = new CaseFileClass();
            caseFile.XML.Data = "<LifeNetCase Reviewed=\"No\" Version=\"10.0\" Type=\"EMS\"><Cardiac /><CaseNotes /><Incident><IncidentID>INC-1</IncidentID></Incident>" +
                                "<Outcome><SurvivedToAdmission>0</SurvivedToAdmission><SurvivedToDischarge>0</SurvivedToDischarge>" +
                                "<SurvivedToED>0</SurvivedToED><SurvivedToOneYear>0</SurvivedToOneYear></Outcome>" +
                                "<Patient><PatientID>P-1</PatientID><PersonName><First>" + firstName + "</First><Last>" + lastName + "</Last></PersonName></Patient>" +
                                "</LifeNetCase>";
            // A random file name lets several case files share one directory.
            var path = Path.Combine(directory, Guid.NewGuid().ToString("N") + ".lncase");
            caseFile.SaveAs(path, true);
            return path;
        }

        /// <summary>
        /// What CaseAccessor holds once the key admits it: a copy of the case file, the 030 session on it with
        /// the SDK's originator, and the SDK's case proxy; each save of the session is written back to the file.
        /// </summary>
        private sealed class OpenedCase : IDisposable
        {
            private readonly SYSALIOFile _sysalio;
            public readonly ICaseFileRepositorySession Session;
            public readonly CaseProxy Case;

            public OpenedCase(string path, bool openReadOnly)
            {
                // The file opened here is a copy of the one at path. Without the CaseSaved handler
                // below, saves would reach only the copy.
                _sysalio = SYSALIOFile.CopyAndOpen(path, openReadOnly, true);
                // openReadOnly is passed through to the session, which is what makes Save throw
                // CaseFileIsReadOnlyException on a read-only open.
                Session = new CaseFileRepository().OpenCase(null, _sysalio.CaseFile, openReadOnly, true, true);
                // On each save of the session, the copy is written back over the original path.
                // This is how later OpenedCase instances see the edits.
                Session.CaseSaved += (s, e) => _sysalio.CaseFile.SaveCopyAs(path, false);
                Case = new CaseProxy(Session.CaseEntity);
                Session.SetSdkOriginator();
            }

            public ICaseEntity DalCase
            {
                // This unwraps the proxy to the data-layer entity that SaveCase and the merge
                // manager work on.
                get { return Case.GetDalEntity<ICaseEntity>(); }
            }

            public void Save()
            {
                Session.CaseDataAccessor.SaveCase(DalCase, true);
            }

            /// <summary>
            /// The session is disposed before the file object it was opened on.
            /// </summary>
            public void Dispose()
            {
                Session.Dispose();
                _sysalio.Dispose();
            }
        }

        [Fact]
        public void ACaseFileIsOpenedEditedAndSaved()
        {
            SdkInitializer.Initialize("SdkTests", new Version(1, 0));
            var directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "SdkTests " + Guid.NewGuid().ToString("N")));
            try
            {
                var path = MakeCaseFile(directory.FullName, "Ann", "Lee");
                // CaseAccessor is refused under the default key, so OpenedCase stands in for it.
                Assert.Throws<InvalidOperationException>(() => new CaseAccessor(path, false));

                using (var opened = new OpenedCase(path, false))
                {
                    Assert.Equal("Lee", opened.Case.Patient.Name.Last);
                    opened.Case.Patient.Name.Last = "Roe";
                    opened.Case.Patient.Name.First = "Jane";
                    opened.Case.IsCompleted = true;
                    // Edits through the proxy mark the case as changed before it is saved.
                    Assert.True(opened.Case.IsChanged);
                    // This save fires CaseSaved, which writes the edited copy back to path for the
                    // read-only reopen below.
                    opened.Save();
                }

                using (var reread = new OpenedCase(path, true))
                {
                    Assert.Equal("Roe", reread.Case.Patient.Name.Last);
                    Assert.Equal("Jane", reread.Case.Patient.Name.First);
                    Assert.True(reread.Case.IsCompleted);
                    // A read-only open shows through the proxy as non-writable entities.
                    Assert.False(reread.Case.Patient.IsWritable);
                    Assert.Throws<CaseFileIsReadOnlyException>(() => reread.Save());
                }
            }
            finally
            {
                directory.Delete(true);
            }
        }

        [Fact]
        public void ConflictingCasesAreRefusedOrMergedByThePolicy()
        {
            SdkInitializer.Initialize("SdkTests", new Version(1, 0));
            var directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "SdkTests " + Guid.NewGuid().ToString("N")));
            try
            {
                var first = MakeCaseFile(directory.FullName, "Ann", "Lee");
                // Only the first names differ, Ann against Anne, which gives the merge a
                // conflicting field.
                var second = MakeCaseFile(directory.FullName, "Anne", "Lee");
                // The merged case goes to a case file of its own. (TryMergeFiles starts it from a blank case file,
                // whose case XML only the licensed case accessor can make.)
                var output = MakeCaseFile(directory.FullName, string.Empty, string.Empty);
                // The library merge entry point is refused under the default key, so the test
                // drives CaseMergeManager directly.
                Assert.Throws<InvalidOperationException>(() => CaseMerge.TryMergeFiles(first, second, MergeConflictResolutionPolicy.FirstCaseWins, output));

                using (var case1 = new OpenedCase(first, true))
                using (var case2 = new OpenedCase(second, true))
                {
                    // The cases are opened read-only because the merge only reads them. The result
                    // goes into the separate output case.
                    var mergeContext = CaseMergeManager.MergeCases(case1.DalCase, case2.DalCase, true);

                    // DoNotMergeIfConflicts: the cases conflict, so nothing is merged or written.
                    Assert.False(mergeContext.CanMerge());

                    // FirstCaseWins: every unresolved field takes the first case's value.
                    foreach (var unresolvedField in mergeContext.GetFields().Where(f => !f.IsResolved))
                    {
                        // After this loop no field is left unresolved, so the merge can proceed.
                        unresolvedField.Resolution = Resolution.TakeFromFirstCase;
                    }
                    using (var outputCase = new OpenedCase(output, false))
                    {
                        // The merge fills the output's data-layer case. The Save then writes it
                        // back to the output file through CaseSaved.
                        mergeContext.Merge(outputCase.DalCase);
                        outputCase.Save();
                    }
                }

                using (var merged = new OpenedCase(output, true))
                {
                    // FirstCaseWins kept Ann from the first case. Lee was the same in both cases.
                    Assert.Equal("Ann", merged.Case.Patient.Name.First);
                    Assert.Equal("Lee", merged.Case.Patient.Name.Last);
                }
            }
            finally
            {
                directory.Delete(true);
            }
        }
    }
}
