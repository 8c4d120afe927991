/*
 * Shows cases and the administration window for SDK callers. Each window runs on WindowLauncher's
 * shared STA thread while the calling thread blocks until it closes. Public overloads check SDK
 * use, reject null input and lead into two paths: a file opened read-only through CaseAccessor,
 * titled with the file name, or an ICase unwrapped to its entity and copied into a new case file
 * session. Settings come in as a string, are loaded into a property bag for the viewer, and are
 * serialized back into the ref argument after the window closes.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using ObroRo.CodeStat.UI.Controls.CaseView.Host;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.ZalleNo;
using ObroRo.CSS.UI.Administration.ViewModels;
using ObroRo.CSS.UI.Administration.Views;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.SDK.Attributes;
using ObroRo.SDK.CaseModel;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.UI;
using ObroRo.SDK.Utils;
using Common.FeatureKey.Abstract;

namespace ObroRo.SDK
{
    /// <summary>
    /// Shows a case from a sysalio file or a case object in the case viewer window.
    /// </summary>
    [Feature(TraitTypeEnum.AddOnLifenetCaseViewApp)]
    [Guid("1A931EEE-6628-4055-BE2B-D6FE8543E85F")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ICaseViewer))]
    [ProgId("SDK10.CaseViewer")]
    [ComVisible(true)]
    public class CaseViewer : SdkObject, ICaseViewer
    {
        /// <summary>
        /// Both factories are invoked later on the STA thread inside ShowModelessWindow, where the
        /// WPF objects are created; the call returns once the administration window closes.
        /// </summary>
        private static void ShowAdministrationInternal()
        {
            Func<ViewModelBase> viewModelFactory = () => new AdministrationViewModel(null, false);
            Func<System.Windows.Window> viewFactory = () =>
            {
                var window = new AdministrationView {WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen, ShowInTaskbar = true};
                window.Icon = window.FindResource("CSReviewer32ImageSource") as System.Windows.Media.ImageSource;
                return window;
            };
            WindowLauncher.RunInStaThread(watcher =>
                                          ShowModelessWindow(viewFactory, viewModelFactory, watcher));
        }

        /// <summary>
        /// Null or empty settings leave the default root bag named SdkCaseView; any other string is
        /// deserialized into it.
        /// </summary>
        private static UIPropertyBag LoadSettings(string uiSettings)
        {
            var settings = UIPropertyBag.CreateRootBag("SdkCaseView");
            if (!string.IsNullOrEmpty(uiSettings))
            {
                settings.Deserialize(uiSettings);
            }
            return settings;
        }

        /// <summary>
        /// The viewer call blocks until its window closes, so serializing afterwards returns the
        /// bag's state after the window has used it.
        /// </summary>
        private static void ShowCaseViewer(FileInfo sysalioFileName, ref string uiSettings, string title, bool openReadOnly)
        {
            var settings = LoadSettings(uiSettings);
            ShowCaseViewerInternal(sysalioFileName, title, settings, openReadOnly);
            uiSettings = settings.Serialize().ToString();
        }

        private static void ShowCaseViewerInternal(FileInfo sysalioFileName, string title, UIPropertyBag uiSettings, bool openReadOnly)
        {
            // The accessor receives the launcher's dispatcher, the thread the window runs on, and
            // is disposed only after ShowCaseViewerWindow returns, which happens once the window
            // has closed.
            using (var sdkCaseAccessor = new CaseAccessor(sysalioFileName, null, openReadOnly, WindowLauncher.GetThreadDispatcher()))
            {
                // GetDalEntity takes the data-layer entity behind the SDK case proxy.
                ICaseEntity caseEntity = EntityHelper.GetDalEntity<ICaseEntity> (sdkCaseAccessor.Case);
                ShowCaseViewerWindow(caseEntity, title, uiSettings);
            }
        }
        
        private static void ShowCaseViewer(ICaseEntity caseEntity, ref string uiSettings)
        {
            var settings = LoadSettings(uiSettings);
            ShowCaseViewerInternal(caseEntity, settings);
            uiSettings = settings.Serialize().ToString();
        }

        private static void ShowCaseViewerInternal(ICaseEntity caseEntity, UIPropertyBag uiSettings)
        {
            // A new, separate case file session on the launcher's dispatcher provides the tree
            // manager for the copy, so the window shows a copy rather than the caller's entity;
            // session and copy are disposed after the window closes.
            using (ICaseFileRepositorySession session = new CaseFileRepository(null).OpenCase(WindowLauncher.GetThreadDispatcher(), new CaseFileClass(), true, false, true))
            {
                using (ICaseEntity casCopy = caseEntity.CreateCopy(new GenericEntityTreeManager(session, false)))
                {
                    casCopy.MarkAsSaved();
                    ShowCaseViewerWindow(casCopy, null, uiSettings);
                }
            }
        }

        private static void ShowCaseViewerWindow(ICaseEntity caseEntity, string title, UIPropertyBag uiSettings)
        {
            // view is assigned by the factory lambda on the STA thread; it stays null if the
            // window could not be created.
            CaseViewHostView view = null;
            WindowLauncher.RunInStaThread(watcher =>
                                            ShowModelessWindow  (
                                                                    () => view = new CaseViewHostView(),
                                                                    () => new CaseViewHostViewModel(caseEntity, title, uiSettings), 
                                                                    watcher
                                                                )
                                            );
            // RunInStaThread returns only after the window closed; the barrier makes the STA
            // thread's write to view visible here before it is read.
            System.Threading.Thread.MemoryBarrier();
            if (view != null)
            {
                // WPF objects belong to their thread, so DataContext is cleared through the
                // window's dispatcher, releasing its reference to the view model.
                view.Dispatcher.Invoke(new Action(() => view.DataContext = null));
            }
        }


        /// <summary>
        /// Runs on the STA thread. The view model is disposed when the window closes, or here if
        /// wiring or showing fails, before rethrowing to RunInStaThread's handler. SetWindow
        /// precedes Show so the watcher knows the window before it can close.
        /// </summary>
        private static void ShowModelessWindow(Func<System.Windows.Window> viewFactory, Func<ViewModelBase> viewModelFactory, WindowLauncher.WindowWatcher watcher)
        {
            var window = viewFactory();
            ViewModelBase viewModel = viewModelFactory();

            try
            {
                window.DataContext = viewModel;
                window.Closed += (s, e) => viewModel.Dispose();
                watcher.SetWindow(window);
                window.Show();
            }
            catch
            {
                viewModel.Dispose();
                throw;
            }
        }

        #region ICaseViewer Members

        /// <summary>
        /// Show Report Viewer Administrator
        /// </summary>
        /// <remarks>
        /// Show the general CodeStat Reviewer Administration.
        /// </remarks>
        public static void ShowAdministration()
        {
            EnsureCanUseSdkType(typeof(CaseViewer));
            ShowAdministrationInternal();
        }

        /// <summary>
        /// Show the case in the given sysalio file (read-only)
        /// </summary>
        /// <param name="sysalioFile">File name of sysalio file with the case to view</param>
        public static void ShowCaseViewer(string sysalioFile)
        {
            // This overload does not call EnsureCanUseSdkType itself; the FileInfo overload it
            // reaches with ref settings does.
            if (sysalioFile == null)
            {
                throw new ArgumentNullException("sysalioFile");
            }
            ShowCaseViewer(new FileInfo(sysalioFile));
        }

        public static void ShowCaseViewer(FileInfo sysalioFile)
        {
            // Starting empty gives default settings; the settings written back are discarded.
            string uiSettings = string.Empty;
            ShowCaseViewer(sysalioFile, ref uiSettings);
        }

        public static void ShowCaseViewer(ICase caseToView)
        {
            string uiSettings = string.Empty;
            ShowCaseViewer(caseToView, ref uiSettings);
        }

        /// <summary>
        /// Show the case in the given sysalio file
        /// </summary>
        /// <param name="sysalioFileName">File name of sysalio file with the case to view</param>
        /// <param name="uiSettings">UI settings string</param>
        public static void ShowCaseViewer(string sysalioFileName, ref string uiSettings)
        {
            // Unlike the single-argument string overload, this one rejects an empty name too,
            // still with ArgumentNullException.
            if ( string.IsNullOrEmpty(sysalioFileName) )
            {
                throw new ArgumentNullException("sysalioFileName");
            }

            ShowCaseViewer(new FileInfo(sysalioFileName), ref uiSettings);
        }

        /// <summary>
        /// Show the case in the given sysalio file
        /// </summary>
        /// <param name="sysalioFile">File name of sysalio file with the case to view</param>
        /// <param name="uiSettings">UI settings string</param>
        public static void ShowCaseViewer(FileInfo sysalioFile, ref string uiSettings)
        {
            EnsureCanUseSdkType(typeof(CaseViewer));

            if (sysalioFile == null)
            {
                throw new ArgumentNullException("sysalioFile");
            }

            // The title is the file name without its folder; true opens the file read-only.
            ShowCaseViewer(sysalioFile, ref uiSettings, sysalioFile.Name, true);
        }

        /// <summary>
        /// Show the given case
        /// </summary>
        /// <param name="caseToView"></param>
        /// <param name="uiSettings"></param>
        public static void ShowCaseViewer(ICase caseToView, ref string uiSettings)
        {
            EnsureCanUseSdkType(typeof(CaseViewer));

            if (caseToView == null)
            {
                throw new ArgumentNullException("caseToView");
            }

            ShowCaseViewer(EntityHelper.GetDalEntity<ICaseEntity>(caseToView), ref uiSettings);
        }

        void ICaseViewer.ShowAdministration()
        {
            ShowAdministration();
        }

        void ICaseViewer.ShowCaseViewer(string sysalioFile, ref string uiSettings)
        {
            ShowCaseViewer(sysalioFile, ref uiSettings);
        }
        #endregion
    }
}
