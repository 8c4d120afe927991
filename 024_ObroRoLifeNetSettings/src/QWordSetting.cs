/*
 * Holds a 64-bit integer setting stored as a registry QWord value, with a nullable cached value
 * that falls back to the default when unset.
 */
using System.Globalization;

using Microsoft.Win32;

namespace ObroRo.LifeNetSettings
{
    using ObroRo.LifeNetSettings.ConfigurationBag;

    internal class QWordSetting : Setting
    {
        private long? _settingValue;

        public QWordSetting(SettingsBag settingsBag, string key, long? defaultValue, bool isEncrypted = false)
            : base(settingsBag, key, defaultValue, isEncrypted, RegistryValueKind.QWord)
        {
        }

        public override object Value
        {
            get
            {
                return _settingValue ?? DefaultValue;
            }
            // Unencrypted input is unboxed directly, so it must be a boxed long or null. Encrypted
            // input may be a long or a string. A string is parsed with invariant culture, so
            // "12345" becomes 12345. Any other input, or text that fails to parse such as "abc",
            // becomes the default.
            internal set
            {
                if (IsEncrypted == false)
                {
                    _settingValue = (long?)value;
                }
                else if (value != null && value.GetType() == typeof(long))
                {
                    _settingValue = (long?)value;
                }
                else
                {
                    string t = value as string;
                    if (t != null)
                    {
                        long val;
                        if (long.TryParse(t, NumberStyles.Integer, CultureInfo.InvariantCulture, out val))
                        {
                            _settingValue = val;
                        }
                        else
                        {
                            _settingValue = (long)DefaultValue;
                        }
                    }
                    else
                    {
                        _settingValue = (long)DefaultValue;
                    }
                }

                // Setting the initialized flag here stops QWordValue from reloading over the value
                // just assigned.
                IsDirty = true;
                IsInitialized = true;
            }
        }

        public long QWordValue
        {
            get
            {
                // Loads lazily, so the first read before any assignment fetches the stored value.
                if (IsInitialized == false)
                {
                    ReloadNonDirtyValue();
                }

                return _settingValue ?? (long)DefaultValue;
            }
        }
    }
}
