/*
 * Keeps a 32-bit integer setting with two views: Value is the untyped view that registry load and
 * save use, and DWordValue is the typed view for callers. DWordValue reloads from storage while
 * the setting is uninitialized, and a null stored value falls back to the default.
 */
using System;
using System.Globalization;
using Microsoft.Win32;
using ObroRo.LifeNetSettings.ConfigurationBag;

namespace ObroRo.LifeNetSettings
{
    /// <summary>
    /// A 32-bit integer setting stored as a registry DWord.
    /// </summary>
    internal class DWordSetting : Setting
    {
        private int? _settingValue;

        public DWordSetting(SettingsBag ownerEntity, string key, int? defaultValue = null, bool isEncrypted = false)
            : base(ownerEntity, key, defaultValue, isEncrypted, RegistryValueKind.DWord)
        {
        }

        public override object Value
        {
            get { return _settingValue ?? DefaultValue; }
            // Convert.ToInt32 accepts both a boxed int and a string, so "42" becomes 42; assigning
            // null clears the stored value, and reads then return the default.
            internal set
            {
                // An encrypted value comes back from the registry as a string.
                _settingValue = value == null ? (int?)null : Convert.ToInt32(value, CultureInfo.InvariantCulture);
                IsDirty = true;
                IsInitialized = true;
            }
        }

        public int DWordValue
        {
            get
            {
                if (!IsInitialized)
                {
                    ReloadNonDirtyValue();
                }

                return _settingValue ?? (int)DefaultValue;
            }
        }
    }
}
