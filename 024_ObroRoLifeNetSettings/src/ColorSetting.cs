/*
 * Holds one color value of a settings bag as a nullable Color and gives it to the base as an OLE
 * color integer, with the DWord registry kind. Writes accept a Color or an OLE integer and mark
 * the setting dirty and initialized. ColorValue loads from storage on first read if nothing was
 * set, and uses the default when no value is held.
 */
using System;
using System.Drawing;
using System.Globalization;
using Microsoft.Win32;
using ObroRo.LifeNetSettings.ConfigurationBag;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings
{
    internal class ColorSetting : Setting
    {
        private Color? _settingValue;

        public ColorSetting(SettingsBag ownerEntity, string key, Color? defaultValue, bool isEncrypted = false)
            : base(ownerEntity, key, defaultValue, isEncrypted, RegistryValueKind.DWord)
        {
        }

        public override object Value
        {
            get
            {
                var c = _settingValue ?? DefaultValue;
                // ToOle packs the color as 0x00BBGGRR, so RGB(0,185,0) becomes 185 << 8 = 47360.
                return ColorTranslator.ToOle((Color)c);
            }

            internal set
            {
                if (!IsEncrypted)
                {
                    // Unencrypted input of any other type, or null, leaves the held value as it
                    // was, yet the flags below are still set.
                    if (value != null)
                    {
                        switch (value.GetType().Name)
                        {
                            case "Int32":
                                _settingValue = ColorTranslator.FromOle((int)value);
                                break;
                            case "Color":
                                _settingValue = (Color)value;
                                break;
                        }
                    }
                }
                else
                {
                    // An encrypted value may come back as another type, such as a string. Anything
                    // that is not a Color is converted with the invariant culture before FromOle,
                    // so "47360" yields RGB(0,185,0).
                    switch (value.GetType().Name)
                    {
                        case "Color":
                            _settingValue = (Color)value;
                            break;
                        default:
                            _settingValue = ColorTranslator.FromOle(Convert.ToInt32(value, CultureInfo.InvariantCulture));
                            break;
                    }
                }

                IsDirty = true;
                IsInitialized = true;
            }
        }

        public Color ColorValue
        {
            get
            {
                if (!IsInitialized)
                {
                    ReloadNonDirtyValue();
                }

                var val = _settingValue == null ? DefaultValue : _settingValue;
                return (Color)val;
            }
        }
    }
}
