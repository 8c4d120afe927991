/*
 * Keeps a string-array setting with two views: Value is the untyped view used for storage, and
 * StringArray is the typed view. StringArray reloads while the setting is uninitialized and falls
 * back to the default array.
 */
using Microsoft.Win32;
using ObroRo.LifeNetSettings.ConfigurationBag;

namespace ObroRo.LifeNetSettings
{
    /// <summary>
    /// A string array stored as a registry MultiString.
    /// </summary>
    internal class MultiStringSetting : Setting
    {
        private string[] _settingValue;

        public MultiStringSetting(SettingsBag ownerEntity, string key, string[] defaultValue, bool isEncrypted = false)
            : base(ownerEntity, key, defaultValue, isEncrypted, RegistryValueKind.MultiString)
        {
        }

        public override object Value
        {
            get { return _settingValue ?? DefaultValue; }
            internal set
            {
                // This is a direct cast, not a conversion, so only a string array or null can be
                // assigned. The array reference is kept as given and is not copied.
                _settingValue = (string[])value;
                IsDirty = true;
                IsInitialized = true;
            }
        }

        public string[] StringArray
        {
            get
            {
                if (!IsInitialized)
                {
                    ReloadNonDirtyValue();
                }

                return _settingValue ?? (string[])DefaultValue;
            }
        }
    }
}
