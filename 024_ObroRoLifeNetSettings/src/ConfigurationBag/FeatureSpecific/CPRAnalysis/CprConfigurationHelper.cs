/*
 * Holds sixteen integer bounds for CPR analysis, kept as eight upper/lower pairs: CPR ratio,
 * prompted CPR ratio, compressions ratio, prompted compressions ratio, compression rate,
 * compressions per minute, ventilation rate and ventilations per minute. The constructor creates
 * one DWordSetting per bound under this bag's location and registers it with AddSettingToBag, so
 * the bag holds all sixteen from construction on. Each property forwards straight to its setting:
 * reads return DWordValue, writes assign Value, and nothing is cached here. The bag must be built
 * with its owner, root key and location before any property is used.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis
{
    internal class CprConfigurationHelper : SettingsBag, ICprConfigurationHelper
    {
        /// <summary>
        /// Fallback values handed to each setting at creation. Ratio bounds span 0 to 100,
        /// compression rate and per-minute bounds span 0 to 200, and ventilation bounds span 0 to
        /// 40; every lower default is 0.
        /// </summary>
        private static class CprConfigurationRangeSettingsDefaults
        {
            public const int CPRRatioUpper = 100;
            public const int CPRRatioLower = 0;
            public const int PromptedCPRRatioUpper = 100;
            public const int PromptedCPRRatioLower = 0;
            public const int CompressionsRatioUpper = 100;
            public const int CompressionsRatioLower = 0;
            public const int PromptedCompressionsRatioUpper = 100;
            public const int PromptedCompressionsRatioLower = 0;
            public const int CompressionRateUpper = 200;
            public const int CompressionRateLower = 0;
            public const int CompressionsMinuteUpper = 200;
            public const int CompressionsMinuteLower = 0;
            public const int VentilationRateUpper = 40;
            public const int VentilationRateLower = 0;
            public const int VentilationsMinuteUpper = 40;
            public const int VentilationsMinuteLower = 0;
        }

        /// <summary>
        /// One setting per bound, assigned only in the constructor; readonly keeps each property
        /// tied to the same stored value for the bag's lifetime.
        /// </summary>
        private readonly DWordSetting _cprRatioUpper;
        private readonly DWordSetting _cprRatioLower;
        private readonly DWordSetting _promptedCPRRatioUpper;
        private readonly DWordSetting _promptedCPRRatioLower;
        private readonly DWordSetting _compressionsRatioUpper;
        private readonly DWordSetting _compressionsRatioLower;
        private readonly DWordSetting _promptedCompressionsRatioUpper;
        private readonly DWordSetting _promptedCompressionsRatioLower;
        private readonly DWordSetting _compressionRateUpper;
        private readonly DWordSetting _compressionRateLower;
        private readonly DWordSetting _compressionsMinuteUpper;
        private readonly DWordSetting _compressionsMinuteLower;
        private readonly DWordSetting _ventilationRateUpper;
        private readonly DWordSetting _ventilationRateLower;
        private readonly DWordSetting _ventilationsMinuteUpper;
        private readonly DWordSetting _ventilationsMinuteLower;
        
        /// <summary>
        /// Creates and registers all sixteen settings in one pass, each with this bag as owner, its
        /// value name from RegKeyValueNames and its default from the nested defaults class.
        /// </summary>
        internal CprConfigurationHelper(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            // Each line assigns the field and registers it in the same expression, so no field is
            // set without also being registered. Registration order differs from field order: the
            // prompted compressions pair is added last.
            AddSettingToBag(_cprRatioUpper = new DWordSetting(this, RegKeyValueNames.CPRRatioUpper, CprConfigurationRangeSettingsDefaults.CPRRatioUpper, false));
            AddSettingToBag(_cprRatioLower = new DWordSetting(this, RegKeyValueNames.CPRRatioLower, CprConfigurationRangeSettingsDefaults.CPRRatioLower, false));
            AddSettingToBag(_promptedCPRRatioUpper = new DWordSetting(this, RegKeyValueNames.PromptedCPRRatioUpper, CprConfigurationRangeSettingsDefaults.PromptedCPRRatioUpper, false));
            AddSettingToBag(_promptedCPRRatioLower = new DWordSetting(this, RegKeyValueNames.PromptedCPRRatioLower, CprConfigurationRangeSettingsDefaults.PromptedCPRRatioLower, false));
            AddSettingToBag(_compressionsRatioUpper = new DWordSetting(this, RegKeyValueNames.CompressionsRatioUpper, CprConfigurationRangeSettingsDefaults.CompressionsRatioUpper, false));
            AddSettingToBag(_compressionsRatioLower = new DWordSetting(this, RegKeyValueNames.CompressionsRatioLower, CprConfigurationRangeSettingsDefaults.CompressionsRatioLower, false));
            AddSettingToBag(_compressionRateUpper = new DWordSetting(this, RegKeyValueNames.CompressionRateUpper, CprConfigurationRangeSettingsDefaults.CompressionRateUpper, false));
            AddSettingToBag(_compressionRateLower = new DWordSetting(this, RegKeyValueNames.CompressionRateLower, CprConfigurationRangeSettingsDefaults.CompressionRateLower, false));
            AddSettingToBag(_compressionsMinuteUpper = new DWordSetting(this, RegKeyValueNames.CompressionsMinuteUpper, CprConfigurationRangeSettingsDefaults.CompressionsMinuteUpper, false));
            AddSettingToBag(_compressionsMinuteLower = new DWordSetting(this, RegKeyValueNames.CompressionsMinuteLower, CprConfigurationRangeSettingsDefaults.CompressionsMinuteLower, false));
            AddSettingToBag(_ventilationRateUpper = new DWordSetting(this, RegKeyValueNames.VentilationRateUpper, CprConfigurationRangeSettingsDefaults.VentilationRateUpper, false));
            AddSettingToBag(_ventilationRateLower = new DWordSetting(this, RegKeyValueNames.VentilationRateLower, CprConfigurationRangeSettingsDefaults.VentilationRateLower, false));
            AddSettingToBag(_ventilationsMinuteUpper = new DWordSetting(this, RegKeyValueNames.VentilationsMinuteUpper, CprConfigurationRangeSettingsDefaults.VentilationsMinuteUpper, false));
            AddSettingToBag(_ventilationsMinuteLower = new DWordSetting(this, RegKeyValueNames.VentilationsMinuteLower, CprConfigurationRangeSettingsDefaults.VentilationsMinuteLower, false));
            AddSettingToBag(_promptedCompressionsRatioUpper = new DWordSetting(this, RegKeyValueNames.PromptedCompressionsRatioUpper, CprConfigurationRangeSettingsDefaults.PromptedCompressionsRatioUpper, false));
            AddSettingToBag(_promptedCompressionsRatioLower = new DWordSetting(this, RegKeyValueNames.PromptedCompressionsRatioLower, CprConfigurationRangeSettingsDefaults.PromptedCompressionsRatioLower, false));
        }

        /// <summary>
        /// The setter does not check the value against CPRRatioLower or against the default range;
        /// any int is passed on to the setting. Example: with nothing stored, this reads 100.
        /// </summary>
        public int CPRRatioUpper
        {
            get { return _cprRatioUpper.DWordValue; }
            set { _cprRatioUpper.Value = value; }
        }

        /// <summary>
        /// Reads 0 until a different value is stored, since that is the registered default.
        /// </summary>
        public int CPRRatioLower
        {
            get { return _cprRatioLower.DWordValue; }
            set { _cprRatioLower.Value = value; }
        }

        /// <summary>
        /// Prompted CPR ratio pair: same forwarding as the plain ratio pair, backed by its own
        /// settings and value names, defaults 100 and 0.
        /// </summary>
        public int PromptedCPRRatioUpper
        {
            get { return _promptedCPRRatioUpper.DWordValue; }
            set { _promptedCPRRatioUpper.Value = value; }
        }

        public int PromptedCPRRatioLower
        {
            get { return _promptedCPRRatioLower.DWordValue; }
            set { _promptedCPRRatioLower.Value = value; }
        }

        /// <summary>
        /// Compressions ratio pair, defaults 100 upper and 0 lower; reads and writes go through
        /// DWordValue and Value like the rest.
        /// </summary>
        public int CompressionsRatioUpper
        {
            get { return _compressionsRatioUpper.DWordValue; }
            set { _compressionsRatioUpper.Value = value; }
        }

        public int CompressionsRatioLower
        {
            get { return _compressionsRatioLower.DWordValue; }
            set { _compressionsRatioLower.Value = value; }
        }

        /// <summary>
        /// Prompted compressions ratio pair; its settings are the last two registered in the
        /// constructor.
        /// </summary>
        public int PromptedCompressionsRatioUpper
        {
            get { return _promptedCompressionsRatioUpper.DWordValue; }
            set { _promptedCompressionsRatioUpper.Value = value; }
        }

        public int PromptedCompressionsRatioLower
        {
            get { return _promptedCompressionsRatioLower.DWordValue; }
            set { _promptedCompressionsRatioLower.Value = value; }
        }

        /// <summary>
        /// Compression rate pair, with a default span of 0 to 200.
        /// </summary>
        public int CompressionRateUpper
        {
            get { return _compressionRateUpper.DWordValue; }
            set { _compressionRateUpper.Value = value; }
        }

        public int CompressionRateLower
        {
            get { return _compressionRateLower.DWordValue; }
            set { _compressionRateLower.Value = value; }
        }

        /// <summary>
        /// Compressions per minute pair, also defaulting to 0 to 200 but stored under value names
        /// separate from the rate pair.
        /// </summary>
        public int CompressionsMinuteUpper
        {
            get { return _compressionsMinuteUpper.DWordValue; }
            set { _compressionsMinuteUpper.Value = value; }
        }

        public int CompressionsMinuteLower
        {
            get { return _compressionsMinuteLower.DWordValue; }
            set { _compressionsMinuteLower.Value = value; }
        }

        /// <summary>
        /// Ventilation rate pair, the narrowest default span here: 0 to 40.
        /// </summary>
        public int VentilationRateUpper
        {
            get { return _ventilationRateUpper.DWordValue; }
            set { _ventilationRateUpper.Value = value; }
        }

        public int VentilationRateLower
        {
            get { return _ventilationRateLower.DWordValue; }
            set { _ventilationRateLower.Value = value; }
        }

        /// <summary>
        /// Ventilations per minute pair, defaulting to 0 to 40 under its own value names.
        /// </summary>
        public int VentilationsMinuteUpper
        {
            get { return _ventilationsMinuteUpper.DWordValue; }
            set { _ventilationsMinuteUpper.Value = value; }
        }

        public int VentilationsMinuteLower
        {
            get { return _ventilationsMinuteLower.DWordValue; }
            set { _ventilationsMinuteLower.Value = value; }
        }
    }
}
