/*
 * Exposes a single stored DWORD, the audio offset, from its own branch below the device report
 * settings, with a default of 0.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports
{
    internal class AudioConfig : SettingsBag, IAudioSettings
    {
        // this setting is read only
        private readonly DWordSetting _audioOffset;

        internal AudioConfig(SettingsBag owner, RootKeys rootKey, string location): base(owner, rootKey, location)
        {
            AddSettingToBag(_audioOffset = new DWordSetting(this, RegKeyValueNames.AudioOffset,
                                                            AudioConfigDefaults.AudioOffset));
        }

        /// <summary>
        /// Getter only, so code using this class or IAudioSettings cannot change the value; it is
        /// still read through the setting.
        /// </summary>
        public int AudioOffset
        {
            get { return _audioOffset.DWordValue; }
        }

        private static class AudioConfigDefaults
        {
            public const int AudioOffset = 0;
        }
    }
}
