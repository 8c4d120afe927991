/*
 * Stores a date and time in the registry as a QWORD holding the bit pattern of its OLE Automation
 * date double, and converts between that raw form and DateTime.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Microsoft.Win32;
using ObroRo.LifeNetSettings.ConfigurationBag;

namespace ObroRo.LifeNetSettings
{
    internal class DateTimeSetting : Setting
    {
        private DateTime? _settingValue;

        internal DateTimeSetting(SettingsBag ownerEntity, string key, DateTime? defaultValue, bool isEncrypted = false)
            : base(ownerEntity, key, defaultValue, isEncrypted, RegistryValueKind.QWord)
        { }

        internal DateTimeSetting(SettingsBag ownerEntity, string key, DateTime value, DateTime? defaultValue, bool isEncrypted = false)
            : this(ownerEntity, key, defaultValue, isEncrypted)
        {
            _settingValue = value;
        }

        public override object Value
        {
            // Reading Value yields the raw Int64 to write: the current or default DateTime becomes
            // an OA date double whose bits are reinterpreted. For example, OA date 1.0 becomes
            // 4607182418800017408, and OA date 0.0 becomes 0.
            get { return BitConverter.DoubleToInt64Bits((_settingValue ?? (DateTime)DefaultValue).ToOADate()); }
            internal set
            {
                if (!IsEncrypted)
                {
                    // Unencrypted values arrive either as the Int64 read back from a QWORD or as a
                    // DateTime assigned by code. Any other type leaves the stored value unchanged
                    // but still marks the setting dirty and initialized.
                    if (value != null && value.GetType() == typeof(Int64))
                    {
                        var dbl = BitConverter.Int64BitsToDouble((Int64)value);
                        _settingValue = DateTime.FromOADate(dbl);
                    }
                    else if (value != null && value.GetType() == typeof(DateTime))
                    {
                        _settingValue = (DateTime)value;
                    }
                }
                else
                {
                    if (value != null && value.GetType() == typeof(DateTime))
                    {
                        _settingValue = (DateTime)value;
                    }
                    else if (value != null)
                    {
                        // Encrypted values can arrive as other types, so they are converted to
                        // Int64 with the invariant culture before the bits are turned back into an
                        // OA date.
                        var int64Value = Convert.ToInt64(value, CultureInfo.InvariantCulture);
                        var dblVal = BitConverter.Int64BitsToDouble(int64Value);
                        _settingValue = DateTime.FromOADate(dblVal);
                    }
                }

                IsDirty = true;
                IsInitialized = true;
            }
        }

        public DateTime DateTimeValue
        {
            get
            {
                // The first read loads from storage unless a value was already assigned, because
                // the setter marks the setting initialized.
                if (!IsInitialized)
                {
                    ReloadNonDirtyValue();
                }
                return _settingValue ?? (DateTime)DefaultValue;
            }
        }
    }
}
