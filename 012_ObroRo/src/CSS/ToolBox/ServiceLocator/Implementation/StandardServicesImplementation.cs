using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Interop;

using Microsoft.Win32;

using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.CSS.ToolBox.PrintingSupport;
using ObroRo.CSS.ToolBox.Resources;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.ToolBox.TempFilesManagement;
using ObroRo.Interop.LifeNetAboutBox;
using ObroRo.LifeNetSettings.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.Components.Abstract;
using ApplicationId = ObroRo.LifeNetSettings.ConfigurationBag.Components.Abstract.ApplicationId;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.FeatureInfo.Abstract;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Implementation
{
    /// <summary>
    /// Represents default implementation of standard LifeNet UI services helper.
    /// </summary>
    [ComVisible(true)]
    [ProgId("RS10v1ToolBox.StandardServicesImplementation")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IServiceRegistrator))]
    [Guid("CD12FE27-5F9F-4E28-A472-DF44C4A05551")]
    public class StandardServicesImplementation
           : IApplicationNameService, IProductInfoService, IEventLoggingService, IUserInteractionService,
           ITempFileService, IConfigurationService, IApplicationLauncherService, IServiceRegistrator, IPrintingSettingsService
    {
        private readonly string _applicationName;
        private readonly string _partNumber;
        private readonly string _materialNumber;
        private readonly string _copyright;
        private readonly string _trademarks;
        private readonly string _applicationDescription;
        private readonly ApplicationContext _applicationContext;

        private volatile AppEventLogger _defaultLogger;
        private volatile TempFileManager _defaultTempFileStorage;
        private volatile IProductConfiguration _productConfiguration;
        private PrinterSettings _defaultPrintSettings;

        private readonly object _defaultLoggerLocker = new object();
        private readonly object _defaultTempFileStorageLocker = new object();
        private readonly object _configurationLocker = new object();

        /// <summary>
        /// Creates new instance of <see cref="StandardServicesImplementation"/> calss.
        /// </summary>
        /// <param name="applicationName">Provides application name.</param>
        /// <param name="partNumber">Provides part number.</param>
        /// <param name="materialNumber">Provides material number.</param>
        /// <param name="copyright">Contains string with copyright information.</param>
        /// <param name="trademarks">Contains string with trademarks information.</param>
        /// <param name="applicationDescription">Contains description of application.</param>
        /// <param name="applicationContext">Lifenet application context. Used for configuration.</param>
        public StandardServicesImplementation(string applicationName, string partNumber, string materialNumber, string copyright, string trademarks, string applicationDescription, ApplicationContext applicationContext)
        {
            // Null arguments become empty strings, so the string getters below never return null.
            _applicationName = applicationName ?? string.Empty;
            _partNumber = partNumber ?? string.Empty;
            _materialNumber = materialNumber ?? string.Empty;
            _copyright = copyright ?? string.Empty;
            _trademarks = trademarks ?? string.Empty;
            _applicationDescription = applicationDescription ?? string.Empty;
            _applicationContext = applicationContext;
        }

        /// <summary>
        /// Registers all services via <see cref="ApplicationWideServices"/> class.
        /// </summary>
        public virtual void RegisterAll()
        {
            // This instance is registered under every interface, but the getters here look
            // services up through the locator. If another implementation is registered later for
            // one of these interfaces, these getters use that one instead of this instance.
            ApplicationWideServices.Register<IApplicationNameService>(this);
            ApplicationWideServices.Register<IProductInfoService>(this);
            ApplicationWideServices.Register<IEventLoggingService>(this);
            ApplicationWideServices.Register<IUserInteractionService>(this);
            ApplicationWideServices.Register<ITempFileService>(this);
            ApplicationWideServices.Register<IConfigurationService>(this);
            ApplicationWideServices.Register<IApplicationLauncherService>(this);
            ApplicationWideServices.Register<IPrintingSettingsService>(this);

            // The services must be registered first, because EventLogger below looks up
            // IApplicationNameService. InitCommonControlsEx runs only when the setting does not
            // suppress it. If it fails, only a trace is written and registration still counts as
            // done.
            if(!GetSuppressInitCommonControls() && !NativeMethods.InitCommonControlsEx(NativeMethods.CommonControls.StandardClasses))
            {
                EventLogger.LogTrace(NonLocalizableStrings.InitCommonControlsFailed);
            }
        }

        /// <summary>
        /// Reads an app setting. A missing key gives null, and bool.TryParse then yields false.
        /// Only a value that parses as true, in any letter case, suppresses the call.
        /// </summary>
        private static bool GetSuppressInitCommonControls()
        {
            bool value = false;

            // ReSharper disable once ObjectCreationAsStatement
            // ReSharper disable once RedundantDelegateCreation (Resharper bug workaround)
            DebugHelper.LogExceptions(new Action(() =>
            {
                string str = System.Configuration.ConfigurationManager.AppSettings["ObroRo.CSS.ToolBox.ServiceLocator.Implementation.SuppressInitCommonControls"];
                bool.TryParse(str, out value);
            }));

            // The value is written inside the lambda. The barrier makes sure this read sees that
            // write.
            Thread.MemoryBarrier();

            return value;
        }

        /// <summary>
        /// Provides application event logger.
        /// </summary>
        public IAppEventLogger EventLogger
        {
            get
            {
                string appName = ApplicationWideServices.Lookup<IApplicationNameService>().ApplicationName;
                // The logger is created lazily and created again whenever the registered
                // application name differs from the one it was opened with.
                if(_defaultLogger == null || _defaultLogger.ApplicationName != appName)
                {
                    lock(_defaultLoggerLocker)
                    {
                        // This is checked again under the lock, so threads racing here create only
                        // one logger per name. The field is volatile so other threads see the
                        // finished object.
                        if(_defaultLogger == null || _defaultLogger.ApplicationName != appName)
                        {
                            _defaultLogger = new AppEventLogger(appName);
                        }
                    }
                }

                return _defaultLogger;
            }
        }

        /// <summary>
        /// Provides application name.
        /// </summary>
        public string ApplicationName
        {
            get { return _applicationName; }
        }

        /// <summary>
        /// Displays non-blocking message to user.
        /// </summary>
        /// <param name="message">Contains message string to display.</param>
        /// <param name="icon">Indicates icon for message to be displayed.</param>
        public void DisplayStatus(string message, MessageBoxImage icon)
        {
            ShowMessageBox(message, MessageBoxButton.OK, icon, MessageBoxResult.None);
        }

        /// <summary>
        /// Displays message with blocking semantics and waits for user responce.
        /// </summary>
        /// <param name="message">Contains message text.</param>
        /// <param name="buttons">Indicates buttons to be displayed.</param>
        /// <param name="icon">Indicates the icon to be displayed.</param>
        /// <returns>Returns <see cref="MessageBoxResult"/> instance for the message.</returns>
        public MessageBoxResult DisplayRequest(string message, MessageBoxButton buttons, MessageBoxImage icon)
        {
            return ShowMessageBox(message, buttons, icon, MessageBoxResult.None);
        }

        /// <summary>
        /// Displays message with blocking semantics and waits for user responce.
        /// </summary>
        /// <param name="message">Contains message text.</param>
        /// <param name="buttons">Indicates buttons to be displayed.</param>
        /// <param name="icon">Indicates the icon to be displayed.</param>
        /// <param name="defaultResult">Indicates the default result for the message if user will not click button explicitly.</param>
        /// <param name="showTopMost">Indicates that the message is shown above all other windows.</param>
        /// <returns>Returns <see cref="MessageBoxResult"/> instance for the message.</returns>
        [ComVisible(false)]
        public MessageBoxResult DisplayRequest(string message, MessageBoxButton buttons, MessageBoxImage icon, MessageBoxResult defaultResult, bool showTopMost = false)
        {
            if(showTopMost)
            {
                return ShowTopmostMessageBox(message, buttons, icon, defaultResult);
            }

            return ShowMessageBox(message, buttons, icon, defaultResult);
        }

        /// <summary>
        /// The box runs on a new STA thread, because a WPF window needs an STA thread. The caller
        /// blocks in Join until the user answers.
        /// </summary>
        private static MessageBoxResult ShowTopmostMessageBox(string message, MessageBoxButton buttons, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            MessageBoxResult result = MessageBoxResult.None;

            Thread staThread = new Thread(() =>
            {
                // A hidden topmost owner window keeps the message box above other windows. The
                // owner's dispatcher belongs to this new thread.
                using (HiddenWindow w = new HiddenWindow(true))
                {
                    result = ShowMessageBox(message, buttons, icon, defaultResult, w);
                }
            });

            staThread.SetApartmentState(ApartmentState.STA);
            staThread.Start();
            staThread.Join();

            // The result was written on the other thread. The barrier after Join makes sure the
            // read below sees it.
            Thread.MemoryBarrier();

            return result;
        }

        private static MessageBoxResult ShowMessageBox(string message, MessageBoxButton buttons, MessageBoxImage icon, MessageBoxResult defaultResult, System.Windows.Window owner = null)
        {
            var appName = ApplicationWideServices.Lookup<IApplicationNameService>().ApplicationName;

            // With no owner, the application's dispatcher is used. It is null when no WPF
            // Application exists, and then only the ownerless box at the end is shown.
            var dispatcher = owner != null ? owner.Dispatcher : WpfHelper.GetUIDispatcher();

            if(dispatcher != null)
            {
                MessageBoxResult? result = null;

                dispatcher.InvokeWithAccessCheck(new Action(() =>
                {
                    // GetActiveWindow(true) returns null when a WinForms form is active. The
                    // result then stays null and the ownerless box below is used.
                    var currentWindow = owner ?? WpfHelper.GetActiveWindow(true);

                    if(currentWindow != null)
                    {
                        result = MessageBox.Show(currentWindow, message, appName, buttons, icon, defaultResult);
                    }
                }));

                Thread.MemoryBarrier();

                if(result.HasValue)
                {
                    return result.Value;
                }
            }

            // Reached when there is no dispatcher or no owner window. The box is shown without an
            // owner.
            return MessageBox.Show(message, appName, buttons, icon, defaultResult);
        }

        /// <summary>
        /// Displays 'Select file' standard user interaction dialog and returns selected file name.
        /// </summary>
        /// <param name="filter">Contains selected file filter.</param>
        /// <param name="dereferenceLinks">True if and only if UI process must dereference not standard files.</param>
        /// <returns>Returns selected file name.</returns>
        public string RequestSingleFileForOpen(string filter, bool dereferenceLinks)
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Multiselect = false,
                RestoreDirectory = true,
                CheckFileExists = true,
                AddExtension = false,
                Filter = filter,
                DereferenceLinks = dereferenceLinks
            };

            // ShowDialog returns a nullable bool. Only an explicit false maps to null; a null
            // result returns FileName.
            bool? result = dialog.ShowDialog();
            return result != null && result.Value == false ? null : dialog.FileName;
        }

        /// <summary>
        /// Displays 'Select file' standard user interaction dialog and returns selected file name.
        /// </summary>
        /// <param name="filter">Contains selected file filter.</param>
        /// <param name="dereferenceLinks">True if and only if UI process must dereference not standard files.</param>
        /// <returns>Returns selected file name.</returns>
        public IEnumerable<string> RequestMultipleFilesForOpen(string filter, bool dereferenceLinks)
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Multiselect = true,
                RestoreDirectory = true,
                CheckFileExists = true,
                AddExtension = false,
                Filter = filter,
                DereferenceLinks = dereferenceLinks
            };

            bool? result = dialog.ShowDialog();
            // FileNames holds the full paths of all the selected files.
            return result != null && result.Value == false ? null : dialog.FileNames;
        }

        /// <summary>
        /// Displays 'Select file' standard user interaction dialog and returns selected file name.
        /// </summary>
        /// <param name="filter">Contains selected file filter.</param>
        /// <param name="dereferenceLinks">True if and only if UI process must dereference not standard files.</param>
        /// <param name="defaultName">Contains name of the file.</param>
        /// <returns>Returns selected file name.</returns>
        public string RequestFileForSave(string filter, bool dereferenceLinks, string defaultName)
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                AddExtension = true,
                CreatePrompt = false,
                RestoreDirectory = true,
                CheckFileExists = false,
                Filter = filter,
                DereferenceLinks = dereferenceLinks
            };

            // A null or empty default name leaves the dialog's file name blank.
            if(!string.IsNullOrEmpty(defaultName))
            {
                dialog.FileName = defaultName;
            }

            bool? result = dialog.ShowDialog();
            return result != null && result.Value == false ? null : dialog.FileName;
        }

        /// <summary>
        /// Displays 'About' standard dialog.
        /// </summary>
        public void ShowAboutBox()
        {
            string appName = ApplicationWideServices.Lookup<IApplicationNameService>().ApplicationName;
            IProductInfoService productInfo = ApplicationWideServices.Lookup<IProductInfoService>();
            // The COM class is created by its CLSID. This throws if that class is not registered
            // on the machine.
            var dialog = (CAboutBoxDialog)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("D2FE6B47-9EA5-47EA-A085-2DA7B903923B")));
            dialog.Show(appName, productInfo.PartNumber,
                                                UdiNumber,
                                                string.Format(CultureInfo.InvariantCulture, "{0}.{1}", productInfo.ProductVersion.Major, productInfo.ProductVersion.Minor),
                                                string.Format(CultureInfo.InvariantCulture, "{0}.{1}", productInfo.ProductVersion.Build, productInfo.ProductVersion.Revision),
                                                productInfo.ApplicationDescription, productInfo.TrademarksString,
                                                productInfo.CopyrightString);
        }
        #region ITempFileService Members

        /// <summary>
        /// Provides <see cref="ITempFileManager"/> instance unique for the current
        /// AppDomain instance.
        /// </summary>
        public ITempFileManager TempFileManager
        {
            get
            {
                // Every read takes the lock, the same lock CleanupStorage uses. After a cleanup,
                // the next read creates a fresh manager.
                lock(_defaultTempFileStorageLocker)
                {
                    return _defaultTempFileStorage ?? (_defaultTempFileStorage = new TempFileManager());
                }
            }
        }

        /// <summary>
        /// Cleans up temporary files directory.
        /// </summary>
        /// <param name="initiateGarbageCollection">Indicates is garbage collector should be initiated to cleanup any file stream handles left.</param>
        public void CleanupStorage(bool initiateGarbageCollection)
        {
            if(initiateGarbageCollection)
            {
                // The collection runs before disposal so that finalizers of unreferenced file
                // streams release their handles. Deleting the files can then succeed.
                CollectGarbageToDeleteTempFiles();
            }

            lock(_defaultTempFileStorageLocker)
            {
                if(_defaultTempFileStorage != null)
                {
                    _defaultTempFileStorage.Dispose();
                    _defaultTempFileStorage = null;
                }
            }
        }

        private static void CollectGarbageToDeleteTempFiles()
        {
            GC.Collect();
            // GC might not delete temp files at once, there might be
            // finalizers which require time to finish execution.
            GC.WaitForPendingFinalizers();
        }
        #endregion

        #region IProductInfoService Members

        /// <summary>
        /// Provides product name: "LifeNet RS10 Toolbox", etc.
        /// </summary>
        public string ProductName
        {
            get
            {
                // The first access loads the product configuration through the Configuration
                // getter.
                IConfigurationService configurationService = ApplicationWideServices.Lookup<IConfigurationService>();
                IFeature featureInfo = configurationService.Configuration.FeatureSpecificSettings.FeatureInfo;
                return featureInfo.ProductName;
            }
        }

        /// <summary>
        /// Provides product part number.
        /// </summary>
        /// <remarks>If you need UDI number, use <see cref="UdiNumber"/> property.</remarks>
        public string PartNumber
        {
            get { return _partNumber; }
        }

        /// <summary>
        /// Provides product version.
        /// </summary>
        public Version ProductVersion
        {
            get
            {
                IConfigurationService configurationService = ApplicationWideServices.Lookup<IConfigurationService>();
                IFeature featureInfo = configurationService.Configuration.FeatureSpecificSettings.FeatureInfo;
                IVersion version = featureInfo.Version;

                // The four-argument Version constructor throws if any component is negative.
                return new Version(version.Major, version.Minor, version.Build, version.Revision);
            }
        }

        /// <summary>
        /// Provides copyright information suitable to be displayed in 'About' dialog, Box, etc.
        /// </summary>
        public string CopyrightString
        {
            get { return _copyright; }
        }

        /// <summary>
        /// Provides trademarks information suitable to be displayed in 'About' dialog, Box, etc.
        /// </summary>
        public string TrademarksString
        {
            get { return _trademarks; }
        }

        /// <summary>
        /// Provides application description text.
        /// </summary>
        public string ApplicationDescription
        {
            get { return _applicationDescription; }
        }

        /// <summary>
        /// Provides UDI: number of the product.
        /// </summary>
        public string UdiNumber
        {
            get
            {
                string materialNumber = _materialNumber;
                // Without a material number there is no UDI, so the result is empty rather than a
                // partial string.
                if(String.IsNullOrEmpty(materialNumber))
                {
                    return String.Empty;
                }

                Version version = ProductVersion;
                return String.Format("(01){0}(10){1:D3}{2:D3}{3:D3}{4:D4}",
                                     _materialNumber, version.Major, version.Minor, version.Build, version.Revision);
            }
        }
        #endregion

        #region IConfigurationService Members

        /// <summary>
        /// Provides <see cref="IProductConfiguration"/> instance.
        /// </summary>
        public IProductConfiguration Configuration
        {
            get
            {
                // Double-checked lock on a volatile field, so the configuration loads once. If
                // GetConfiguration throws, the field stays null and the next access tries again.
                if(_productConfiguration == null)
                {
                    lock(_configurationLocker)
                    {
                        if(_productConfiguration == null)
                        {
                            _productConfiguration = new LifeNetSettings.ConfigurationManager().GetConfiguration(_applicationContext);
                        }
                    }
                }

                return _productConfiguration;
            }
        }
        #endregion

        #region IApplicationLauncherService Members

        /// <summary>
        /// Runs specified application.
        /// </summary>
        /// <param name="appId">Indicates the application to run.</param>
        public void RunApplication(ApplicationId appId)
        {
            String fileName;
            Configuration.ApplicationPaths.GetComponentPath(appId, out fileName);
            String args;
            switch(appId)
            {
                case ApplicationId.CodeStatReviewer:
                    // The argument carries the application context's enum member name, for example
                    // "/AppContext:" followed by that name.
                    args = String.Format(CultureInfo.InvariantCulture, "/AppContext:{0}", Enum.GetName(typeof(ApplicationContext), _applicationContext));
                    break;
                default:
                    args = String.Empty;
                    break;
            }

            // Process.Start does not wait for the started application.
            System.Diagnostics.Process.Start(fileName, args);
        }

        /// <summary>
        /// Determines if the specified application can be run or not.
        /// </summary>
        /// <param name="appId">Indicates the application that might be run.</param>
        /// <returns>Returns true of false.</returns>
        public bool CanRunApplication(ApplicationId appId)
        {
            String fileName;
            return Configuration.ApplicationPaths.GetComponentPath(appId, out fileName);
        }
        #endregion

        /// <summary>
        /// Provides system-wide default printer settings.
        /// </summary>
        public PrinterSettings DefaultSystemPrinterSettings
        {
            get
            {
                // A new object is built on every read, so it follows the current system default
                // printer.
                return GetDefaultSystemPrinterSettings();
            }
        }

        /// <summary>
        /// Provides default printer settings for the application lifetime.
        /// Application might set custom printer settings to use them all
        /// over the application instead of default system-wide printer
        /// settings. This allows to adjust printer configurations for product
        /// without getting customer notice about it and impact their
        /// global(personal) system-wide settings.
        /// If this setting is queried without being set first, the system defaults
        /// are returned. This allows not to null-check system settings in the code.
        /// </summary>
        public PrinterSettings DefaultApplicationPrinterSettings
        {
            get
            {
                // The first read captures the system defaults and caches them. Later changes to
                // the system default are not picked up. Setting null makes the next read capture
                // them again.
                return _defaultPrintSettings ?? (_defaultPrintSettings = DefaultSystemPrinterSettings);
            }
            set
            {
                _defaultPrintSettings = value;
            }
        }

        /// <summary>
        /// Displays standard printer properties window and allows
        /// user to customize printer settings stored in <see cref="DefaultApplicationPrinterSettings"/>.
        /// </summary>
        /// <returns>Returns true if user has customized them by clicking 'OK' button.
        /// Returns false if user clicked 'Cancel' button.</returns>
        public bool ShowPrinterProperties()
        {
            Window activeWindow = WpfHelper.GetActiveWindow();

            // EnsureHandle creates the native handle even if the window was never shown. With no
            // WPF window, the properties dialog gets no owner.
            IntPtr activeWindowHandle = activeWindow != null ?
                new WindowInteropHelper(activeWindow).EnsureHandle() : IntPtr.Zero;
            // The field is passed by ref, so the helper can replace the application's settings
            // object.
            return PrinterConfigurationHelper.ShowPrinterProperties(activeWindowHandle,
                                                                    ref _defaultPrintSettings);
        }

        private static PrinterSettings GetDefaultSystemPrinterSettings()
        {
            PrinterSettings printerSettings = new PrinterSettings();

            // Instantiation of PrinterSettings class leads to instantiation of printer settings stored in
            // "HKEY_CURRENT_USER\Software\Microsoft\Windows NT\CurrentVersion\Windows" --> "Device" value
            // No other values specified by MSDN and MSDN claims that this value stores default printer name
            // for the current user

            // PrinterSettings class guarantees that any available printer (name assigned to
            // PrinterSettings.PrinterName property) has corresponding PrinterSettings object.
            // to loop over available printers to find printer, that is assigned as default like follows:
            foreach(String printerName in PrinterSettings.InstalledPrinters)
            {
                printerSettings.PrinterName = printerName;
                if(printerSettings.IsDefaultPrinter)
                {
                    break;
                }
            }

            // Resulting default printer name to be found in the loop or PrinterSettings.PrinterName property
            // is the same as provided by "HKEY_CURRENT_USER\Software\Microsoft\Windows NT\CurrentVersion\Windows" --> "Device"
            return printerSettings;
        }

        /// <summary>
        /// Ensures that one or more printer have been installed in 
        /// system. Checks that at least one printing device has
        /// been set as system default one. Returns <value>true</value>
        /// value if and only if any printet have been configured.
        /// </summary>
        /// <returns>Returns true or false.</returns>
        public bool EnsureIsPrinterAvailable()
        {
            if(!IsPrintersAvailable)
            {
                // The message goes through whichever user interaction service is registered in the
                // locator.
                ApplicationWideServices.Lookup<IUserInteractionService>().DisplayStatus(LocalizableStrings.PrintersNotConfigurated, MessageBoxImage.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines if there is at least one printer is installed on the
        /// target machine or no printer installed at all.
        /// </summary>
        /// <returns>Returns true or false.</returns>
        public bool IsPrintersAvailable
        {
            get
            {
                // Every read enumerates the installed printers again.
                return PrinterSettings.InstalledPrinters.Count > 0;
            }
        }
    }
}
