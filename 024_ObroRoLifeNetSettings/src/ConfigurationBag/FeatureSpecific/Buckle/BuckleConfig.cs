/*
 * Exposes three Buckle values, one DWORD and two strings, as typed properties backed by setting
 * objects owned by this bag under the given root key and location. Each property reads through the
 * setting's typed getter and writes through its untyped Value.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Buckle.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Buckle
{
    internal class BuckleConfig : SettingsBag, IBuckleSettings
    {
        private readonly DWordSetting _disableSessionNameCheck;
        private readonly StringSetting _runningApplicationsUser;
        private readonly StringSetting _configPath;
        
        internal BuckleConfig(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            // Each setting is created with this bag as owner and registered with it. Two take
            // their fallback values from BuckleConfigDefaults, and the user name falls back to an
            // empty string.
            AddSettingToBag(_disableSessionNameCheck = new DWordSetting(this, RegKeyValueNames.DisableSessionNameCheck,
                                                     BuckleConfigDefaults.DisableSessionNameCheck));
            AddSettingToBag(_runningApplicationsUser = new StringSetting(this, RegKeyValueNames.RunningApplicationsUser,
                                                                         string.Empty));
            AddSettingToBag(_configPath = new StringSetting(this, RegKeyValueNames.ConfigPath,
                                                                         BuckleConfigDefaults.ConfigPath));
        }
        
        /// <summary>
        /// Exposed as an int rather than a bool because it is held in a DWORD setting; the default
        /// is 0.
        /// </summary>
        public int DisableSessionNameCheck
        {
            get { return _disableSessionNameCheck.DWordValue; }
            set { _disableSessionNameCheck.Value = value; }
        }

        public string RunningApplicationsUser
        {
            get { return _runningApplicationsUser.StringValue; }
            set { _runningApplicationsUser.Value = value; }
        }

        public string ConfigPath
        {
            get { return _configPath.StringValue; }
            set { _configPath.Value = value; }
        }


        private static class BuckleConfigDefaults
        {
            public const int DisableSessionNameCheck = 0;
            /// <summary>
            /// Not a const, because it is taken from PathValues when this nested class is
            /// initialized.
            /// </summary>
            public static readonly string ConfigPath = PathValues.ConfigPath;
        }
    }
}
