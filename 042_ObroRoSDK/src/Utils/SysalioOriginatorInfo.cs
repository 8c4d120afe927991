using System;
using ObroRo.ZalleNo;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.SDK.Resources;

namespace ObroRo.SDK.Utils
{
    /// <summary>
    /// Obtains the SDK's originator informatio and caches it for future use.
    /// </summary>
    /// <remarks>
    ///     This is an internal class and should not be accessed by clients.
    /// </remarks>
    internal static class SysalioOriginatorInfo
    {
        /// <summary>
        /// The synchronization object that protects the static members that cache our originator data.
        /// </summary>
        private static readonly object StaticSyncRoot = new object();

        /// <summary>
        /// The serial number for the SDK whose guid put into <see cref="_originatorGuid"/>.
        /// </summary>
        private static string _sdkSerial = string.Empty;

        /// <summary>
        /// The GUID that represents the originator.
        /// </summary>
        private static Guid _originatorGuid;

        /// <summary>
        /// Gets the originator information that should be put on all our SYSALIO entities.
        /// </summary>
        /// <param name="appName">Receives the application name.</param>
        /// <param name="guid">Receives the per-SDK GUID.</param>
        /// <param name="version">Receives the SDK's version.</param>
        public static void GetOriginatorInfo(out string appName, out Guid guid, out Version version)
        {
            // The services are looked up outside the lock. Only the cache comparison and update
            // need it.
            var configurationService = ApplicationWideServices.Lookup<IConfigurationService>();
            string sdkSerial = configurationService.Configuration.FeatureSpecificSettings.FeatureInfo.SerialNumber;
            
            // Ensure the calculation of the GUID is thread-safe and atomic, since 
            // we're referencing caching static members.
            lock (StaticSyncRoot)
            {
                // Calculate a version 5 GUID that identifies this SDK instance. It is
                // derived from the serial number provided by the configuration service.
                if (sdkSerial != _sdkSerial)
                {
                    // Only recalculate when the serial number used for the calculation changes.
                    _originatorGuid = GuidVersion5.NewGuid(sdkSerial, true);
                    // The serial is stored only after NewGuid succeeds, so if it throws the next
                    // call retries with the same serial.
                    _sdkSerial = sdkSerial;
                }

                // Read inside the lock so the GUID returned always belongs to the serial it was
                // computed from.
                guid = _originatorGuid;
            }

            var applicationNameService = ApplicationWideServices.Lookup<IApplicationNameService>();
            string applicationName = applicationNameService.ApplicationName;

            var productInfoService = ApplicationWideServices.Lookup<IProductInfoService>();
            Version applicationVersion = productInfoService.ProductVersion;

            // The localized template combines the SDK name with the host application's name and
            // version.
            appName = string.Format(
                LocalizableStrings.OriginatorNameTemplate, 
                SdkInitializer.ApplicationName, 
                applicationName, 
                applicationVersion);

            // The version reported is the SDK's, not the host application's version used in the
            // name above.
            version = SdkInitializer.ApplicationVersion;
        }

        /// <summary>
        /// Sets this method's originator to values that identify this SDK.
        /// </summary>
        /// <param name="session">The session in which to store the originator info.</param>
        public static void SetSdkOriginator(this ICaseFileRepositorySession session)
        {
            string appName;
            Guid guid;
            Version version;

            GetOriginatorInfo(out appName, out guid, out version);
            // While the serial is unchanged, every session gets the same name, GUID and version.
            session.SetOriginatorInfo(appName, guid, version);
        }
    }
}
