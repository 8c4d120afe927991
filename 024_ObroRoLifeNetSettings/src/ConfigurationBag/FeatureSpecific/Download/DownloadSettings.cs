/*
 * Maps a fixed set of download-related registry values onto typed properties. Each property is
 * backed by a DWordSetting that the constructor creates with its default and registers with the
 * bag. Numeric properties pass the stored integer through unchanged. Three flags are exposed as
 * bools: any nonzero stored value reads as true, and a write stores exactly 1 or 0.
 * ClockUpdateEnabled and UseConversionPercent default to 1 but are exposed as raw integers, so
 * callers see whatever number is stored.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Download.Abstract;
using ObroRo.LifeNetSettings.Storage;
using ObroRo.LifeNetSettings.Resources;
using ObroRo.LifeNetSettings.Const;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Download
{
    internal class DownloadSettings : SettingsBag, IDownloadSettings
    {       
        #region Defaults

        //Default values for download
        private static class DownloadSettingsDefaults
        {
            public const int LN3ProgressTimeoutSeconds = 60;
            public const int LN3TimeSyncMaxLag = 5000;
            public const int StopSerialBaudUpshift = 0;
            public const int MaxSizeNonReport = 262144;
            public const int MinMarginReports = 524288;
            public const int ReportSizeMultiple = 2;
            public const int SplitFileTransfer = 60;
            public const int UseConversionPercent = 1;
            public const int ClockUpdateEnabled = 1;
            public const int ExtendedTimeout = 0;
            public const int ExtendedTimeoutValue = 100;
            public const int HiddenDirectoryScheme = 0;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Each field holds the same setting object that is passed to AddSettingToBag, so property
        /// reads and writes act on the instance the bag holds.
        /// </summary>
        private readonly DWordSetting _ln3ProgressTimeoutSeconds;
        private readonly DWordSetting _ln3TimeSyncMaxLag;
        private readonly DWordSetting _stopSerialBaudUpshift;
        private readonly DWordSetting _extendedTimeout;
        private readonly DWordSetting _maxSizeNonReport;
        private readonly DWordSetting _minMarginReports;
        private readonly DWordSetting _reportSizeMultiple;
        private readonly DWordSetting _splitFileTransfer;
        private readonly DWordSetting _useConversionPercent;
        private readonly DWordSetting _clockUpdateEnabled;
        private readonly DWordSetting _extendedTimeoutValue;
        private readonly DWordSetting _hiddenDirectorySchema;

        #endregion

        #region Ctors

        /// <summary>
        /// All twelve settings are created and registered here; no setting is added anywhere else
        /// in this class.
        /// </summary>
        internal DownloadSettings(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            // Each line assigns the field and registers the setting in one step, keyed by its
            // RegKeyValueNames entry and seeded with the matching default; a setting left out of
            // AddSettingToBag would still work through its property but would not be part of the
            // bag.
            AddSettingToBag(_ln3ProgressTimeoutSeconds = new DWordSetting(this, RegKeyValueNames.LN3ProgressTimeoutSeconds, DownloadSettingsDefaults.LN3ProgressTimeoutSeconds));
            AddSettingToBag(_ln3TimeSyncMaxLag = new DWordSetting(this, RegKeyValueNames.LN3TimeSyncMaxLag, DownloadSettingsDefaults.LN3TimeSyncMaxLag));
            AddSettingToBag(_stopSerialBaudUpshift = new DWordSetting(this, RegKeyValueNames.StopSerialBaudUpshift, DownloadSettingsDefaults.StopSerialBaudUpshift));
            AddSettingToBag(_extendedTimeout = new DWordSetting(this, RegKeyValueNames.ExtendedTimeout, DownloadSettingsDefaults.ExtendedTimeout));
            AddSettingToBag(_maxSizeNonReport = new DWordSetting(this, RegKeyValueNames.MaxSizeNonReport, DownloadSettingsDefaults.MaxSizeNonReport));
            AddSettingToBag(_minMarginReports = new DWordSetting(this, RegKeyValueNames.MinMarginReports, DownloadSettingsDefaults.MinMarginReports));
            AddSettingToBag(_reportSizeMultiple = new DWordSetting(this, RegKeyValueNames.ReportSizeMultiple, DownloadSettingsDefaults.ReportSizeMultiple));
            AddSettingToBag(_splitFileTransfer = new DWordSetting(this, RegKeyValueNames.SplitFileTransfer, DownloadSettingsDefaults.SplitFileTransfer));
            AddSettingToBag(_useConversionPercent = new DWordSetting(this, RegKeyValueNames.UseConversionPercent, DownloadSettingsDefaults.UseConversionPercent));
            AddSettingToBag(_clockUpdateEnabled = new DWordSetting(this, RegKeyValueNames.ClockUpdateEnabled, DownloadSettingsDefaults.ClockUpdateEnabled));
            AddSettingToBag(_extendedTimeoutValue = new DWordSetting(this, RegKeyValueNames.ExtendedTimeoutValue, DownloadSettingsDefaults.ExtendedTimeoutValue));
            AddSettingToBag(_hiddenDirectorySchema = new DWordSetting(this, RegKeyValueNames.HiddenDirectoryScheme, DownloadSettingsDefaults.HiddenDirectoryScheme));
        }

        #endregion

        #region IDownloadSettings members

        public int LN3ProgressTimeoutSeconds
        {
            get
            {
                return _ln3ProgressTimeoutSeconds.DWordValue;
            }
            set
            {
                _ln3ProgressTimeoutSeconds.Value = value;
            }
        }

        public int LN3TimeSyncMaxLag
        {
            get
            {
                return _ln3TimeSyncMaxLag.DWordValue;
            }
            set
            {
                _ln3TimeSyncMaxLag.Value = value;
            }
        }

        /// <summary>
        /// A stored 0 reads as false and any other value, such as 2, as true; assigning true writes
        /// 1, so a stored 2 becomes 1 after a read followed by a write.
        /// </summary>
        public bool StopSerialBaudUpshift
        {
            get
            {
                return _stopSerialBaudUpshift.DWordValue == 0 ? false : true;
            }
            set
            {
                _stopSerialBaudUpshift.Value = value ? 1 : 0;
            }
        }

        public bool IsExtendedTimeoutUsed
        {
            get
            {
                return _extendedTimeout.DWordValue == 0 ? false : true; ;
            }
            set
            {
                // Uses the same 0/nonzero mapping; ExtendedTimeoutValue is stored separately and
                // keeps its number when this flag is set to false.
                _extendedTimeout.Value = value ? 1 : 0;
            }
        }

        /// <summary>
        /// MaxSizeNonReport, MinMarginReports and ReportSizeMultiple are plain integers with no
        /// range check here; zero or a negative assignment is stored as given.
        /// </summary>
        public int MaxSizeNonReport
        {
            get
            {
                return _maxSizeNonReport.DWordValue;
            }
            set
            {
                _maxSizeNonReport.Value = value;
            }
        }

        public int MinMarginReports
        {
            get
            {
                return _minMarginReports.DWordValue;
            }
            set
            {
                _minMarginReports.Value = value;
            }
        }

        public int ReportSizeMultiple
        {
            get
            {
                return _reportSizeMultiple.DWordValue;
            }
            set
            {
                _reportSizeMultiple.Value = value;
            }
        }

        public int SplitFileTransfer
        {
            get
            {
                return _splitFileTransfer.DWordValue;
            }
            set
            {
                _splitFileTransfer.Value = value;
            }
        }

        public int UseConversionPercent
        {
            get
            {
                return _useConversionPercent.DWordValue;
            }
            set
            {
                _useConversionPercent.Value = value;
            }
        }

        /// <summary>
        /// Exposed as an int rather than a bool, so any stored number, not only 0 or 1, reaches the
        /// caller.
        /// </summary>
        public int ClockUpdateEnabled
        {
            get
            {
                return _clockUpdateEnabled.DWordValue;
            }
            set
            {
                _clockUpdateEnabled.Value = value;
            }
        }

        public int ExtendedTimeoutValue
        {
            get
            {
                return _extendedTimeoutValue.DWordValue;
            }
            set
            {
                _extendedTimeoutValue.Value = value;
            }
        }
        /// <summary>
        /// Backed by the HiddenDirectoryScheme value; any nonzero value reads as enabled, and a
        /// write stores 1 or 0.
        /// </summary>
        public bool HiddenDirectorySchemaEnabled
        {
            get
            {
                return _hiddenDirectorySchema.DWordValue == 0 ? false : true; ;
            }
            set
            {
                _hiddenDirectorySchema.Value = value ? 1 : 0;
            }
        }

        #endregion
    }
}
