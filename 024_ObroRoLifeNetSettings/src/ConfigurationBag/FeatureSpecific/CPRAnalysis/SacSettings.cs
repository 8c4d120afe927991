/*
 * Exposes six CPR analysis thresholds as typed properties. The constructor registers each one with
 * this bag as a setting object, under its registry value name and default. Getters read the
 * setting's typed value and setters assign through Value, so the bag's shared storage does the
 * loading and saving. One threshold is kept as a double but offered as a float.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis
{
    /// <summary>
    /// Thresholds of the statistical analysis of compressions (SAC). Times in seconds are stored
    /// as strings with the invariant culture, counts as DWORDs.
    /// </summary>
    internal class SacSettings : SettingsBag, ISacSettings
    {
        /// <summary>
        /// These are the fallbacks for absent values: the two int defaults feed DWORD settings and
        /// the four doubles feed DoubleSettings.
        /// </summary>
        private static class SacSettingsDefaults
        {
            public const double CPRPauseThresholdSec = 10;
            public const double CompressionPauseThresholdSec = 2;
            public const double MinimumTimeInterval = 10;
            public const int MinimumTimeIntervalVentilation = 10;
            public const int MinimumCompressions = 5;
            public const double CompressionsBoundaryOffsetTime = 1.5;
        }

        private readonly DoubleSetting _cprPauseThreshold;
        private readonly DoubleSetting _compressionPauseThreshold;
        private readonly DoubleSetting _minimumTimeInterval;
        private readonly DWordSetting _minimumTimeIntervalVentilation;
        private readonly DWordSetting _minimumCompressions;
        private readonly DoubleSetting _compressionsBoundaryOffsetTime;

        internal SacSettings(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            // Each field is assigned inside its AddSettingToBag call, so every property reads the
            // same object that the bag manages.
            AddSettingToBag(_cprPauseThreshold = new DoubleSetting(this, RegKeyValueNames.SACPauseThreshold, SacSettingsDefaults.CPRPauseThresholdSec));
            AddSettingToBag(_compressionPauseThreshold = new DoubleSetting(this, RegKeyValueNames.SACCompressionPauseThreshold, SacSettingsDefaults.CompressionPauseThresholdSec));
            AddSettingToBag(_minimumTimeInterval = new DoubleSetting(this, RegKeyValueNames.SACMinimumTimeInterval, SacSettingsDefaults.MinimumTimeInterval));
            AddSettingToBag(_minimumTimeIntervalVentilation = new DWordSetting(this, RegKeyValueNames.SACMinimumTimeIntervalVentilation, SacSettingsDefaults.MinimumTimeIntervalVentilation));
            AddSettingToBag(_minimumCompressions = new DWordSetting(this, RegKeyValueNames.SACMinimumCompressions, SacSettingsDefaults.MinimumCompressions));
            // This offset is kept under the CPRPeriodInterval value name, not a SAC-prefixed name
            // like the other five.
            AddSettingToBag(_compressionsBoundaryOffsetTime = new DoubleSetting(this, RegKeyValueNames.CPRPeriodInterval, SacSettingsDefaults.CompressionsBoundaryOffsetTime));
        }

        public double CPRPauseThresholdSec
        {
            get { return _cprPauseThreshold.DoubleValue; }
            set { _cprPauseThreshold.Value = value; }
        }

        public double CompressionPauseThresholdSec
        {
            get { return _compressionPauseThreshold.DoubleValue; }
            set { _compressionPauseThreshold.Value = value; }
        }

        public double MinimumTimeInterval
        {
            get { return _minimumTimeInterval.DoubleValue; }
            set { _minimumTimeInterval.Value = value; }
        }

        public int MinimumTimeIntervalVentilation
        {
            get { return _minimumTimeIntervalVentilation.DWordValue; }
            set { _minimumTimeIntervalVentilation.Value = value; }
        }

        public int MinimumCompressions
        {
            get { return _minimumCompressions.DWordValue; }
            set { _minimumCompressions.Value = value; }
        }

        public float CompressionsBoundaryOffsetTime
        {
            // The value is narrowed to float on read. The default 1.5 survives exactly, but a
            // stored 0.1 becomes the nearest float, about 0.100000001 once widened again.
            get { return (float)_compressionsBoundaryOffsetTime.DoubleValue; }
            // Widening a float to a double is exact, so the value written is exactly the float the
            // caller passed.
            set { _compressionsBoundaryOffsetTime.Value = (double)value; }
        }
    }
}
