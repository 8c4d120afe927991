/*
 * Keeps a string setting with two views: Value is the untyped view used for storage, and
 * StringValue is the typed view for callers. StringValue reloads the stored value while the
 * setting is uninitialized and falls back to the default when nothing is stored.
 */
using System;
using System.Globalization;
using Microsoft.Win32;
using ObroRo.LifeNetSettings.ConfigurationBag;

namespace ObroRo.LifeNetSettings
{
    /// <summary>
    /// Stored as a registry string.
    /// </summary>
    internal class StringSetting : Setting
    {
        private string _settingValue;

        public StringSetting(SettingsBag ownerEntity, string key, string defaultValue = null, bool isEncrypted = false)
            : base(ownerEntity, key, defaultValue, isEncrypted, RegistryValueKind.String)
        {
        }

        /// <summary>
        /// Sets the field directly instead of through Value, so IsDirty and IsInitialized keep
        /// whatever the base constructor gave them.
        /// </summary>
        internal StringSetting(SettingsBag ownerEntity, string key, string value, string defaultValue, bool isEncrypted = false)
            : this(ownerEntity, key, defaultValue, isEncrypted)
        {
            _settingValue = value;
        }

        public override object Value
        {
            get { return _settingValue ?? DefaultValue; }
            internal set
            {
                // Any non-null object is stored as its invariant-culture text, so the int 5
                // becomes "5".
                _settingValue = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
                IsDirty = true;
                IsInitialized = true;
            }
        }

        public string StringValue
        {
            get
            {
                if (!IsInitialized)
                {
                    ReloadNonDirtyValue();
                }

                return _settingValue ?? (string)DefaultValue;
            }
        }
    }
}
