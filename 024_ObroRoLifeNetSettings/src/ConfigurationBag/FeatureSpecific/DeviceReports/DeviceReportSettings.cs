/*
 * Holds the device report options stored directly in its own branch, and hands out four child
 * setting groups: continuous viewer, twelve-lead viewer, filters and audio. Each child lives in a
 * subbranch of this one. The six direct settings are registered in the constructor, while each
 * child bag is created and registered the first time its property is read. Each child has its own
 * lock object and a double null check, so two threads asking for the same child at once create it
 * only once, and requests for different children do not wait on each other.
 */
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports
{
    /// <summary>
    /// This class contains settings located in the Device Reports registry section
    /// </summary>
    internal class DeviceReportSettings : SettingsBag, IDeviceReportSettings
    {
        private readonly BooleanSetting _qrsEnable;
        private readonly BooleanSetting _wEnable;
        private readonly BooleanSetting _justification;
        private readonly BooleanSetting _interpretation;
        private readonly DWordSetting _speed;
        private readonly BooleanSetting _artifactFilterEnabled;

        /// <summary>
        /// Created lazily by the matching property, and null until first read.
        /// </summary>
        private ContinuousViewerConfig _continuousViewerSettings;
        private TwelveLeadViewerConfig _twelveLeadViewerSettings;
        private AudioConfig _audioSettings;
        private DeviceReportFilters _deviceReportFilters;

        /// <summary>
        /// One lock per child, so the four lazy creations do not block one another.
        /// </summary>
        private readonly object _continuousViewerConfigLocker = new object();
        private readonly object _twelveLeadViewerConfigLocker = new object();
        private readonly object _deviceReportFiltersLocker = new object();
        private readonly object _audioSettingsLocker = new object();

        public DeviceReportSettings(SettingsBag owner, RootKeys rootKey, string settingLocation) 
            : base (owner, rootKey, settingLocation)
        {
            AddSettingToBag(_qrsEnable = new BooleanSetting(this, RegKeyValueNames.QRSEnable, DeviceReportSettingsDefaults.QrsEnable));
            AddSettingToBag(_wEnable = new BooleanSetting(this, RegKeyValueNames.WEnable, DeviceReportSettingsDefaults.ShowWatermark));
            AddSettingToBag(_justification = new BooleanSetting(this, RegKeyValueNames.Justification, DeviceReportSettingsDefaults.Justification));

            AddSettingToBag(_interpretation = new BooleanSetting(this, RegKeyValueNames.Interpretation, 
                DeviceReportSettingsDefaults.Interpretation));
            // The sweep speed enum is stored as its int value in a DWORD setting.
            AddSettingToBag(_speed = new DWordSetting(this, RegKeyValueNames.SweepSpeed, (int) DeviceReportSettingsDefaults.SweepSpeedEnum));
            AddSettingToBag(_artifactFilterEnabled = new BooleanSetting(this, RegKeyValueNames.ArtifactFilterEnabled,
                DeviceReportSettingsDefaults.ArtifactFilterEnabled));
        }

        public IContiniousViewerSettings ContinuousViewerConfig
        {
            get
            {
                // The outer check skips the lock once the child exists. The inner check, under the
                // lock, stops a thread that waited on the lock from building and registering a
                // second instance.
                if (_continuousViewerSettings == null)
                {
                    lock (_continuousViewerConfigLocker)
                    {
                        if (_continuousViewerSettings == null)
                        {
                            // The child is registered with this bag as it is created. It is stored
                            // under RegistryBranch plus the Continuous subkey, with the same root
                            // key as this bag.
                            AddSettingToBag(
                                _continuousViewerSettings =
                                new ContinuousViewerConfig(this, RootKey,
                                                           RegistryBranchProvider.ComposePath(RegistryBranch,
                                                                                            RegKeys.Continuous)));
                        }
                    }
                }
                return _continuousViewerSettings;
            }
        }

        public ITwelveLeadViewerSettings TwelveLeadViewerConfig
        {
            get
            {
                if (_twelveLeadViewerSettings == null)
                {
                    lock (_twelveLeadViewerConfigLocker)
                    {
                        if (_twelveLeadViewerSettings == null)
                        {
                            // Same lazy pattern as ContinuousViewerConfig, under the TwelveLead
                            // subkey.
                            AddSettingToBag(_twelveLeadViewerSettings =
                                            new TwelveLeadViewerConfig(this, RootKey,
                                                                       RegistryBranchProvider.ComposePath(RegistryBranch,
                                                                                                        RegKeys.TwelveLead)));
                        }
                    }
                }
                return _twelveLeadViewerSettings;
            }
        }

        public IDeviceReportFilters Filters
        {
            get
            {
                if (_deviceReportFilters == null)
                {
                    lock (_deviceReportFiltersLocker)
                    {
                        if (_deviceReportFilters == null)
                        {
                            // Same lazy pattern, under the Filters subkey.
                            AddSettingToBag(
                                _deviceReportFilters =
                                new DeviceReportFilters(this, RootKey,
                                                        RegistryBranchProvider.ComposePath(RegistryBranch, RegKeys.Filters)));
                        }
                    }
                }
                return _deviceReportFilters;
            }
        }

        public IAudioSettings Audio
        {
            get
            {
                if (_audioSettings == null)
                {
                    lock (_audioSettingsLocker)
                    {
                        if (_audioSettings == null)
                        {
                            // Same lazy pattern, under the Audio subkey; the returned interface
                            // only gives read access to the offset.
                            AddSettingToBag(_audioSettings = new AudioConfig(this, RootKey,
                                                                             RegistryBranchProvider.ComposePath(RegistryBranch,
                                                                                                              RegKeys.Audio)));
                        }
                    }
                }
                return _audioSettings;
            }
        }

        public bool QRSEnable
        {
            get { return _qrsEnable.BooleanValue; }
            set { _qrsEnable.Value = value; }
        }

        /// <summary>
        /// Backed by the setting stored under the WEnable value name; the default is true.
        /// </summary>
        public bool ShowWatermark
        {
            get { return _wEnable.BooleanValue; }
            set { _wEnable.Value = value; }
        }

        public bool Interpretation
        {
            get { return _interpretation.BooleanValue; }
            set { _interpretation.Value = value; }
        }

        public bool Justification
        {
            get { return _justification.BooleanValue; }
            set { _justification.Value = value; }
        }

        /// <summary>
        /// Casting the stored int back does not validate it. A stored number outside SweepSpeed's
        /// members comes back as an undefined enum value instead of failing.
        /// </summary>
        public SweepSpeed SweepSpeedEnum
        {
            get { return (SweepSpeed)_speed.DWordValue; }
            set { _speed.Value = (int)value; }
        }

        public bool ArtifactFilterEnabled
        {
            get { return _artifactFilterEnabled.BooleanValue; }
            set { _artifactFilterEnabled.Value = value; }
        }

        /// <summary>
        /// QRS and the artifact filter are off, watermark, justification and interpretation are on,
        /// and the sweep runs at 25 mm per second.
        /// </summary>
        private static class DeviceReportSettingsDefaults
        {
            public const bool QrsEnable = false;
            public const bool ShowWatermark = true;
            public const bool Justification = true;
            public const bool Interpretation = true;
            public const SweepSpeed SweepSpeedEnum = SweepSpeed.SWEEP_25mmPerSec;
            public const bool ArtifactFilterEnabled = false;
        }

    }
}
