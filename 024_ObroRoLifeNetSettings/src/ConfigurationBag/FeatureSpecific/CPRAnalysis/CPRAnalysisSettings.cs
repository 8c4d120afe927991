/*
 * Gathers the CPR analysis settings into one bag: eight simple values registered eagerly with
 * defaults, plus four nested bags built on first access. The constructor keeps two display flags
 * that are used later, when the TrueCPR configuration is created. Each nested bag is created once
 * under double-checked locking and added to this bag, at a path composed from this bag's branch.
 * SAC and VDAC live under LocalMachine, while the CPR and TrueCPR configurations live under
 * CurrentUser. Getters read through the settings' typed accessors, and setters write the untyped
 * Value.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis
{
    internal class CprAnalysisSettings : SettingsBag, ICprAnalysisSettings
    {
        private readonly MultiStringSetting _compatibilitySetting;
        /// <summary>
        /// Each nested bag has its own lock, so building one nested bag never blocks a thread that
        /// is building another.
        /// </summary>
        private readonly object _sacSettingsLocker = new object();
        private readonly object _cprConfigLocker = new object();
        private readonly object _trueCPRConfigLocker = new object();
        private readonly object _vdacSettingsLocker = new object();
        /// <summary>
        /// These flags are kept only to pass on when the TrueCPR configuration is first created.
        /// </summary>
        private readonly bool _trueCPRPhysioOnlyViewEnabled;
        private readonly bool _displayRecoilData;

        private readonly BooleanSetting _stopReportOnLastChestCompression;

        private CprConfigurationSettings _cprConfiguration;
        private TrueCprConfigurationSettings _trueCprConfiguration;
        private BooleanSetting _isVDACEnabledForEditing;
        private SacSettings _sacSettings;
        private DWordSetting _reportDurationLimitMin;
        private DWordSetting _reportDurationLimitMax;
        private DWordSetting _reportDurationLimit;
        private BooleanSetting _reportDurationLimitEnabled;
        private DWordSetting _intervalTimeSpan;
        private VDACSettingsImpl _vdacSettings;

        /// <summary>
        /// Registers every simple setting here so that later reads and writes hit existing objects.
        /// The nested bags are left null until their properties are first read.
        /// </summary>
        internal CprAnalysisSettings(SettingsBag owner, RootKeys rootKey,
            string location, bool trueCPRPhysioOnlyViewEnabled, bool displayRecoilData) :
            base(owner, rootKey, location)
        {
            _trueCPRPhysioOnlyViewEnabled = trueCPRPhysioOnlyViewEnabled;
            _displayRecoilData = displayRecoilData;
            
            AddSettingToBag(_compatibilitySetting =
                new MultiStringSetting(this,
                RegKeyValueNames.Compatibility,
                CprAnalysisSettingsDefaults.Compatibility));

            AddSettingToBag(_stopReportOnLastChestCompression =
                new BooleanSetting(this,
                RegKeyValueNames.StopReportOnLastChestCompression,
                CprAnalysisSettingsDefaults.StopReportOnLastChestCompression));
            
            AddSettingToBag(_isVDACEnabledForEditing =
                new BooleanSetting(this,
                RegKeyValueNames.IsVDACEnabledForEditing,
                CprAnalysisSettingsDefaults.IsVDACEnabledForEditing));

            AddSettingToBag(_reportDurationLimitMin =
                new DWordSetting(this,
                RegKeyValueNames.ReportDurationLimitMin,
                CprAnalysisSettingsDefaults.ReportDurationLimitMin));

            AddSettingToBag(_reportDurationLimitMax =
                new DWordSetting(this,
                RegKeyValueNames.ReportDurationLimitMax,
                CprAnalysisSettingsDefaults.ReportDurationLimitMax));

            AddSettingToBag(_reportDurationLimit =
                new DWordSetting(this,
                RegKeyValueNames.ReportDurationLimit,
                CprAnalysisSettingsDefaults.ReportDurationLimit));

            AddSettingToBag(_reportDurationLimitEnabled =
                new BooleanSetting(this,
                RegKeyValueNames.ReportDurationLimitEnabled,
                CprAnalysisSettingsDefaults.ReportDurationLimitEnabled));

            AddSettingToBag(_intervalTimeSpan =
                new DWordSetting(this,
                RegKeyValueNames.IntervalTimeSpan,
                CprAnalysisSettingsDefaults.IntervalTimeSpan));
        }

        /// <summary>
        /// Fallback values handed to each setting when it is constructed. The duration default of 5
        /// sits inside the 1 to 30 Min/Max defaults.
        /// </summary>
        private static class CprAnalysisSettingsDefaults
        {
            public const bool IsVDACEnabledForEditing = false;
            public const bool StopReportOnLastChestCompression = true;
            public const int ReportDurationLimitMin = 1;
            public const int ReportDurationLimitMax = 30;
            public const int ReportDurationLimit = 5;
            public const bool ReportDurationLimitEnabled = false;
            public const int IntervalTimeSpan = 60;
            /// <summary>
            /// A static readonly array, so every instance starts from this same two-entry default.
            /// </summary>
            public static readonly string[] Compatibility = new[]
                {"LP15=LP12", "LP12%=LP12"};
        }

        /// <summary>
        /// Reads return the setting's StringArray, while writes assign the raw array to Value.
        /// </summary>
        public string[] Compatibility
        {
            get { return _compatibilitySetting.StringArray; }
            set { _compatibilitySetting.Value = value; }
        }

        public bool StopReportOnLastChestCompression
        {
            get { return _stopReportOnLastChestCompression.BooleanValue; }
            set { _stopReportOnLastChestCompression.Value = value; }
        }

        /// <summary>
        /// The outer null check skips the lock once the bag exists. The inner check stops a thread
        /// that waited on the lock from building a second SacSettings and adding it to the bag
        /// again.
        /// </summary>
        public ISacSettings SacSettings
        {
            get
            {
                if (_sacSettings == null)
                    lock (_sacSettingsLocker)
                        if (_sacSettings == null)
                            AddSettingToBag(_sacSettings =
                                new SacSettings(this, RootKeys.LocalMachine,
                                RegistryBranchProvider.ComposePath(RegistryBranch,
                                                                          RegKeys.SACSettings)));
                return _sacSettings;
            }
        }

        /// <summary>
        /// Same pattern as SacSettings, but stored under CurrentUser at the CPR configuration
        /// subkey of this bag's branch.
        /// </summary>
        public ICprConfigurationSettings CprConfiguration
        {
            get
            {
                if (_cprConfiguration == null)
                    lock (_cprConfigLocker)
                        if (_cprConfiguration == null)
                            AddSettingToBag(_cprConfiguration =
                                new CprConfigurationSettings(this, RootKeys.CurrentUser,
                                                   RegistryBranchProvider.ComposePath(RegistryBranch,
                                                   RegKeys.CPRConfiguration)));
                return _cprConfiguration;
            }
        }

        /// <summary>
        /// Same pattern, under CurrentUser. It is the only nested bag that receives the two flags
        /// saved by the constructor.
        /// </summary>
        public ITrueCprConfigurationSettings TrueCprConfiguration
        {
            get
            {
                if (_trueCprConfiguration == null)
                    lock (_trueCPRConfigLocker)
                        if (_trueCprConfiguration == null)
                            AddSettingToBag(_trueCprConfiguration =
                                new TrueCprConfigurationSettings(this, RootKeys.CurrentUser,
                                                   RegistryBranchProvider.ComposePath(RegistryBranch,
                                                   RegKeys.TrueCPRConfiguration),
                                                   _trueCPRPhysioOnlyViewEnabled,
                                                   _displayRecoilData));
                return _trueCprConfiguration;
            }
        }

        /// <summary>
        /// Same pattern as SacSettings, under LocalMachine at the VDAC subkey.
        /// </summary>
        public IVDACSettings VDACSettings
        {
            get
            {
                if (_vdacSettings == null)
                    lock (_vdacSettingsLocker)
                        if (_vdacSettings == null)
                            AddSettingToBag(_vdacSettings =
                                new VDACSettingsImpl(this, RootKeys.LocalMachine,
                                RegistryBranchProvider.ComposePath(RegistryBranch,
                                                                          RegKeys.VDAC)));
                return _vdacSettings;
            }
        }

        public bool IsVDACEnabledForEditing
        {
            get { return _isVDACEnabledForEditing.BooleanValue; }
            set { _isVDACEnabledForEditing.Value = value; }
        }

        /// <summary>
        /// The setter writes straight through without comparing against ReportDurationLimitMax or
        /// ReportDurationLimit.
        /// </summary>
        public int ReportDurationLimitMin
        {
            get { return _reportDurationLimitMin.DWordValue; }
            set { _reportDurationLimitMin.Value = value; }
        }

        public int ReportDurationLimitMax
        {
            get { return _reportDurationLimitMax.DWordValue; }
            set { _reportDurationLimitMax.Value = value; }
        }

        /// <summary>
        /// Nothing in this class checks the value against the Min and Max settings. For example,
        /// setting 40 while Max is 30 is stored as 40.
        /// </summary>
        public int ReportDurationLimit
        {
            get { return _reportDurationLimit.DWordValue; }
            set { _reportDurationLimit.Value = value; }
        }

        public bool ReportDurationLimitEnabled
        {
            get { return _reportDurationLimitEnabled.BooleanValue; }
            set { _reportDurationLimitEnabled.Value = value; }
        }

        /// <summary>
        /// Defaults to 60 through the DWord setting. The value is passed through unchanged in both
        /// directions.
        /// </summary>
        public int IntervalTimeSpan
        {
            get { return _intervalTimeSpan.DWordValue; }
            set { _intervalTimeSpan.Value = value; }
        }
    }
}
