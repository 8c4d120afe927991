/*
 * Holds one nullable boolean setting and converts it between the bool that callers use and the
 * "True"/"False" text kept in the registry. Value is the text side used by storage. BooleanValue
 * is the typed side: it loads on first read and falls back to the default.
 */
using System;
using System.Globalization;
using Microsoft.Win32;
using ObroRo.LifeNetSettings.ConfigurationBag;

namespace ObroRo.LifeNetSettings
{
    /// <summary>
    /// Stored as a registry string "True" or "False", the form SettingsDictionaryImpl reads back
    /// as a boolean.
    /// </summary>
    internal class BooleanSetting : Setting
    {
        private bool? _settingValue;

        public BooleanSetting(SettingsBag ownerEntity, string key, bool? defaultValue, bool isEncrypted = false)
            : base(ownerEntity, key, defaultValue, isEncrypted, RegistryValueKind.String)
        {
        }

        internal BooleanSetting(SettingsBag ownerEntity, string key, bool value, bool? defaultValue, bool isEncrypted = false)
            : this(ownerEntity, key, defaultValue, isEncrypted)
        {
            _settingValue = value;
        }

        public override object Value
        {
            get
            {
                var value = _settingValue ?? (bool?)DefaultValue;
                // Returns null when neither a value nor a default is set; a stored true comes back
                // as "True".
                return value == null ? null : value.Value.ToString(CultureInfo.InvariantCulture);
            }
            internal set
            {
                // Accepts a bool, or the "True"/"False" text read from the registry.
                _settingValue = value == null ? (bool?)null : Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                IsDirty = true;
                // Setting IsInitialized here stops a later BooleanValue read from calling
                // ReloadNonDirtyValue over this value.
                IsInitialized = true;
            }
        }

        public bool BooleanValue
        {
            get
            {
                if (!IsInitialized)
                {
                    ReloadNonDirtyValue();
                }

                // With no stored value, the default is unboxed to bool, so at that point the
                // default has to be a non-null bool.
                return _settingValue ?? (bool)DefaultValue;
            }
        }
    }
}
