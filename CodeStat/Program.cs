using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls;
using ObroRo.CodeStat.UI.Controls.CaseView;
using ObroRo.CodeStat.UI.Controls.CaseView.CPRView.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseView.Host;
using ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels;
using ObroRo.CodeStat.UI.Controls.MainWindow;
using ObroRo.CodeStat.UI.Controls.MainWindow.ViewModels;
using ObroRo.CodeStat.UI.Controls.MainWindow.Views;
using ObroRo.CodeStatDataAccess;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CSS.ToolBox.ReferenceCounting;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;
using ObroRo.LifeNetSettings.Abstract;

namespace CodeStat
{
    /// <summary>
    /// The main program: registers the application-wide services, opens the case database repository
    /// on the master database settings and shows the case list workspace in a root window. A case the
    /// workspace asks to view opens in a case view window of its own, as the SDK's case viewer does.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main()
        {
            new StandardCodeStatServices("CodeStat", string.Empty, ApplicationContext.CodeStat).RegisterAll();

            var masterDatabase = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.MasterDatabase;
            var repository = new DatabaseRepository(masterDatabase.ConnectionString, EventLoggingPolicy.LogAll);
            UIPropertyBag uiSettings = UIPropertyBag.CreateRootBag("CodeStat");

            var application = new Application();
            using (var root = new CaseListRootViewModel(repository, uiSettings))
            {
                root.CaseListWorkspaceViewModel.CaseViewOpenRequested += (s, e) => ShowCaseView(e, uiSettings.CreateSubBag("CaseView"));

                var window = new RootWindow
                {
                    DataContext = root,
                    Title = root.DisplayName,
                    Content = new Grid
                    {
                        Children =
                        {
                            new CaseListWorkspaceView { DataContext = root.CaseListWorkspaceViewModel },
                            new BlockingPopupContainerView()
                        }
                    }
                };
                int exitCode = application.Run(window);

                // The master database session ends with the program (LogOff does nothing when nobody is logged on).
                repository.LogOff();
                return exitCode;
            }
        }

        /// <summary>
        /// The workspace releases the event's reference once the handlers have run, so the case view keeps
        /// a reference of its own and releases it when its window closes.
        /// </summary>
        private static void ShowCaseView(CaseViewOpenRequestedEventArgs e, UIPropertyBag uiSettings)
        {
            RefCounted<ICaseEntity> caseEntityRef = e.CaseEntityRef.CopyReference();
            var viewModel = new CaseViewHostViewModel(caseEntityRef.Value, e.CaseTitle, uiSettings);

            // The host opens its workspace on the waveforms; the requested view (CPR, data entry) is selected here.
            CaseViewWorkspaceViewModel workspace = viewModel.CaseViewWorkspaceViewModel;
            Type presentationType = e.Mode == CaseViewMode.CPR ? typeof(CPRViewModel)
                : e.Mode == CaseViewMode.DataEntry ? typeof(DataEntryViewModel) : typeof(WaveformsViewModel);
            workspace.SelectedCasePresentationViewModel =
                workspace.CasePresentationViewModels.OfType<CasePresentationViewModel>().FirstOrDefault(presentationType.IsInstanceOfType);
            var view = new CaseViewHostView { DataContext = viewModel };
            view.Closed += (s, a) =>
            {
                view.DataContext = null;
                viewModel.Dispose();
                caseEntityRef.Dispose();
            };
            view.Show();
        }

        /// <summary>
        /// Root context of the main window: it owns the case list workspace.
        /// </summary>
        private sealed class CaseListRootViewModel : RootAsyncViewModel
        {
            public CaseListRootViewModel(DatabaseRepository repository, UIPropertyBag uiSettings)
            {
                DisplayName = ApplicationWideServices.Lookup<IApplicationNameService>().ApplicationName;
                CaseListWorkspaceViewModel = new CaseListWorkspaceViewModel(this, repository, uiSettings.CreateSubBag("CaseListWorkspace"));
            }

            public CaseListWorkspaceViewModel CaseListWorkspaceViewModel { get; private set; }

            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                CaseListWorkspaceViewModel.Dispose();
            }
        }
    }
}
