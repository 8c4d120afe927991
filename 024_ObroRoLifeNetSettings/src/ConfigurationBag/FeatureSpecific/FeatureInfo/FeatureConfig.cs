/*
 * Gathers product and feature information for one registry branch, each item backed by a typed
 * setting registered in the constructor. It covers serial number, feature key, version, language,
 * install and help paths, and several feature flags. The product name is chosen once, from
 * whichever well-known branch this bag sits under. The case XML version is fixed from the running
 * product's major and minor numbers. Derived values such as Version, FeatureKeyInfo and
 * ResourcesFolder are computed from the stored settings when they are read.
 */
using System;
using System.IO;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.FeatureInfo.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Resources;
using ObroRo.LifeNetSettings.Storage;
using Common.FeatureKey;
using Common.FeatureKey.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.FeatureInfo
{
    internal class FeatureConfig : SettingsBag, IFeature
    {
        #region Defaults

        /// <summary>
        /// Starting values for the settings below; the serial number and feature key both start as
        /// "demo", and all three flags start as false.
        /// </summary>
        private static class FeatureConfigDefaults
        {
            public const string SerialNumber = "demo";
            public const string FeatureKey = "demo";
            public const int Language = 1033;
            public const bool SqlServerInstalled = false;
            public const bool TrueCPRPhysioOnlyViewEnabled = false;
            public const bool RosettaViewEnabled = false;
        }

        #endregion

        #region Fields

        private readonly StringSetting _serialNumber;
        private readonly StringSetting _features;
        private readonly StringSetting _version;
        private readonly DWordSetting _language;
        private readonly StringSetting _installDir;
        private readonly StringSetting _helpFilePath;
        private readonly BooleanSetting _sqlServerInstalled;
        private readonly BooleanSetting _trueCPRPhysioOnlyViewEnabled;
        private readonly BooleanSetting _rosettaViewEnabled;
        /// <summary>
        /// Parsed form of the stored version text, created on the first read of Version and reused
        /// afterwards.
        /// </summary>
        private IVersion _versionInfo;

        #endregion

        #region Ctors

        public FeatureConfig(SettingsBag owner, RootKeys rootKey, string branch)
            : base(owner, rootKey, branch)
        {
            // Branches are tested in this order and the first match wins; a branch that matches
            // none gets the unknown product name, which is not localized.
            if (IsWellKnownBranch(SettingLocation.DTExpress))
            {
                ProductName = LocalizableStrings.ProductNameDTExpress;
            }
            else if (IsWellKnownBranch(SettingLocation.CodeStatReviewer))
            {
                ProductName = LocalizableStrings.ProductNameCodeStat;
            }
            else if (IsWellKnownBranch(SettingLocation.Sdk))
            {
                ProductName = LocalizableStrings.ProductNameSdk;
            }
            else
            {
                ProductName = NonLocalizableStrings.ProductNameUnknown;
            }
            CaseXMLVersion = new VersionInfo(ProductInfo.ProductVersion.Major, ProductInfo.ProductVersion.Minor);

            AddSettingToBag(_serialNumber = new StringSetting(this, RegKeyValueNames.SerialNumber, FeatureConfigDefaults.SerialNumber));
            AddSettingToBag(_features = new StringSetting(this, RegKeyValueNames.Features, FeatureConfigDefaults.FeatureKey));
            // The default version text is the running product version with all four fields, so
            // when nothing else is stored the parsed Version has the same four numbers.
            AddSettingToBag(_version = new StringSetting(this, RegKeyValueNames.Version, ProductInfo.ProductVersion.ToString(4)));
            //Localization
            AddSettingToBag(_language = new DWordSetting(this, RegKeyValueNames.Language, FeatureConfigDefaults.Language));

            // MandatoryStringSetting has a null default and throws ConfigurationErrorsException
            // when SetNonDirtyValue receives a null or empty value; the help path below follows
            // the same rule.
            AddSettingToBag(_installDir = new MandatoryStringSetting(this, RegKeyValueNames.InstallDir, null));
            AddSettingToBag(_sqlServerInstalled = new BooleanSetting(this, RegKeyValueNames.SqlServerInstalled, FeatureConfigDefaults.SqlServerInstalled));
            AddSettingToBag(_helpFilePath = new MandatoryStringSetting(this, RegKeyValueNames.Help, null));
            AddSettingToBag(_trueCPRPhysioOnlyViewEnabled = new BooleanSetting(this, RegKeyValueNames.TrueCPRPhysioOnlyViewEnabled, FeatureConfigDefaults.TrueCPRPhysioOnlyViewEnabled));
            AddSettingToBag(_rosettaViewEnabled = new BooleanSetting(this, RegKeyValueNames.RosettaViewEnabled, FeatureConfigDefaults.RosettaViewEnabled));
        }

        #endregion

        #region IFeature members

        public bool SqlServerInstalled
        {
            get
            {
                return _sqlServerInstalled.BooleanValue;
            }
            set
            {
                _sqlServerInstalled.Value = value;
            }
        }

        public string SerialNumber
        {
            get
            {
                return _serialNumber.StringValue;
            }
            set
            {
                _serialNumber.Value = value;
            }
        }

        public string FeatureKey
        {
            get
            {
                return _features.StringValue;
            }
            set
            {
                _features.Value = value;
            }
        }

        public IVersion Version
        {
            get
            {
                // Parsed once and cached, so text loaded into the version setting after the first
                // read is not reflected; VersionInfo throws ArgumentNullException for null or
                // empty text and FormatException for a non-numeric part.
                return _versionInfo ?? (_versionInfo = new VersionInfo(_version.StringValue));
            }
        }

        public int Language
        {
            get
            {
                return _language.DWordValue;
            }
        }

        public IFeatureKeyInfo FeatureKeyInfo
        {
            get
            {
                // A new parser and result are made on every read from the current serial number
                // and feature key, so changes to either show up immediately.
                return new FeatureKeyParser().Parse(SerialNumber, FeatureKey);
            }
        }

        public IVersion CaseXMLVersion
        {
            get;
            private set;
        }

        public string InstallDir
        {
            get
            {
                return _installDir.StringValue;
            }
            set
            {
                _installDir.Value = value;
            }
        }

        public string ResourcesFolder
        {
            // For an install directory of C:\Tool this gives C:\Tool\Resources; Path.Combine
            // throws ArgumentNullException when InstallDir is null.
            get { return Path.Combine(InstallDir, "Resources"); }
        }

        public string HelpFilePath
        {
            get { return _helpFilePath.StringValue; }
        }

        public bool TrueCPRPhysioOnlyViewEnabled
        {
            get
            {
                return _trueCPRPhysioOnlyViewEnabled.BooleanValue;
            }
            set
            {
                _trueCPRPhysioOnlyViewEnabled.Value = value;
            }
        }

        public bool RosettaViewEnabled
        {
            get
            {
                return _rosettaViewEnabled.BooleanValue;
            }
            set
            {
                _rosettaViewEnabled.Value = value;
            }
        }

        public string ProductName
        {
            get;
            private set;
        }

        public string ConverterSchemasPath
        {
            get
            {
                // Not stored in this bag; the value is taken from PathValues.
                return PathValues.ConverterSchemasPath;
            }
        }

        #endregion
    }
}
