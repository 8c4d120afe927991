/*
 * Holds the display and goal settings for CPR analysis in a settings bag. For each compression
 * measure there is a visible flag, a gauge flag, a goal flag and a min/max goal pair. There are
 * also visibility and gauge flags for the sternum-height measures. Every setting is created and
 * registered in the constructor. Two constructor flags are kept only in fields, not in storage,
 * and they gate some getters. One flag covers all eight sternum-height getters, the other covers
 * the recoil visible and gauge getters. The compression-depth goal can be replaced by the constant
 * defaults through the device-goal flag. The nested bounds helper is built only on first access.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis
{
    internal class TrueCprConfigurationSettings : SettingsBag, ITrueCprConfigurationSettings
    {
        /// <summary>
        /// The constructor takes its numeric defaults from here, and the CompressionDepthMin and
        /// CompressionDepthMax getters return these values when device goals are on, so the stored
        /// default and the device-goal value stay the same.
        /// </summary>
        private static class TrueCprConfigurationDefaults
        {
            public const bool IsCompressionDepthVisible = true;
            public const bool IsCompressionDepthGaugeVisible = true;
            public const bool IsCompressionDepthGoalVisible = true;
            public const int CompressionDepthMin = 500;
            public const int CompressionDepthMax = 600;
            public const bool IsCompressionDepthUsesDeviceConfigurationGoals = false;
            public const bool IsCompressionDepthPercentageInTargetVisible = true;
            public const bool IsCompressionDepthPercentageInTargetGaugeVisible = true;
            public const bool IsCompressionDepthPercentageInTargetGoalVisible = false;
            public const int CompressionDepthPercentageInTargetMin = 90;
            public const int CompressionDepthPercentageInTargetMax = 100;
            public const bool IsCompressionsWithFullRecoilVisible = true;
            public const bool IsCompressionsWithFullRecoilGaugeVisible = true;
            public const bool IsCompressionsWithFullRecoilGoalVisible = false;
            public const int CompressionsWithFullRecoilMin = 90;
            public const int CompressionsWithFullRecoilMax = 100;
            public const bool IsGoodCompressionsVisible = false;
            public const bool IsGoodCompressionsGaugeVisible = false;
            public const bool IsGoodCompressionsGoalVisible = false;
            public const int GoodCompressionsMin = 80;
            public const int GoodCompressionsMax = 100;
            public const bool IsAverageSternumHeightAtMaxRecoilHMethodVisible = false;
            public const bool IsAverageSternumHeightAtMaxRecoilHMethodGaugeVisible = false;
            public const bool IsAverageSternumHeightAtMaxRecoilXDimensionVisible = false;
            public const bool IsAverageSternumHeightAtMaxRecoilXDimensionGaugeVisible = false;
            public const bool IsCompressionDepthAsFractionOfSternumHeightHMethodVisible = false;
            public const bool IsCompressionDepthAsFractionOfSternumHeightHMethodGaugeVisible = false;
            public const bool IsCompressionDepthAsFractionOfSternumHeightXDimensionVisible = false;
            public const bool IsCompressionDepthAsFractionOfSternumHeightXDimensionGaugeVisible = false;
        }

        /// <summary>
        /// For each measure, the fields run as visible, gauge and goal flags, then the min and max
        /// goal values.
        /// </summary>
        private readonly BooleanSetting _isCompressionDepthVisible;
        private readonly BooleanSetting _isCompressionDepthGaugeVisible;
        private readonly BooleanSetting _isCompressionDepthGoalVisible;
        private readonly DWordSetting _compressionDepthMin;
        private readonly DWordSetting _compressionDepthMax;
        private readonly BooleanSetting _isCompressionDepthUsesDeviceConfigurationGoals;
        private readonly BooleanSetting _isCompressionDepthPercentageInTargetVisible;
        private readonly BooleanSetting _isCompressionDepthPercentageInTargetGaugeVisible;
        private readonly BooleanSetting _isCompressionDepthPercentageInTargetGoalVisible;
        private readonly DWordSetting _compressionDepthPercentageInTargetMin;
        private readonly DWordSetting _compressionDepthPercentageInTargetMax;
        private readonly BooleanSetting _isCompressionsWithFullRecoilVisible;
        private readonly BooleanSetting _isCompressionsWithFullRecoilGaugeVisible;
        private readonly BooleanSetting _isCompressionsWithFullRecoilGoalVisible;
        private readonly DWordSetting _compressionsWithFullRecoilMin;
        private readonly DWordSetting _compressionsWithFullRecoilMax;
        private readonly BooleanSetting _isGoodCompressionsVisible;
        private readonly BooleanSetting _isGoodCompressionsGaugeVisible;
        private readonly BooleanSetting _isGoodCompressionsGoalVisible;
        private readonly DWordSetting _goodCompressionsMin;
        private readonly DWordSetting _goodCompressionsMax;

        /// <summary>
        /// These eight flags are read only through getters that also require
        /// _trueCPRPhysioOnlyViewEnabled.
        /// </summary>
        private readonly BooleanSetting _isAverageSternumHeightAtMaxRecoilHMethodVisible;
        private readonly BooleanSetting _isAverageSternumHeightAtMaxRecoilHMethodGaugeVisible;
        private readonly BooleanSetting _isAverageSternumHeightAtMaxRecoilXDimensionVisible;
        private readonly BooleanSetting _isAverageSternumHeightAtMaxRecoilXDimensionGaugeVisible;
        private readonly BooleanSetting _isCompressionDepthAsFractionOfSternumHeightHMethodVisible;
        private readonly BooleanSetting _isCompressionDepthAsFractionOfSternumHeightHMethodGaugeVisible;
        private readonly BooleanSetting _isCompressionDepthAsFractionOfSternumHeightXDimensionVisible;
        private readonly BooleanSetting _isCompressionDepthAsFractionOfSternumHeightXDimensionGaugeVisible;

        /// <summary>
        /// This field is not readonly because the TrueCprConfigurationHelper getter fills it on
        /// first use. It stays null until then.
        /// </summary>
        private ITrueCprConfigurationHelper _trueCprConfigurationHelper;

        /// <summary>
        /// Both flags are fixed for the life of the instance and never written to storage. A getter
        /// they gate returns false whenever the flag is false, whatever value is stored.
        /// </summary>
        private readonly bool _trueCPRPhysioOnlyViewEnabled;
        private readonly bool _displayRecoilData;

        /// <summary>
        /// The two gating flags are plain arguments, not settings. Each setting is created with
        /// this bag as its parent and a name from RegKeyValueNames, and is then registered through
        /// AddSettingToBag. The plain visibility and goal flags use the measure names such as
        /// CompressionDepth and CompressionDepthGoal, while the gauge flags use the names ending in
        /// GaugeVisible.
        /// </summary>
        public TrueCprConfigurationSettings(SettingsBag owner, RootKeys rootKey, string location, bool trueCPRPhysioOnlyViewEnabled, bool displayRecoilData)
            : base(owner, rootKey, location)
        {
            _trueCPRPhysioOnlyViewEnabled = trueCPRPhysioOnlyViewEnabled;
            _displayRecoilData = displayRecoilData;

            AddSettingToBag(_isCompressionDepthVisible = new BooleanSetting(this, RegKeyValueNames.CompressionDepth, true));
            AddSettingToBag(_isCompressionDepthGaugeVisible = new BooleanSetting(this, RegKeyValueNames.CompressionDepthGaugeVisible, true));
            AddSettingToBag(_isCompressionDepthGoalVisible = new BooleanSetting(this, RegKeyValueNames.CompressionDepthGoal, true));
            AddSettingToBag(_compressionDepthMin = new DWordSetting(this, RegKeyValueNames.CompressionDepthMin, TrueCprConfigurationDefaults.CompressionDepthMin));
            AddSettingToBag(_compressionDepthMax = new DWordSetting(this, RegKeyValueNames.CompressionDepthMax, TrueCprConfigurationDefaults.CompressionDepthMax));
            // The default is false, so CompressionDepthMin and CompressionDepthMax return the
            // stored values until this flag is set.
            AddSettingToBag(_isCompressionDepthUsesDeviceConfigurationGoals = new BooleanSetting(this, RegKeyValueNames.CompressionDepthUsesDeviceConfigurationGoals, false));
            AddSettingToBag(_isCompressionDepthPercentageInTargetVisible = new BooleanSetting(this, RegKeyValueNames.CompressionDepthPercentageInTarget, true));
            AddSettingToBag(_isCompressionDepthPercentageInTargetGaugeVisible = new BooleanSetting(this, RegKeyValueNames.CompressionDepthPercentageInTargetGaugeVisible, true));
            AddSettingToBag(_isCompressionDepthPercentageInTargetGoalVisible = new BooleanSetting(this, RegKeyValueNames.CompressionDepthPercentageInTargetGoal, false));
            AddSettingToBag(_compressionDepthPercentageInTargetMin = new DWordSetting(this, RegKeyValueNames.CompressionDepthPercentageInTargetMin, TrueCprConfigurationDefaults.CompressionDepthPercentageInTargetMin));
            AddSettingToBag(_compressionDepthPercentageInTargetMax = new DWordSetting(this, RegKeyValueNames.CompressionDepthPercentageInTargetMax, TrueCprConfigurationDefaults.CompressionDepthPercentageInTargetMax));
            AddSettingToBag(_isCompressionsWithFullRecoilVisible = new BooleanSetting(this, RegKeyValueNames.CompressionsWithFullRecoil, true));
            AddSettingToBag(_isCompressionsWithFullRecoilGaugeVisible = new BooleanSetting(this, RegKeyValueNames.CompressionsWithFullRecoilGaugeVisible, true));
            AddSettingToBag(_isCompressionsWithFullRecoilGoalVisible = new BooleanSetting(this, RegKeyValueNames.CompressionsWithFullRecoilGoal, false));
            AddSettingToBag(_compressionsWithFullRecoilMin = new DWordSetting(this, RegKeyValueNames.CompressionsWithFullRecoilMin, TrueCprConfigurationDefaults.CompressionsWithFullRecoilMin));
            AddSettingToBag(_compressionsWithFullRecoilMax = new DWordSetting(this, RegKeyValueNames.CompressionsWithFullRecoilMax, TrueCprConfigurationDefaults.CompressionsWithFullRecoilMax));
            // The good-compressions flags default to false and no constructor flag gates them, so
            // they show only once they are stored as true.
            AddSettingToBag(_isGoodCompressionsVisible = new BooleanSetting(this, RegKeyValueNames.GoodCompressions, false));
            AddSettingToBag(_isGoodCompressionsGaugeVisible = new BooleanSetting(this, RegKeyValueNames.GoodCompressionsGaugeVisible, false));
            AddSettingToBag(_isGoodCompressionsGoalVisible = new BooleanSetting(this, RegKeyValueNames.GoodCompressionsGoal, false));
            AddSettingToBag(_goodCompressionsMin = new DWordSetting(this, RegKeyValueNames.GoodCompressionsMin, TrueCprConfigurationDefaults.GoodCompressionsMin));
            AddSettingToBag(_goodCompressionsMax = new DWordSetting(this, RegKeyValueNames.GoodCompressionsMax, TrueCprConfigurationDefaults.GoodCompressionsMax));
            // All eight sternum-height flags default to false. A getter returns true only when the
            // stored value has been set to true and the physio-only view flag was passed as true.
            AddSettingToBag(_isAverageSternumHeightAtMaxRecoilHMethodVisible = new BooleanSetting(this, RegKeyValueNames.AverageSternumHeightAtMaxRecoilHMethod, false));
            AddSettingToBag(_isAverageSternumHeightAtMaxRecoilHMethodGaugeVisible = new BooleanSetting(this, RegKeyValueNames.AverageSternumHeightAtMaxRecoilHMethodGaugeVisible, false));
            AddSettingToBag(_isAverageSternumHeightAtMaxRecoilXDimensionVisible = new BooleanSetting(this, RegKeyValueNames.AverageSternumHeightAtMaxRecoilXDimension, false));
            AddSettingToBag(_isAverageSternumHeightAtMaxRecoilXDimensionGaugeVisible = new BooleanSetting(this, RegKeyValueNames.AverageSternumHeightAtMaxRecoilXDimensionGaugeVisible, false));
            AddSettingToBag(_isCompressionDepthAsFractionOfSternumHeightHMethodVisible = new BooleanSetting(this, RegKeyValueNames.CompressionDepthAsFractionOfSternumHeightHMethod, false));
            AddSettingToBag(_isCompressionDepthAsFractionOfSternumHeightHMethodGaugeVisible = new BooleanSetting(this, RegKeyValueNames.CompressionDepthAsFractionOfSternumHeightHMethodGaugeVisible, false));
            AddSettingToBag(_isCompressionDepthAsFractionOfSternumHeightXDimensionVisible = new BooleanSetting(this, RegKeyValueNames.CompressionDepthAsFractionOfSternumHeightXDimension, false));
            AddSettingToBag(_isCompressionDepthAsFractionOfSternumHeightXDimensionGaugeVisible = new BooleanSetting(this, RegKeyValueNames.CompressionDepthAsFractionOfSternumHeightXDimensionGaugeVisible, false));
        }

        #region ITrueCprConfigurationSettings Members

        public bool IsCompressionDepthVisible
        {
            get { return _isCompressionDepthVisible.BooleanValue; }
            set { _isCompressionDepthVisible.Value = value; }
        }

        public bool IsCompressionDepthGaugeVisible
        {
            get { return _isCompressionDepthGaugeVisible.BooleanValue; }
            set { _isCompressionDepthGaugeVisible.Value = value; }
        }

        public bool IsCompressionDepthGoalVisible
        {
            get { return _isCompressionDepthGoalVisible.BooleanValue; }
            set { _isCompressionDepthGoalVisible.Value = value; }
        }

        /// <summary>
        /// The device-goal flag is read on every get, so toggling it changes the result at once.
        /// For example, with 450 stored, the getter returns 500 while the flag is true and 450
        /// after it is cleared. The setter always writes storage, even while the flag is true, so a
        /// written value stays hidden until the flag is cleared.
        /// </summary>
        public short CompressionDepthMin
        {
            get { return (short)(IsCompressionDepthUsesDeviceConfigurationGoals ? TrueCprConfigurationDefaults.CompressionDepthMin : _compressionDepthMin.DWordValue); }
            set { _compressionDepthMin.Value = (int)value; }
        }

        /// <summary>
        /// This works like CompressionDepthMin, but with device goals on it returns the default
        /// maximum of 600, whatever value is stored.
        /// </summary>
        public short CompressionDepthMax
        {
            get { return (short)(IsCompressionDepthUsesDeviceConfigurationGoals ? TrueCprConfigurationDefaults.CompressionDepthMax : _compressionDepthMax.DWordValue); }
            set { _compressionDepthMax.Value = (int)value; }
        }

        /// <summary>
        /// Only the two compression-depth limit getters read this flag. The percentage, recoil and
        /// good-compressions limits always come from storage.
        /// </summary>
        public bool IsCompressionDepthUsesDeviceConfigurationGoals
        {
            get { return _isCompressionDepthUsesDeviceConfigurationGoals.BooleanValue; }
            set { _isCompressionDepthUsesDeviceConfigurationGoals.Value = value; }
        }

        public bool IsCompressionDepthPercentageInTargetVisible
        {
            get { return _isCompressionDepthPercentageInTargetVisible.BooleanValue; }
            set { _isCompressionDepthPercentageInTargetVisible.Value = value; }
        }

        public bool IsCompressionDepthPercentageInTargetGaugeVisible
        {
            get { return _isCompressionDepthPercentageInTargetGaugeVisible.BooleanValue; }
            set { _isCompressionDepthPercentageInTargetGaugeVisible.Value = value; }
        }

        public bool IsCompressionDepthPercentageInTargetGoalVisible
        {
            get { return _isCompressionDepthPercentageInTargetGoalVisible.BooleanValue; }
            set { _isCompressionDepthPercentageInTargetGoalVisible.Value = value; }
        }

        /// <summary>
        /// The percentage-in-target limits are passed straight through as int, with no gating and
        /// no device-goal override.
        /// </summary>
        public int CompressionDepthPercentageInTargetMin
        {
            get { return _compressionDepthPercentageInTargetMin.DWordValue; }
            set { _compressionDepthPercentageInTargetMin.Value = value; }
        }

        public int CompressionDepthPercentageInTargetMax
        {
            get { return _compressionDepthPercentageInTargetMax.DWordValue; }
            set { _compressionDepthPercentageInTargetMax.Value = value; }
        }

        /// <summary>
        /// When _displayRecoilData is false, this getter returns false while the setter still
        /// writes the stored value. A read right after writing true can therefore return false.
        /// </summary>
        public bool IsCompressionsWithFullRecoilVisible
        {
            get { return _displayRecoilData &&_isCompressionsWithFullRecoilVisible.BooleanValue; }
            set { _isCompressionsWithFullRecoilVisible.Value = value; }
        }

        public bool IsCompressionsWithFullRecoilGaugeVisible
        {
            get { return _displayRecoilData && _isCompressionsWithFullRecoilGaugeVisible.BooleanValue; }
            set { _isCompressionsWithFullRecoilGaugeVisible.Value = value; }
        }

        /// <summary>
        /// The recoil goal flag and the recoil min and max are not gated by _displayRecoilData.
        /// They return stored values even when the recoil visible and gauge getters return false.
        /// </summary>
        public bool IsCompressionsWithFullRecoilGoalVisible
        {
            get { return _isCompressionsWithFullRecoilGoalVisible.BooleanValue; }
            set { _isCompressionsWithFullRecoilGoalVisible.Value = value; }
        }

        public int CompressionsWithFullRecoilMin
        {
            get { return _compressionsWithFullRecoilMin.DWordValue; }
            set { _compressionsWithFullRecoilMin.Value = value; }
        }

        public int CompressionsWithFullRecoilMax
        {
            get { return _compressionsWithFullRecoilMax.DWordValue; }
            set { _compressionsWithFullRecoilMax.Value = value; }
        }

        public bool IsGoodCompressionsVisible
        {
            get { return _isGoodCompressionsVisible.BooleanValue; }
            set { _isGoodCompressionsVisible.Value = value; }
        }

        public bool IsGoodCompressionsGaugeVisible
        {
            get { return _isGoodCompressionsGaugeVisible.BooleanValue; }
            set { _isGoodCompressionsGaugeVisible.Value = value; }
        }

        public bool IsGoodCompressionsGoalVisible
        {
            get { return _isGoodCompressionsGoalVisible.BooleanValue; }
            set { _isGoodCompressionsGoalVisible.Value = value; }
        }

        public int GoodCompressionsMin
        {
            get { return _goodCompressionsMin.DWordValue; }
            set { _goodCompressionsMin.Value = value; }
        }

        public int GoodCompressionsMax
        {
            get { return _goodCompressionsMax.DWordValue; }
            set { _goodCompressionsMax.Value = value; }
        }

        /// <summary>
        /// On first access, the helper is built with this bag as its owner and with the same
        /// RootKey and RegistryBranch, then added to this bag as a nested bag. Later calls return
        /// that same instance. Its eight bounds join this bag only after this getter has run once.
        /// </summary>
        public ITrueCprConfigurationHelper TrueCprConfigurationHelper
        {
            get
            {
                if (_trueCprConfigurationHelper == null)
                {
                    AddSettingToBag(_trueCprConfigurationHelper = new TrueCprConfigurationHelper(this, RootKey, RegistryBranch));
                }

                return _trueCprConfigurationHelper;
            }
        }

        /// <summary>
        /// All eight sternum-height getters use this pattern, requiring both the construction-time
        /// physio-only flag and the stored flag. With the defaults of false, they return false
        /// until the value is stored as true.
        /// </summary>
        public bool IsAverageSternumHeightAtMaxRecoilHMethodVisible
        {
            get { return _trueCPRPhysioOnlyViewEnabled && _isAverageSternumHeightAtMaxRecoilHMethodVisible.BooleanValue; }
            set { _isAverageSternumHeightAtMaxRecoilHMethodVisible.Value = value; }
        }

        public bool IsAverageSternumHeightAtMaxRecoilHMethodGaugeVisible
        {
            get { return _trueCPRPhysioOnlyViewEnabled && _isAverageSternumHeightAtMaxRecoilHMethodGaugeVisible.BooleanValue; }
            set { _isAverageSternumHeightAtMaxRecoilHMethodGaugeVisible.Value = value; }
        }

        public bool IsAverageSternumHeightAtMaxRecoilXDimensionVisible
        {
            get { return _trueCPRPhysioOnlyViewEnabled && _isAverageSternumHeightAtMaxRecoilXDimensionVisible.BooleanValue; }
            set { _isAverageSternumHeightAtMaxRecoilXDimensionVisible.Value = value; }
        }

        public bool IsAverageSternumHeightAtMaxRecoilXDimensionGaugeVisible
        {
            get { return _trueCPRPhysioOnlyViewEnabled && _isAverageSternumHeightAtMaxRecoilXDimensionGaugeVisible.BooleanValue; }
            set { _isAverageSternumHeightAtMaxRecoilXDimensionGaugeVisible.Value = value; }
        }

        public bool IsCompressionDepthAsFractionOfSternumHeightHMethodVisible
        {
            get { return _trueCPRPhysioOnlyViewEnabled && _isCompressionDepthAsFractionOfSternumHeightHMethodVisible.BooleanValue; }
            set { _isCompressionDepthAsFractionOfSternumHeightHMethodVisible.Value = value; }
        }

        public bool IsCompressionDepthAsFractionOfSternumHeightHMethodGaugeVisible
        {
            get { return _trueCPRPhysioOnlyViewEnabled && _isCompressionDepthAsFractionOfSternumHeightHMethodGaugeVisible.BooleanValue; }
            set { _isCompressionDepthAsFractionOfSternumHeightHMethodGaugeVisible.Value = value; }
        }

        public bool IsCompressionDepthAsFractionOfSternumHeightXDimensionVisible
        {
            get { return _trueCPRPhysioOnlyViewEnabled && _isCompressionDepthAsFractionOfSternumHeightXDimensionVisible.BooleanValue; }
            set { _isCompressionDepthAsFractionOfSternumHeightXDimensionVisible.Value = value; }
        }

        public bool IsCompressionDepthAsFractionOfSternumHeightXDimensionGaugeVisible
        {
            get { return _trueCPRPhysioOnlyViewEnabled && _isCompressionDepthAsFractionOfSternumHeightXDimensionGaugeVisible.BooleanValue; }
            set { _isCompressionDepthAsFractionOfSternumHeightXDimensionGaugeVisible.Value = value; }
        }

        #endregion
    }
}
