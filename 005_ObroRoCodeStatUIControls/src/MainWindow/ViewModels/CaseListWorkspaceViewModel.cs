using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Common.FeatureKey.Abstract;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseList.ViewModels;
using ObroRo.CodeStat.UI.Controls.DatabaseLogon;
using ObroRo.CodeStat.UI.Controls.MainWindow.Resources;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.ZalleNo;
using ObroRo.Common.Presentation.EventArgs;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.Data;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.CSS.ToolBox.ReferenceCounting;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.UI.Administration.ViewModels;
using ObroRo.LifeNetSettings.ConfigurationBag.Components.Abstract;
using ApplicationId = ObroRo.LifeNetSettings.ConfigurationBag.Components.Abstract.ApplicationId;

namespace ObroRo.CodeStat.UI.Controls.MainWindow.ViewModels
{
    /// <summary>
    /// Main view model for the case list workspace view.
    /// </summary>
    public class CaseListWorkspaceViewModel : ChildAsyncViewModel
    {
        #region Constructor

        /// <summary>
        /// Creates an instance.
        /// </summary>
        /// <param name="rootContext">Root context of all view models.</param>
        /// <param name="repository">Database repository used to access the database.</param>
        /// <param name="uiSettings">UI settings for saving of parameters, positions, etc.</param>
        public CaseListWorkspaceViewModel(IRootContext rootContext,
            IDatabaseRepository repository,
            UIPropertyBag uiSettings)
            : base(rootContext)
        {
            if (repository == null)
                throw new ArgumentNullException("repository");
            if (uiSettings == null)
                throw new ArgumentNullException("uiSettings");

            // The feature key flags are read once here. Both are readonly, so a later change in
            // configuration is not seen by this instance.
            var featureKeyInfo = ApplicationWideServices.Lookup<IConfigurationService>().Configuration
                .FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo;
            _isSysalioViewingEnabled = featureKeyInfo.IsEnabled(TraitTypeEnum.ENABLE_TRUECPR_SYSALIO_VIEWING);
            _allowTechnicalSupport = featureKeyInfo.IsEnabled(TraitTypeEnum.AllowTechnicalSupport);

            _applicationsLauncher = ApplicationWideServices.Lookup<IApplicationLauncherService>();

            _showAdministrationSignal = new Signal<DialogLauncherResult>();
            // Its reset is where the administration view model is discarded after the view closes.
            _showAdministrationSignal.SignalReset += ShowAdministrationSignalReset;

            // Both fields must be set before OpenDatabaseIfSelected, which reads them. A failure
            // there logs off and propagates out of the constructor.
            _repository = repository;
            _uiSettings = uiSettings;
            OpenDatabaseIfSelected();
        }

        #endregion

        #region View model events

        /// <summary>
        /// Signals that a view of a case must be opened.
        /// This is implemented as an event instead of a Signal because the
        /// consumer of the event must dispose the CaseEntityRef. This prevents
        /// a simple Reset of the signal.
        /// </summary>
        public event EventHandler<CaseViewOpenRequestedEventArgs> CaseViewOpenRequested;

