/*
 * Keeps two boolean flags for the continuous viewer. Each is exposed as a property that reads the
 * setting's BooleanValue and writes its Value, and both default to false.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports
{
    internal class ContinuousViewerConfig : SettingsBag, IContiniousViewerSettings
    {
        private readonly BooleanSetting _zEnable;
        private readonly BooleanSetting _zPreShockOnly;

        internal ContinuousViewerConfig(SettingsBag owner, RootKeys rootKey, string location) : base(owner, rootKey, location)
        {
            // Each setting is created with this bag as owner and registered with it, taking its
            // default from the nested defaults class.
            AddSettingToBag(
                _zEnable = new BooleanSetting(this, RegKeyValueNames.ZEnable, ContinuousViewerConfigDefaults.ZEnable));
            AddSettingToBag(
                _zPreShockOnly = new BooleanSetting(this, RegKeyValueNames.ZPreShockOnly, ContinuousViewerConfigDefaults.ZPreShockOnly));
        }

        public bool ZEnable
        {
            get { return _zEnable.BooleanValue; }
            set { _zEnable.Value = value; }
        }

        public bool ZPreShockOnly
        {
            get { return _zPreShockOnly.BooleanValue; }
            set { _zPreShockOnly.Value = value; }
        }


        private static class ContinuousViewerConfigDefaults
        {
            public const bool ZEnable = false;
            public const bool ZPreShockOnly = false;
        }
    }
}
