/*
 * Stores three VDAC settings for CPR analysis, a refractory period and lower and upper thresholds,
 * as integer settings in this bag and exposes them as enum values. Each property casts between the
 * enum and int on the way in and out.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis
{
    internal class VDACSettingsImpl : SettingsBag, IVDACSettings
    {
        /// <summary>
        /// Enum defaults, cast to int when the settings are created because DWordSetting is given
        /// an integer default.
        /// </summary>
        private static class VDACSettingsDefaults
        {
            public const VDACRefractoryPeriodValues VDACRefractoryPeriod = VDACRefractoryPeriodValues.RefractoryPeriod1Sec;
            public const VDACThresholdValues VDACLowerThreshold = VDACThresholdValues.Co2Threshold3MmHg5;
            public const VDACThresholdValues VDACUpperThreshold = VDACThresholdValues.Co2Threshold7MmHg5;
        }

        private readonly DWordSetting _vdacRefractoryPeriod;
        private readonly DWordSetting _vdacLowerThreshold;
        private readonly DWordSetting _vdacUpperThreshold;

        internal VDACSettingsImpl(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            AddSettingToBag(_vdacRefractoryPeriod = new DWordSetting(this, RegKeyValueNames.Refractory, (int) VDACSettingsDefaults.VDACRefractoryPeriod, false));
            AddSettingToBag(_vdacLowerThreshold = new DWordSetting(this, RegKeyValueNames.LowerThreshold, (int) VDACSettingsDefaults.VDACLowerThreshold, false));
            AddSettingToBag(_vdacUpperThreshold = new DWordSetting(this, RegKeyValueNames.UpperThreshold, (int) VDACSettingsDefaults.VDACUpperThreshold, false));
        }

        public VDACRefractoryPeriodValues VDACRefractoryPeriod
        {
            // The cast does not check the stored number: a value that matches no
            // VDACRefractoryPeriodValues member comes back as an undefined enum value rather than
            // an error.
            get { return (VDACRefractoryPeriodValues)_vdacRefractoryPeriod.DWordValue; }
            set { _vdacRefractoryPeriod.Value = (int)value; }
        }

        public VDACThresholdValues VDACLowerThreshold
        {
            // Lower and upper thresholds use the same enum and are set independently; nothing here
            // compares them.
            get { return (VDACThresholdValues)_vdacLowerThreshold.DWordValue; }
            set { _vdacLowerThreshold.Value = (int)value; }
        }

        public VDACThresholdValues VDACUpperThreshold
        {
            get { return (VDACThresholdValues)_vdacUpperThreshold.DWordValue; }
            set { _vdacUpperThreshold.Value = (int)value; }
        }
    }
}
