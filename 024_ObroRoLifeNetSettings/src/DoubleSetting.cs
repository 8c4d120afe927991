/*
 * Keeps a nullable double that is stored as a registry string in invariant format. The Value
 * setter takes doubles, or anything Convert can turn into one, and marks the setting dirty and
 * initialized. DoubleValue loads from storage on its first read and falls back to the default when
 * no value is set.
 */
using System;
using System.Globalization;
using Microsoft.Win32;
using ObroRo.LifeNetSettings.ConfigurationBag;

namespace ObroRo.LifeNetSettings
{
    internal class DoubleSetting : Setting
    {
        public DoubleSetting(SettingsBag ownerEntity, string key, double? defaultValue, bool isEncrypted = false)
            : base(ownerEntity, key, defaultValue, isEncrypted, RegistryValueKind.String)
        {
        }

        private double? _settingValue;

        public override object Value
        {
            get
            {
                return _settingValue == null
                    ? null
                    : _settingValue.Value.ToString(CultureInfo.InvariantCulture);
            }
            internal set
            {
                // Null and the empty string both clear the value, so the default applies on the
                // next DoubleValue read.
                if (value == null || (value is string && string.IsNullOrEmpty((string)value)))
                {
                    _settingValue = null;
                }
                else if (value.GetType() == typeof (double?) ||
                    value.GetType() == typeof (double))
                {
                    _settingValue = (double?) value;
                }
                else
                {
                    // Other input, such as the string "2.5", is converted with the invariant
                    // culture and gives 2.5 on every locale.
                    _settingValue = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }

                IsDirty = true;
                IsInitialized = true;
            }
        }

        public double DoubleValue
        {
            get
            {
                if (!IsInitialized)
                {
                    ReloadNonDirtyValue();
                }

                return _settingValue ?? (double)DefaultValue;
            }
        }
    }
}
