/*
 * Gathers the device communication settings. Flag and folder values are settings registered with
 * this bag, and two child bags hold the assigned ports and the per-device retrieval defaults. A
 * converter lookup reads the registry on each call, and the list of detected ports is created on
 * demand. GetAllPorts detects ports again and then merges the detected and assigned ports.
 * MigrationDataPath is derived from the receive folder on every read rather than stored.
 */
using System.IO;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm
{
    /// <summary>
    /// Device communication settings: the ports found on this machine, the ports assigned to
    /// downloads, retrieval defaults per device type, custom device converters and the folders for
    /// received data.
    /// </summary>
    internal class DevCommSettings : SettingsBag, IDevCommSettings
    {
        /// <summary>
        /// Fallbacks for absent values; the receive folder defaults to the shared download folder.
        /// </summary>
        private static class DevCommSettingsDefaults
        {
            public const int MigrationDataOn = 0;
            public const int AudioObjectAutoImportOn = 0;
            public const int AutoImportOn = 0;
            public static readonly string DevCommRcvPath = PathValues.DownloadFolder;
            public const int DriveLimit = 0;
        }

        /// <summary>
        /// Saved copies of downloaded data are kept in this subfolder of DevCommRcvPath.
        /// </summary>
        private const string MigrationDataFolder = "MigrationData";

        private readonly DWordSetting _migrationDataOn;
        private readonly DWordSetting _audioObjectAutoImportOn;
        private readonly DWordSetting _autoImportOn;
        private readonly StringSetting _devCommRcvPath;
        private readonly DWordSetting _driveLimit;
        private readonly AssignedPorts _assignedPorts;
        private readonly RetrievalDefaults _retrievalDefaults;
        /// <summary>
        /// This field is not readonly and is not registered with the bag: the Ports getter fills it
        /// lazily.
        /// </summary>
        private Ports _ports;

        internal DevCommSettings(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            AddSettingToBag(_migrationDataOn = new DWordSetting(this, RegKeyValueNames.MigrationDataOn, DevCommSettingsDefaults.MigrationDataOn));
            AddSettingToBag(_audioObjectAutoImportOn = new DWordSetting(this, RegKeyValueNames.AudioObjectAutoImportOn, DevCommSettingsDefaults.AudioObjectAutoImportOn));
            AddSettingToBag(_autoImportOn = new DWordSetting(this, RegKeyValueNames.AutoImportOn, DevCommSettingsDefaults.AutoImportOn));
            AddSettingToBag(_devCommRcvPath = new StringSetting(this, RegKeyValueNames.DevCommRcvPath, DevCommSettingsDefaults.DevCommRcvPath));
            AddSettingToBag(_driveLimit = new DWordSetting(this, RegKeyValueNames.DriveLimit, DevCommSettingsDefaults.DriveLimit));
            // Both child bags are keyed under this bag's location plus a fixed subkey, and are
            // registered the same way as plain settings.
            AddSettingToBag(_assignedPorts = new AssignedPorts(this, rootKey, RegistryBranchProvider.ComposePath(location, RegKeys.AssignedPorts)));
            AddSettingToBag(_retrievalDefaults = new RetrievalDefaults(this, rootKey, RegistryBranchProvider.ComposePath(location, RegKeys.RetreiveDefaults)));
            // Unlike the child bags, the converter provider is not added to the bag; it only keeps
            // the root key and the path.
            DeviceConverters = new DeviceConverterProvider(rootKey, RegistryBranchProvider.ComposePath(location, RegKeys.DeviceConverters));
        }

        /// <summary>
        /// Ports found now, followed by the assigned ports that are not among them. The found
        /// ports are the same objects that Ports holds.
        /// </summary>
        public IPortInfoList GetAllPorts()
        {
            // Going through the Ports property creates the list if needed, so on the very first
            // call detection runs twice.
            Ports.Reload();
            var allPorts = new PortInfoList();
            allPorts.AddRange(Ports);
            foreach (IPortInfo assigned in _assignedPorts)
            {
                // A port matches only on both name and type, so an assigned port with a detected
                // name but another type is still added. Example: detected COM1, and assigned COM1
                // and COM3 of the same type, gives COM1 (the detected object) followed by COM3.
                if (allPorts.Find(port => port.PortName == assigned.PortName && port.Type == assigned.Type) == null)
                {
                    allPorts.Add(assigned);
                }
            }
            return allPorts;
        }

        /// <summary>
        /// Detected on first use; Reload or GetAllPorts detects them again.
        /// </summary>
        public IPortInfoList Ports
        {
            get
            {
                if (_ports == null)
                {
                    // The list is created and detected only on first access; later reads return
                    // the same list until something reloads it.
                    _ports = new Ports();
                    _ports.Reload();
                }
                return _ports;
            }
        }

        public IAssignedPortInfoList AssignedPorts
        {
            get { return _assignedPorts; }
        }

        public IRetrievalDefaults RetreivalDefaults
        {
            get { return _retrievalDefaults; }
        }

        public IDeviceConverterProvider DeviceConverters { get; private set; }

        public int MigrationDataOn
        {
            get { return _migrationDataOn.DWordValue; }
            set { _migrationDataOn.Value = value; }
        }

        public int AudioObjectAutoImportOn
        {
            get { return _audioObjectAutoImportOn.DWordValue; }
            set { _audioObjectAutoImportOn.Value = value; }
        }

        public int AutoImportOn
        {
            get { return _autoImportOn.DWordValue; }
            set { _autoImportOn.Value = value; }
        }

        public string DevCommRcvPath
        {
            get { return _devCommRcvPath.StringValue; }
            set { _devCommRcvPath.Value = value; }
        }

        public string MigrationDataPath
        {
            // The path is rebuilt on each read, so it follows any change to DevCommRcvPath:
            // "D:\Data" gives "D:\Data\MigrationData".
            get { return Path.Combine(DevCommRcvPath, MigrationDataFolder); }
        }

        public int DriveLimit
        {
            get { return _driveLimit.DWordValue; }
            set { _driveLimit.Value = value; }
        }
    }
}
