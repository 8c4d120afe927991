/*
 * Holds the SDK's process-wide initialized state and exposes it both statically and through a
 * COM-visible class whose interface members forward to the static ones. Initialize registers the
 * SDK's service set, stores the calling application's name and version, turns on debug tracking
 * and logs. Uninitialize undoes this in reverse. It cleans temporary storage and logs while the
 * SDK services are still registered, then registers the default services in their place and clears
 * the state. Every change happens under one lock. SdkObject and DisposableSdkObject constructors
 * read IsInitialized to refuse use before Initialize.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.Resources;

namespace ObroRo.SDK
{
    /// <summary>
    /// Provides instance methods for an initialization and uninitialization of SDK.
    /// </summary>
    [ProgId("SDK10.SdkInitializer")]
    [ComDefaultInterface(typeof(ISdkInitializer))]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("16CA6D08-4150-4D9F-A5C1-B8F39F2CDEC7")]
    public class SdkInitializer : ISdkInitializer
    {
        #region COM Interface ISdkInitializer implementation

        void ISdkInitializer.Initialize(string appName, int versionMajor, int versionMinor, int versionBuild, int versionRevision)
        {
            // The Version constructor throws ArgumentOutOfRangeException for any negative
            // component, so COM callers must pass non-negative numbers.
            Initialize(appName, new Version(versionMajor, versionMinor, versionBuild, versionRevision));
        }

        void ISdkInitializer.Uninitialize()
        {
            Uninitialize();
        }

        bool ISdkInitializer.IsInitialized
        {
            get { return IsInitialized; }
        }

        #endregion

        #region Fields

        private static readonly object StaticSyncRoot = new object();

        private static volatile bool _isInitialized;
        private static volatile string _applicationName;
        private static volatile Version _applicationVersion;

        #endregion

        #region Static method only

        /// <summary>
        /// Initializes SDK with the specified application information (name / version).
        /// </summary>
        /// <param name="appName">The name of the application.</param>
        /// <param name="version">The version of the application.</param>
        public static void Initialize(string appName, Version version)
        {
            lock (StaticSyncRoot)
            {
                // The flag is not checked first. A second call registers the services again,
                // overwrites the name and version, and logs another message.
                new StandardSdkServices(LocalizableStrings.ApplicationName, LocalizableStrings.ApplicationDescription).RegisterAll();
                _applicationName = appName;
                _applicationVersion = version;

                DebugHelper.IsTrackingEnabled = true;
                // The volatile flag is written after the services and fields are set, so a thread
                // that reads true also sees them.
                _isInitialized = true;
                LogSdkInitialized();
            }
        }

        /// <summary>
        /// Uninitializes SDK and frees SDK resources.
        /// </summary>
        public static void Uninitialize()
        {
            lock (StaticSyncRoot)
            {
                // Calls made before Initialize, or repeated calls, return here and change nothing.
                if (!_isInitialized)
                    return;

                ApplicationWideServices.Lookup<ITempFileService>().CleanupStorage(true);

                // Logging comes before the default services replace the SDK ones and before the
                // name and version are cleared, because the message reads both.
                LogSdkUninitialized();

                // This check runs while tracking is still on, before it is switched off.
                DebugHelper.CheckInstancesDisposed();
                DebugHelper.IsTrackingEnabled = false;

                new DefaultServices().RegisterAll();
                _applicationName = null;
                _applicationVersion = null;
                _isInitialized = false;
            }
        }

        private static void LogSdkInitialized()
        {
            LogIsInitializedChanged(LocalizableStrings.EventLogMessageSdkInitializedFormatString);
        }

        private static void LogSdkUninitialized()
        {
            LogIsInitializedChanged(LocalizableStrings.EventLogMessageSdkUninitializedFormatString);
        }

        private static void LogIsInitializedChanged(string template)
        {
            var applicationNameService = ApplicationWideServices.Lookup<IApplicationNameService>();
            string appVersion = ApplicationWideServices.Lookup<IProductInfoService>().ProductVersion.ToString();
            // Placeholders 0 and 1 receive the caller's name and version. Placeholders 2 and 3
            // receive the name from IApplicationNameService and the product version.
            var message = string.Format(template, _applicationName, _applicationVersion, applicationNameService.ApplicationName, appVersion);
            ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogMessage(AppEventLoggerTypes.ET_DIAGNOSTIC, LogCategory.Sdk, message);
        }

        #endregion

        #region Static Properties

        /// <summary>
        /// Gets a value indicating whether SDK is initialized; true if SDK is initialized, otherwise false.
        /// </summary>
        public static bool IsInitialized
        {
            get { return _isInitialized; }
        }

        internal static string ApplicationName
        {
            // This is null whenever the SDK is not initialized, because Uninitialize clears it.
            get { return _applicationName; }
        }

        internal static Version ApplicationVersion
        {
            get { return _applicationVersion; }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SdkInitializer" /> class.
        /// </summary>
        public SdkInitializer() { }
    }
}
