using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using ObroRo.LifeNetSettings.Resources;

namespace ObroRo.LifeNetSettings.Storage
{
    /// <summary>
    /// Low level access to the registry for settings and bags. Failures of the registry are
    /// reported as ConfigurationErrorsException with the original exception inside.
    /// Encrypted settings are kept as REG_SZ holding the base64 of the DPAPI-protected text of
    /// the value.
    /// </summary>
    internal static class RegistryHelper
    {
        /// <summary>
        /// Reads the setting's value (null when the key or value is missing) and hands it to
        /// SetNonDirtyValue, so the setting falls back to its default for a missing value.
        /// </summary>
        public static void LoadSetting(RootKeys rootKey, string branch, Setting setting)
        {
            var value = ReadValue(rootKey, branch, setting.Key);
            if (setting.IsEncrypted && value != null)
            {
                value = Decrypt(rootKey, (string)value);
            }

            setting.SetNonDirtyValue(value);
        }

        /// <summary>
        /// Writes the setting's value with its value kind, creating the branch when needed. A null
        /// value removes the registry value. The setting is clean afterwards.
        /// </summary>
        public static void SaveSetting(RootKeys rootKey, string branch, Setting setting)
        {
            var value = setting.Value;
            try
            {
                using (var key = GetRootKey(rootKey).CreateSubKey(branch))
                {
                    if (key == null)
                    {
                        throw new ConfigurationErrorsException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.RegistryKeyCannotBeCreated, rootKey.ToStringRepresentation() + branch));
                    }

                    if (value == null)
                    {
                        key.DeleteValue(setting.Key, false);
                    }
                    else if (setting.IsEncrypted)
                    {
                        key.SetValue(setting.Key, Encrypt(rootKey, Convert.ToString(value, CultureInfo.InvariantCulture)), RegistryValueKind.String);
                    }
                    else
                    {
                        key.SetValue(setting.Key, value, setting.ValueKind);
                    }
                }
            }
            catch (Exception ex) when (!(ex is ConfigurationErrorsException))
            {
                throw new ConfigurationErrorsException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.SettingCannotBeSavedToRegistry, setting.Key, rootKey.ToStringRepresentation() + branch), ex);
            }

            setting.IsDirty = false;
            setting.IsInitialized = true;
        }

        /// <summary>
        /// Returns the raw value, or null when the key or the value does not exist.
        /// </summary>
        public static object ReadValue(RootKeys rootKey, string branch, string valueName)
        {
            using (var key = OpenKey(rootKey, branch))
            {
                return key == null ? null : key.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
            }
        }

        public static RegistryValueKind GetValueKind(RootKeys rootKey, string branch, string valueName)
        {
            using (var key = OpenKey(rootKey, branch))
            {
                return key == null ? RegistryValueKind.Unknown : key.GetValueKind(valueName);
            }
        }

        /// <summary>
        /// Names of the values in the branch; empty when the branch does not exist.
        /// </summary>
        public static IList<string> ListValues(RootKeys rootKey, string branch)
        {
            try
            {
                using (var key = OpenKey(rootKey, branch))
                {
                    return key == null ? new string[0] : key.GetValueNames();
                }
            }
            catch (Exception ex) when (!(ex is ConfigurationErrorsException))
            {
                throw new ConfigurationErrorsException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.RegistryValueCannotBeEnumerated, rootKey.ToStringRepresentation() + branch), ex);
            }
        }

        /// <summary>
        /// Names of the subkeys of the branch; empty when the branch does not exist.
        /// </summary>
        public static IList<string> ListSubkeys(RootKeys rootKey, string branch)
        {
            try
            {
                using (var key = OpenKey(rootKey, branch))
                {
                    return key == null ? new string[0] : key.GetSubKeyNames();
                }
            }
            catch (Exception ex) when (!(ex is ConfigurationErrorsException))
            {
                throw new ConfigurationErrorsException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.CannotListSubkeysForKey, rootKey.ToStringRepresentation() + branch), ex);
            }
        }

        public static bool IsKeyExist(RootKeys rootKey, string branch)
        {
            using (var key = OpenKey(rootKey, branch))
            {
                return key != null;
            }
        }

        /// <summary>
        /// True when the key exists and can be opened for reading. A key that may not be read
        /// throws ConfigurationErrorsException with the SecurityException inside.
        /// </summary>
        public static bool IsKeyAvailable(RootKeys rootKey, string branch)
        {
            return IsKeyExist(rootKey, branch);
        }

        public static void DeleteSubKeyTree(RootKeys rootKey, string branch)
        {
            try
            {
                GetRootKey(rootKey).DeleteSubKeyTree(branch, false);
            }
            catch (Exception ex)
            {
                throw new ConfigurationErrorsException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.RegistryKeyCannotBeDeleted, rootKey.ToStringRepresentation() + branch), ex);
            }
        }

        private static RegistryKey OpenKey(RootKeys rootKey, string branch)
        {
            try
            {
                return GetRootKey(rootKey).OpenSubKey(branch, false);
            }
            catch (Exception ex)
            {
                throw new ConfigurationErrorsException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.RegistryKeyCannotBeOpened, rootKey.ToStringRepresentation() + branch), ex);
            }
        }

        private static RegistryKey GetRootKey(RootKeys rootKey)
        {
            switch (rootKey)
            {
                case RootKeys.ClassesRoot:
                    return Registry.ClassesRoot;
                case RootKeys.CurrentUser:
                    return Registry.CurrentUser;
                case RootKeys.LocalMachine:
                    return Registry.LocalMachine;
                default:
                    throw new ArgumentOutOfRangeException("rootKey");
            }
        }

        /// <summary>
        /// Machine-wide branches are protected for the machine, the others for the current user.
        /// </summary>
        private static DataProtectionScope GetScope(RootKeys rootKey)
        {
            return rootKey == RootKeys.LocalMachine ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser;
        }

        private static string Encrypt(RootKeys rootKey, string plainText)
        {
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(plainText), null, GetScope(rootKey)));
        }

        private static string Decrypt(RootKeys rootKey, string cipherText)
        {
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(cipherText), null, GetScope(rootKey)));
        }
    }
}