        // Call event if it is not null
        private void InvokeCaseViewOpenRequested(CaseViewOpenRequestedEventArgs args)
        {
            // Copied to a local so that a handler removed between the null check and the call
            // cannot cause a NullReferenceException.
            var handler = CaseViewOpenRequested;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        #endregion

        #region Child view model management

        private CaseListViewModel _caseListViewModel;

        /// <summary>
        /// View model of the list of cases.
        /// </summary>
        public CaseListViewModel CaseListViewModel
        {
            get { return _caseListViewModel; }
            private set
            {
                // Captured before ChangeRefProperty overwrites the field, so the previous list can
                // be unhooked and disposed. This only happens when ChangeRefProperty reports a
                // change.
                CaseListViewModel oldValue = _caseListViewModel;
                if (ChangeRefProperty("CaseListViewModel", ref _caseListViewModel, value))
                {
                    if (oldValue != null)
                    {
                        oldValue.ViewCaseRequested -= CaseListViewModelViewCaseRequested;
                        // This view model owns the case list. Replacing it, or setting it to null
                        // as LogOn does, disposes the old one.
                        oldValue.Dispose();
                    }

                    if (value != null)
                    {
                        value.ViewCaseRequested += CaseListViewModelViewCaseRequested;
                    }
                }
            }
        }

        private void CaseListViewModelViewCaseRequested(object sender, CaseList.ViewCaseRequestedEventArgs e)
        {
            // The case is loaded through the session of the case list that raised the request. The
            // loaded entity is wrapped with its own Dispose as the release action. The using
            // releases this reference after the handlers return, so a handler that keeps the case
            // must take its own reference before returning.
            NonCancellableBlockingOperationViewModel<ICaseEntity> operation =
                new NonCancellableBlockingOperationViewModel<ICaseEntity>(
                    RootContext,
                    LocalizableMainWindowStrings.LoadingCaseOperationTitle,
                    LocalizableMainWindowStrings.LoadingCaseOperationFailedTitle,
                    dispatcher => e.RepositorySession.CaseDataAccessor.LoadCase(e.CasePersistentId, EntityLoadMode.TryWritableWithLock),
                    (ICaseEntity caseEntity) =>
                    {
                        using (RefCounted<ICaseEntity> caseEntityRef = new RefCounted<ICaseEntity>(caseEntity, caseEntity.Dispose))
                        {
                            InvokeCaseViewOpenRequested(new CaseViewOpenRequestedEventArgs(caseEntityRef, e.Mode));
                        }
                    });
            operation.StartOperation();
        }

        #endregion

        #region Log on

        // Indicates whether it is possible to log on
        private bool CanLogOn()
        {
            // Log on disposes the case list and drops the session. It is therefore refused while a
            // popup is open or while an async task, such as a case load, may still use them.
            return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks;
        }

        // Processes the damn logon request !
        private void LogOn()
        {
            // The command also checks CanLogOn. This repeats the check against the state at
            // execution time.
            if (!CanLogOn())
                throw new InvalidOperationException();

            // Close the database
            CaseListViewModel = null;
            // The session is cleared together with the list, so this view model holds no session
            // while the logon popup is shown.
            _currentRepositorySession = null;

            // Build logon view model, and add it as a blocking popup
            DatabaseLogonViewModel logonViewModel = new DatabaseLogonViewModel(_repository);
            // Selection and cancel share one handler. Whether a database is open is decided
            // afterwards by IsDatabaseSelected.
            logonViewModel.DatabaseSelected += LogonViewModelFinished;
            logonViewModel.Canceled += LogonViewModelFinished;
            RootContext.EnqueueBlockingPopupViewModel(logonViewModel);
        }

        // Called after the logon view has finished to be displayed, whether the user dismissed it or the db is open
        private void LogonViewModelFinished(object sender, EventArgs e)
        {
            // The sender is the logon view model enqueued in LogOn, so the cast holds.
            RootContext.RemoveBlockingPopupViewModel((IBlockingPopup)sender);
            // Failures are handled here instead of escaping the event handler. In the constructor
            // the same call lets them propagate to the caller.
            HandleExceptions(OpenDatabaseIfSelected);
        }

        // Opens the selected database (which has been selected with the database selector), and instantiates the case list view model.
        // At the end of this method, the CaseListViewModel property is set to the selected case list if OK.
        // On failure an exception is thrown.
        private void OpenDatabaseIfSelected()
        {
            try
            {
                // With no database selected, nothing is opened, and CaseListViewModel and the
                // session stay null.
                if (_repository.IsDatabaseSelected())
                {
                    // Create and open the session
                    _currentRepositorySession = _repository.CreateSession(Dispatcher.CurrentDispatcher);

                    // Create case list view model
                    CaseListViewModel = new CaseListViewModel(RootContext, 
                                        _currentRepositorySession, 
                                        _uiSettings.CreateSubBag("CaseList"));
                }
            }
            catch
            {
                // Logs off on any failure, including one in the CaseListViewModel constructor. The
                // bare throw keeps the original exception and its stack trace.
                _repository.LogOff();
                throw;
            }
        }
        #endregion Log On

        #region Admin
        private AdministrationViewModel _administrationViewModel;

        /// <summary>
        /// Sub view model displayed by admin menu to manage users.
        /// </summary>
        public AdministrationViewModel AdministrationViewModel
        {
            get { return _administrationViewModel; }
            private set { ChangeRefProperty("AdministrationViewModel", ref _administrationViewModel, value); }
        }

        private readonly Signal<DialogLauncherResult> _showAdministrationSignal;

        /// <summary>
        /// Signal to ask the view to display the user administration view.
        /// </summary>
        public Signal<DialogLauncherResult> ShowAdministrationSignal
        {
            get { return _showAdministrationSignal; }
        }

        // Indicates whether it is possible to show the administration view
        private bool CanShowAdministration()
        {
            // Also refused while the signal is set, that is while the administration view is
            // shown. This stops a second request from replacing the view model under that view.
            return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks
                && !ShowAdministrationSignal.IsSet;
        }

        // Processes the damn administration view show request !
        private void ShowAdministration()
        {
            if (!CanShowAdministration())
                throw new InvalidOperationException();

            // Build sub view model
            AdministrationViewModel = new AdministrationViewModel(_currentRepositorySession, true);

            // Set signal to ask the view to display the user administration
            ShowAdministrationSignal.Set();
        }

        /// <summary>
        /// The view model is cleared before the result is checked, so it is discarded on failure
        /// too.
        /// </summary>
        private void ShowAdministrationSignalReset(object sender, SignalResetEventArgs<DialogLauncherResult> e)
        {
            // Whatever the result, the view is closed. As a consequence the view model must be discarded
            AdministrationViewModel = null;

            // We don't want to exit from the application just because of this error...
            if (!e.ProcessingResult.IsSucceeded())
            {
                // We just log this error
                throw new ResuscitationSuiteException(NonLocalizableMainWindowStrings.UnableToShowAdministrationView);
            }
        }
        #endregion

        #region Case file opening

        // Indicates whether it is possible to open a case file
        private bool CanOpenCaseFile(string filePath)
        {
            // The path plays no part here. Both file commands are disabled when SYSALIO viewing is not
            // licensed.
            return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks
                && _isSysalioViewingEnabled;
        }

        // Operation to open a case from a file
        private void OpenCaseFile(string filePath)
        {
            if (!CanOpenCaseFile(filePath))
                throw new InvalidOperationException();

            // A null or empty path means the user picks the file. The dialog result is read right
            // after the call, so the request must be answered before it returns.
            if (string.IsNullOrEmpty(filePath))
            {
                // show a file open dialog
                var dialogArgs = new SingleFileForOpenRequestedEventArgs(LocalizableMainWindowStrings.CaseListOpenCaseFileFilter, true);
                this.OnSingleFileForOpenRequested(dialogArgs);

                filePath = dialogArgs.Result;
            }

            // If the dialog yields no path, nothing is opened.
            if (!string.IsNullOrEmpty(filePath))
            {
                OpenSYSALIO(filePath);
            }
        }

        // Indicates whether it is possible to open a dropped case file
        private bool CanOpenDroppedFile(string filePath)
        {
            // The checks short-circuit in order, so the file type is only read for a path that
            // exists. A dropped file that is not a SYSALIO file leaves the command disabled.
            return !string.IsNullOrEmpty(filePath)
                && System.IO.File.Exists(filePath)
                && (DataTypeHelper.GetDataType(new System.IO.FileInfo(filePath)) == InputDataType.Sysalio)
                && CanOpenCaseFile(filePath);
        }

        // Operation to open a case from a dropped file
        private void OpenDroppedFile(string filePath)
        {
            // The file may change between the drop check and execution, so all the checks run
            // again.
            if (!CanOpenDroppedFile(filePath))
                throw new InvalidOperationException();

            OpenSYSALIO(filePath);
        }

        #endregion

        #region Applications launching

        // Indicates whether it is possible to run a non-lifenet application.
        private bool CanRunApplication(ApplicationId applicationId)
        {
            return _applicationsLauncher.CanRunApplication(applicationId);
        }

        // Operation to run a non-lifenet application
        private void RunApplication(ApplicationId applicationId)
        {
            if (!CanRunApplication(applicationId))
                throw new InvalidOperationException();

            _applicationsLauncher.RunApplication(applicationId);
        }

        #endregion

        #region Utils
        /// <summary>
        /// Opens a SYSALIO file containing a case and raise the CaseViewOpenRequested event
        /// </summary>
        /// <param name="filePath">path to the SYSALIO file</param>
        public void OpenSYSALIO(string filePath)
        {
            // An empty path also raises ArgumentNullException.
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException("filePath");
            // Being public, this method checks the license itself and reports a status message
            // instead of throwing.
            if (!_isSysalioViewingEnabled)
            {
                OnStatusDisplay(LocalizableMainWindowStrings.FeatureKeySysalioViewingDisabledError, MessageBoxImage.Error);
                return;
            }
            // Captured on the calling thread before the operation starts, because the session must
            // be bound to the thread that uses the entity. If the load runs on another thread,
            // CurrentDispatcher read inside the lambda would belong to that thread.
            var repoDispatcher = Dispatcher.CurrentDispatcher;

            // The title is the file name: "C:\Cases\run1.sysalio" gives "run1.sysalio". Files always open
            // in Waveforms mode.
            NonCancellableBlockingOperationViewModel<CaseViewOpenRequestedEventArgs> operation =
                new NonCancellableBlockingOperationViewModel<CaseViewOpenRequestedEventArgs>(
                    RootContext, 
                    LocalizableMainWindowStrings.LoadingCaseOperationTitle,
                    LocalizableMainWindowStrings.LoadingCaseOperationFailedTitle, 
                    dispatcher => new CaseViewOpenRequestedEventArgs(
                        LoadCaseFromSYSALIO(filePath, repoDispatcher),
                        CaseViewMode.Waveforms, System.IO.Path.GetFileName(filePath)),
                    (CaseViewOpenRequestedEventArgs args) =>
                    {
                        // Releases this view model's reference after the handlers return. A
                        // handler that keeps the case must take its own reference first.
                        using (args.CaseEntityRef)
                        {
                            InvokeCaseViewOpenRequested(args);
                        }
                    });
            operation.StartOperation();
        }

        /// <summary>
        /// Loads a case entity from a SYSALIO file
        /// </summary>
        /// <param name="filePath">path to the SYSALIO file</param>
        /// <param name="repositoryDispatcher">the dispatcher of the thread where the entity will be used</param>
        /// <returns>a parent -> child reference to the loaded case entity</returns>
        private RefCounted<ICaseEntity> LoadCaseFromSYSALIO(string filePath, Dispatcher repositoryDispatcher)
        {
            // The SYSALIO file must stay open while the session reads its CaseFile. It is disposed
            // here if opening the session fails, otherwise by the release action below.
            SYSALIOFile sysalioFile = SYSALIOFile.CopyAndOpen(filePath, true, true);
            ICaseFileRepositorySession session;

            try
            {
                CaseFileRepository repo = new CaseFileRepository(null);
                session = repo.OpenCase(repositoryDispatcher, sysalioFile.CaseFile, true, true, true);
            }
            catch
            {
                sysalioFile.Dispose();
                throw;
            }

            // The release action disposes the session before the SYSALIO file it was opened on. The
            // file's disposal has its own HandleExceptions, so its failure is handled apart from
            // the session's.
            return new RefCounted<ICaseEntity>(session.CaseEntity, () =>
            {
                HandleExceptions(() =>
                {
                    session.Dispose();
                    HandleExceptions(sysalioFile.Dispose);
                });
            });
        }

        #endregion

        #region View model commands

        // Command to sign in
        private DelegateCommand _logOnCommand;

        /// <summary>
        /// Command to log on the database currently selected.
        /// </summary>
        public ICommand LogOnCommand
        {
            get
            {
                // Created on first access and then reused, so bindings always get the same
                // instance. Like the other commands, it routes exceptions through HandleExceptions
                // so a failed action does not escape into the binding.
                return _logOnCommand ??
                       (_logOnCommand = new DelegateCommand(() => HandleExceptions(LogOn), CanLogOn));
            }
        }

        // Command to show the administration screen
        private DelegateCommand _showAdministrationCommand;

        /// <summary>
        /// Command to show the administration screen.
        /// </summary>
        public ICommand ShowAdministrationCommand
        {
            get
            {
                return _showAdministrationCommand ??
                       (_showAdministrationCommand = new DelegateCommand(() => HandleExceptions(ShowAdministration), CanShowAdministration));
            }
        }

        // Command to open a case file (asks the user to select)
        private DelegateCommand<string> _openCaseFileCommand;

        /// <summary>
        /// Command to open a case file (asks the user to select).
        /// </summary>
        public ICommand OpenCaseFileCommand
        {
            get
            {
                return _openCaseFileCommand ??
                       (_openCaseFileCommand = new DelegateCommand<string>((f) => HandleExceptions(() => OpenCaseFile(f)), CanOpenCaseFile));
            }
        }

        // Command to open a case file (from dropped file)
        private DelegateCommand<string> _openDroppedFileCommand;

        /// <summary>
        /// Command to open a case file (from dropped file).
        /// </summary>
        public ICommand OpenDroppedFileCommand
        {
            get
            {
                return _openDroppedFileCommand ??
                       (_openDroppedFileCommand = new DelegateCommand<string>((f) => HandleExceptions(() => OpenDroppedFile(f)), CanOpenDroppedFile));
            }
        }

        // Command to run a non-lifenet application
        private DelegateCommand<ApplicationId> _runApplicationCommand;

        /// <summary>
        /// Command to run a non-lifenet application.
        /// </summary>
        public ICommand RunApplicationCommand
        {
            get
            {
                return _runApplicationCommand ??
                       (_runApplicationCommand = new DelegateCommand<ApplicationId>((appId) => HandleExceptions(() => RunApplication(appId)), CanRunApplication));
            }
        }

        #endregion

        #region Public properties
        /// <summary>
        /// Provides UI persisted settings.
        /// </summary>
        public UIPropertyBag UISettings
        {
            get { return _uiSettings; }
        }

        /// <summary>
        /// Property to know whether the actions of Technical Support should be
        /// made available or not.  This is based on the use of the feature key.
        /// </summary>
        public bool AllowTechnicalSupport 
        {
            get { return _allowTechnicalSupport; }
        }
        #endregion

        #region Instance variables

        // True to show the SYSALIO viewing menu
        private readonly bool _isSysalioViewingEnabled;

        /// <summary>
        /// Read once in the constructor, like _isSysalioViewingEnabled, and fixed for the lifetime of
        /// this instance.
        /// </summary>
        private readonly bool _allowTechnicalSupport;

        // Database repository
        private readonly IDatabaseRepository _repository;

        // Database session to access the database
        private IDatabaseRepositorySession _currentRepositorySession;

        // Persisted UI settings (window and panels sizes)
        private readonly UIPropertyBag _uiSettings;

        // services
        private readonly IApplicationLauncherService _applicationsLauncher;

        #endregion
    }
}
