/*
 * Tests for the registry-backed settings read through ConfigurationManager for an application
 * context. Each test sets values, saves, reloads and compares. Where storage matters, the test
 * reads the raw registry value with the helpers, which open branches under CurrentUser or
 * LocalMachine. Values a test depends on are deleted before reading, and values it writes are
 * deleted in a finally block, so the tests do not depend on earlier runs.
 */
using System;
using Common.FeatureKey.Abstract;
using Microsoft.Win32;
using ObroRo.LifeNetSettings.Abstract;
using Xunit;
using ConfigurationManager = ObroRo.LifeNetSettings.ConfigurationManager;

namespace ObroRo.Tests
{
    /// <summary>
    /// Settings (024) live in the registry, which Mono keeps in files. Each test removes the values
    /// it reads before it reads them, and the values it writes afterwards.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// The branch holding settings for this version. Application-specific subkeys such as
        /// UnknownApp hang beneath it.
        /// </summary>
        private const string VersionBranch = @"SOFTWARE\ObroRo\Resuscitation Suite\10.1";
        /// <summary>
        /// The UnknownApp branch holds the values read for ApplicationContext.Unknown.
        /// </summary>
        private const string UnknownAppBranch = VersionBranch + @"\UnknownApp";

        /// <summary>
        /// The key is opened writable. If the branch is missing, key is null and nothing is
        /// deleted. DeleteValue with false does not throw when a value is absent.
        /// </summary>
        private static void DeleteValues(RegistryKey root, string branch, params string[] names)
        {
            using (var key = root.OpenSubKey(branch, true))
            {
                foreach (var name in names)
                {
                    key?.DeleteValue(name, false);
                }
            }
        }

        /// <summary>
        /// Returns null when either the branch or the value is missing.
        /// </summary>
        private static object ReadValue(RegistryKey root, string branch, string name)
        {
            using (var key = root.OpenSubKey(branch))
            {
                return key?.GetValue(name);
            }
        }

        [Fact]
        public void ValueSetAndSavedIsReadBackAfterReload()
        {
            // Case report settings for the CodeStat context are stored per user, under
            // CurrentUser.
            const string caseReportsBranch = VersionBranch + @"\CodeStatReviewer\CaseReports";
            var configuration = new ConfigurationManager().GetConfiguration(ApplicationContext.CodeStat);
            var reports = configuration.FeatureSpecificSettings.CaseReportSettings;
            var saved = "receipt " + Guid.NewGuid();
            try
            {
                Assert.Equal(ApplicationContext.CodeStat, configuration.AppContext);

                reports.CallReceipt = saved;
                reports.Save();
                // This change is never saved, so Reload must bring back the saved receipt.
                reports.CallReceipt = "not saved";
                reports.Reload();

                Assert.Equal(saved, reports.CallReceipt);
                // Reading the raw value confirms the receipt is stored as plain text under its own
                // name.
                Assert.Equal(saved, ReadValue(Registry.CurrentUser, caseReportsBranch, "CallReceipt"));
            }
            finally
            {
                DeleteValues(Registry.CurrentUser, caseReportsBranch, "CallReceipt");
            }
        }

        [Fact]
        public void UnsetValuesGiveTheirDefaultsAndAMissingInstallDirIsReported()
        {
            // The LocalMachine values are removed so that the defaults below apply.
            DeleteValues(Registry.LocalMachine, UnknownAppBranch, "SerialNumber", "Features", "InstallDir");

            var feature = new ConfigurationManager().GetConfiguration(ApplicationContext.Unknown).FeatureSpecificSettings.FeatureInfo;

            // An unset key reads as "demo", and the key's validity trait is off.
            Assert.Equal("demo", feature.FeatureKey);
            Assert.False(feature.FeatureKeyInfo.IsEnabled(TraitTypeEnum.SpecialIsKeyValid));
            // InstallDir has no default. Reading it throws an error that names the missing value.
            var error = Assert.Throws<System.Configuration.ConfigurationErrorsException>(() => feature.InstallDir);
            Assert.Contains("InstallDir", error.Message);
        }

        [Fact]
        public void EncryptedValueRoundTripsAndIsNotStoredAsPlainText()
        {
            const string databaseBranch = UnknownAppBranch + @"\MasterDatabase";
            var database = new ConfigurationManager().GetConfiguration(ApplicationContext.Unknown).FeatureSpecificSettings.MasterDatabase;
            var password = "secret " + Guid.NewGuid();
            try
            {
                database.UserPassword = password;
                database.Save();
                database.UserPassword = "not saved";
                database.Reload();

                Assert.Equal(password, database.UserPassword);
                // The UserPassword property is stored under the registry name Password, in
                // LocalMachine.
                var stored = (string)ReadValue(Registry.LocalMachine, databaseBranch, "Password");
                Assert.False(string.IsNullOrEmpty(stored));
                // Because the random plain password begins with "secret", a stored value without
                // that word shows it was stored transformed, not as plain text.
                Assert.DoesNotContain("secret", stored);
            }
            finally
            {
                DeleteValues(Registry.LocalMachine, databaseBranch, "Password");
            }
        }

        [Fact]
        public void ExporterPresetKeepsItsEncryptedDataApartFromItsPlainData()
        {
            var presets = new ConfigurationManager().GetConfiguration(ApplicationContext.Unknown).FeatureSpecificSettings.ExporterPresetsSettings;
            var preset = presets.CreateNew("{00000000-0000-0000-0000-000000000001}");

            // The preset has separate plain and encrypted stores. A value put into the encrypted
            // store is absent from the plain one, which returns the given default "none".
            var plain = preset.GetStorage(false);
            var encrypted = preset.GetStorage(true);
            encrypted.PutStringValue("Password", "secret");

            Assert.True(encrypted.IsEncrypted);
            Assert.Equal("none", plain.GetStringValue("Password", "none"));
        }
    }
}
