/*
 * Holds eight integer upper and lower bounds for four CPR measures as DWord settings in a nested
 * settings bag. The constructor creates every setting with its default and registers it through
 * AddSettingToBag. Each property then reads DWordValue and writes Value on its setting. The
 * compression-depth pair is shown as short, while the other three pairs stay int.
 * TrueCprConfigurationSettings creates this bag lazily, with its own RootKey and RegistryBranch as
 * the location, so these bounds sit next to that class's goal values.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis
{
    internal class TrueCprConfigurationHelper : SettingsBag, ITrueCprConfigurationHelper
    {
        /// <summary>
        /// Each constant is passed as the third argument of the matching DWordSetting in the
        /// constructor. Every lower bound is 0. The upper bounds are 100, except the
        /// compression-depth bound.
        /// </summary>
        private static class TrueCprConfigurationRangeSettingsDefaults
        {
            public const int CompressionDepthUpper = 1004;
            public const int CompressionDepthLower = 0;
            public const int CompressionDepthPercentageInTargetUpper = 100;
            public const int CompressionDepthPercentageInTargetLower = 0;
            public const int CompressionsWithFullRecoilUpper = 100;
            public const int CompressionsWithFullRecoilLower = 0;
            public const int GoodCompressionsUpper = 100;
            public const int GoodCompressionsLower = 0;
        }

        /// <summary>
        /// Each field is set once, inside the AddSettingToBag call that registers it, so the field
        /// and the bag's entry are the same object.
        /// </summary>
        private readonly DWordSetting _compressionDepthUpper;
        private readonly DWordSetting _compressionDepthLower;
        private readonly DWordSetting _compressionDepthPercentageInTargetUpper;
        private readonly DWordSetting _compressionDepthPercentageInTargetLower;
        private readonly DWordSetting _compressionsWithFullRecoilUpper;
        private readonly DWordSetting _compressionsWithFullRecoilLower;
        private readonly DWordSetting _goodCompressionsUpper;
        private readonly DWordSetting _goodCompressionsLower;


        /// <summary>
        /// The base constructor gets owner, rootKey and location first, and only then are the
        /// settings created with this bag as their parent. Adding a bound means adding a field, a
        /// constant, a registration line here and a property below.
        /// </summary>
        internal TrueCprConfigurationHelper(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            AddSettingToBag(_compressionDepthUpper = new DWordSetting(this, RegKeyValueNames.CompressionDepthUpper, TrueCprConfigurationRangeSettingsDefaults.CompressionDepthUpper));
            AddSettingToBag(_compressionDepthLower = new DWordSetting(this, RegKeyValueNames.CompressionDepthLower, TrueCprConfigurationRangeSettingsDefaults.CompressionDepthLower));
            AddSettingToBag(_compressionDepthPercentageInTargetUpper = new DWordSetting(this, RegKeyValueNames.CompressionDepthPercentageInTargetUpper, TrueCprConfigurationRangeSettingsDefaults.CompressionDepthPercentageInTargetUpper));
            AddSettingToBag(_compressionDepthPercentageInTargetLower = new DWordSetting(this, RegKeyValueNames.CompressionDepthPercentageInTargetLower, TrueCprConfigurationRangeSettingsDefaults.CompressionDepthPercentageInTargetLower));
            AddSettingToBag(_compressionsWithFullRecoilUpper = new DWordSetting(this, RegKeyValueNames.CompressionsWithFullRecoilUpper, TrueCprConfigurationRangeSettingsDefaults.CompressionsWithFullRecoilUpper));
            AddSettingToBag(_compressionsWithFullRecoilLower = new DWordSetting(this, RegKeyValueNames.CompressionsWithFullRecoilLower, TrueCprConfigurationRangeSettingsDefaults.CompressionsWithFullRecoilLower));
            AddSettingToBag(_goodCompressionsUpper = new DWordSetting(this, RegKeyValueNames.GoodCompressionsUpper, TrueCprConfigurationRangeSettingsDefaults.GoodCompressionsUpper));
            AddSettingToBag(_goodCompressionsLower = new DWordSetting(this, RegKeyValueNames.GoodCompressionsLower, TrueCprConfigurationRangeSettingsDefaults.GoodCompressionsLower));
        }

        #region ITrueCprConfigurationHelper Members

        /// <summary>
        /// The getter narrows the stored DWord to short and the setter widens it back to int, so
        /// any short written comes back unchanged. A stored value outside the short range does not
        /// survive the cast, while the default of 1004 reads back as 1004.
        /// </summary>
        public short CompressionDepthUpper
        {
            get { return (short)_compressionDepthUpper.DWordValue; }
            set { _compressionDepthUpper.Value = (int)value; }
        }

        public short CompressionDepthLower
        {
            get { return (short)_compressionDepthLower.DWordValue; }
            set { _compressionDepthLower.Value = (int)value; }
        }

        /// <summary>
        /// Int properties pass the DWord value through with no conversion or range check, so any
        /// int can be written.
        /// </summary>
        public int CompressionDepthPercentageInTargetUpper
        {
            get { return _compressionDepthPercentageInTargetUpper.DWordValue; }
            set { _compressionDepthPercentageInTargetUpper.Value = value; }
        }

        public int CompressionDepthPercentageInTargetLower
        {
            get { return _compressionDepthPercentageInTargetLower.DWordValue; }
            set { _compressionDepthPercentageInTargetLower.Value = value; }
        }

        public int CompressionsWithFullRecoilUpper
        {
            get { return _compressionsWithFullRecoilUpper.DWordValue; }
            set { _compressionsWithFullRecoilUpper.Value = value; }
        }

        public int CompressionsWithFullRecoilLower
        {
            get { return _compressionsWithFullRecoilLower.DWordValue; }
            set { _compressionsWithFullRecoilLower.Value = value; }
        }

        public int GoodCompressionsUpper
        {
            get { return _goodCompressionsUpper.DWordValue; }
            set { _goodCompressionsUpper.Value = value; }
        }

        public int GoodCompressionsLower
        {
            get { return _goodCompressionsLower.DWordValue; }
            set { _goodCompressionsLower.Value = value; }
        }

        #endregion
    }
}
