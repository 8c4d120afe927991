/*
 * Runs the case list against the case database through a DatabaseRepository that logs on with
 * _server's credentials. One test drives the log-on and case list view models as the main program
 * does. It saves a case from a separate log-on, runs the log-on command, waits for the workspace
 * to list the case, and opens it through CaseViewOpenRequested. Because those view models report
 * back through the synchronization context, the test installs DispatcherContext and pumps the
 * dispatcher with RunDispatcherUntil. The other test saves three cases directly and checks which
 * of them each secondary filter lists through session.ListCases.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters;
using ObroRo.CodeStat.UI.Controls.CaseList.Resources;
using ObroRo.CodeStat.UI.Controls.CaseList.ViewModels;
using ObroRo.CodeStat.UI.Controls.DatabaseLogon;
using ObroRo.CodeStat.UI.Controls.MainWindow;
using ObroRo.CodeStat.UI.Controls.MainWindow.ViewModels;
using ObroRo.CodeStatDataAccess;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CSS.ToolBox.ReferenceCounting;
using ObroRo.Interop.LifenetInterfaceDefs;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// The main program on the case database (005's log-on and case list view models over 043 on the SQL Server
    /// stand-in, as CodeStat's Program joins them), and the case list's filters as the case database applies them.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class CaseListDatabaseTests : DatabaseTests
    {
        public CaseListDatabaseTests(DatabaseServer server) : base(server)
        {
            // Empties the cases table before each test, since the filter test asserts the exact
            // set of listed case ids.
            _server.Sql(_server.CaseDatabase, "DELETE FROM dbo.cases");
        }

        /// <summary>
        /// The synchronization context WPF gives its UI thread: what is posted to it runs on the thread's dispatcher. The
        /// view models' background tasks report back through it; Mono's WindowsBase leaves its own unimplemented.
        /// </summary>
        private sealed class DispatcherContext : SynchronizationContext
        {
            /// <summary>
            /// Captured at construction, so posts go to the dispatcher of the thread that created
            /// the context, the test thread.
            /// </summary>
            private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

            public override void Post(SendOrPostCallback d, object state)
            {
                // A post runs only when that dispatcher processes its queue, which
                // RunDispatcherUntil makes it do.
                _dispatcher.BeginInvoke(DispatcherPriority.Normal, d, state);
            }
        }

        /// <summary>Runs the test thread's dispatcher, where the view models' background tasks report back, until the condition holds.</summary>
        private static void RunDispatcherUntil(Func<bool> condition)
        {
            // Fails the test after 30 seconds if the condition never holds.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                var frame = new DispatcherFrame();
                // A Background-priority item that stops the frame; the Normal-priority posts
                // queued before it run first, so PushFrame drains them and then returns.
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
                Dispatcher.PushFrame(frame);
                // The short sleep gives background tasks time to progress between passes.
                Thread.Sleep(10);
            }
        }

        private int SaveCase(IDatabaseRepositorySession session, string lastName, Action<ICaseEntity> fill)
        {
            // fill adds whatever else the case needs; the returned id is the persistent one
            // assigned by SaveCase.
            ICaseEntity created = session.CreateNewCase();
            created.Patient.Name.LastName = lastName;
            fill(created);
            session.CaseDataAccessor.SaveCase(created, false);
            return created.Id.Persistent;
        }

        [Fact(Skip = "Under Mono the view models' background tasks can't report back yet: AsyncTaskManager needs PresentationCore's "
                   + "CommandManager, BlockingOperationViewModel needs Application and Dispatcher.BeginInvoke(Delegate, DispatcherPriority, "
                   + "object[]), and 043's session events go through Dispatcher.Invoke(Delegate, object[]) (012's InvokeWithAccessCheck); "
                   + "Mono's WindowsBase implements neither call.")]
        public void TheMainProgramLogsOnListsTheSavedCasesAndOpensOne()
        {
            DatabaseRepository writer = _server.CreateRepository();
            writer.LogOn(_server.UserName, _server.UserPassword);
            // The case is saved through a separate repository that then logs off, so the view
            // models can find it only in the database.
            int caseId = SaveCase(writer.CreateSession(Dispatcher.CurrentDispatcher), "Berg", c => c.Incident.UserEnteredIncidentId = "I-7");
            writer.LogOff();

            SynchronizationContext previousContext = SynchronizationContext.Current;
            // Installed before the view models are created, and the previous context is restored
            // in finally.
            SynchronizationContext.SetSynchronizationContext(new DispatcherContext());
            DatabaseRepository repository = _server.CreateRepository();
            var logOn = new DatabaseLogonViewModel(repository);
            bool selected = false;
            logOn.DatabaseSelected += (s, e) => selected = true;
            // LogonCommand can't execute until credentials are entered.
            Assert.False(logOn.LogonCommand.CanExecute(null));
            logOn.UserName = _server.UserName;
            logOn.Password = _server.UserPassword;
            logOn.LogonCommand.Execute(null);
            // Log-on finishes asynchronously, and DatabaseSelected signals it.
            RunDispatcherUntil(() => selected);
            try
            {
                Assert.Equal(_server.CaseDatabase, repository.LoggedUser.CurrentDatabase.DatabaseName);

                var root = new PopupRootContextViewModel();
                using (var workspace = new CaseListWorkspaceViewModel(root, repository, UIPropertyBag.CreateRootBag("CaseListDatabaseTests.Workspace").CreateSubBag("CaseListWorkspace")))
                {
                    CaseListViewModel caseList = workspace.CaseListViewModel;
                    // Waits for the single saved case to be listed, with no blocking popup and no
                    // running task, so that the command below sees a settled list.
                    RunDispatcherUntil(() => caseList.Cases.Count == 1 && !root.HasBlockingPopup && !caseList.AsyncTaskManager.HasRunningTasks);
                    CaseViewModel listed = caseList.Cases.Single();
                    Assert.Equal("Berg", listed.CaseSummaryEntity.PatientLastName);
                    Assert.Equal("I-7", listed.CaseSummaryEntity.UserEnteredIncidentId);

                    RefCounted<ICaseEntity> opened = null;
                    // CopyReference keeps the opened case alive after the event's own reference is
                    // released; the using block disposes this copy.
                    workspace.CaseViewOpenRequested += (s, e) => opened = e.CaseEntityRef.CopyReference();
                    caseList.Cases.Selected.Add(listed);
                    // The view command becomes executable only after the selection has been
                    // processed.
                    RunDispatcherUntil(() => caseList.ViewCaseWaveformsCommand.CanExecute(null));
                    caseList.ViewCaseWaveformsCommand.Execute(null);
                    RunDispatcherUntil(() => opened != null);
                    using (opened)
                    {
                        Assert.Equal(caseId, opened.Value.Id.Persistent);
                        Assert.Equal("Berg", opened.Value.Patient.Name.LastName);
                        // A case opened for view comes with its lock acquired.
                        Assert.True(opened.Value.EntityTreeManager.IsLockAcquired);
                    }
                }
            }
            finally
            {
                repository.LogOff();
                SynchronizationContext.SetSynchronizationContext(previousContext);
            }
        }

        [Fact]
        public void TheAudioLnrsAndShockFiltersOfTheCaseListListTheMatchingCases()
        {
            DatabaseRepository repository = _server.CreateRepository();
            repository.LogOn(_server.UserName, _server.UserPassword);
            try
            {
                IDatabaseRepositorySession session = repository.CreateSession(Dispatcher.CurrentDispatcher);
                int withAudio = SaveCase(session, "Audio", c =>
                {
                    IDevicePatientRecordEntity record = c.DevicePatientRecords.CreateNew();
                    record.DPRId = "DPR-AUDIO";
                    // HasAudio on a continuous complete report makes the case match the audio
                    // filter and gives its summary HasAudio.
                    record.Reports.CreateNew(ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE).HasAudio = true;
                });
                int fromLnrs = SaveCase(session, "Lnrs", c => c.IsFromLNRS = true);
                // A delivered shock as a case file's Shock element reads (030's XmlEventHelper): eSYSALIOInitialShock.
                int shocked = SaveCase(session, "Shock", c =>
                {
                    IDevicePatientRecordEntity record = c.DevicePatientRecords.CreateNew();
                    record.DPRId = "DPR-SHOCK";
                    ICaseEventEntity shock = c.Events.CreateNew(EventType.eSYSALIOInitialShock);
                    // The shock event is tied to a record and has a device time.
                    shock.DevicePatientRecordId = record.Id;
                    shock.DeviceTime = new DateTime(2021, 3, 4, 10, 3, 0);
                });
                var filters = new CaseFiltersViewModel(new PopupRootContextViewModel(), UIPropertyBag.CreateRootBag("CaseListDatabaseTests.Filters"));
                // Index 0 is the all-cases primary filter, so only the secondary filter decides
                // what is listed.
                filters.SelectedPrimaryFilterIndex = 0;
                Func<string, int[]> listed = name =>
                {
                    // Selects the secondary filter by display name, wraps the filters in a new
                    // StaticCaseFilterAdapter and returns the listed case ids in the order
                    // ListCases gives them.
                    filters.SelectedSecondaryFilter = filters.SecondaryFilters.Single(f => f.DisplayName == name);
                    return session.ListCases(new StaticCaseFilterAdapter(filters)).Cast<ICaseSummaryEntity>().Select(c => c.CasePersistentId).ToArray();
                };

                Assert.Equal(new[] { withAudio }, listed(LocalizableCaseListStrings.CaseFilterSecondaryAudioReport));
                // Both cases without an audio report are listed, in the order they were saved into
                // the emptied table.
                Assert.Equal(new[] { fromLnrs, shocked }, listed(LocalizableCaseListStrings.CaseFilterSecondaryNoAudioReport));
                Assert.Equal(new[] { fromLnrs }, listed(LocalizableCaseListStrings.CaseFilterSecondaryLNRS));
                Assert.Equal(new[] { shocked }, listed(LocalizableCaseListStrings.CaseFilterSecondaryShockEvent));
                // The summary of a single case carries the audio flag set on its report.
                Assert.True(session.LoadCaseSummary(withAudio).HasAudio);
            }
            finally
            {
                repository.LogOff();
            }
        }
    }
}
