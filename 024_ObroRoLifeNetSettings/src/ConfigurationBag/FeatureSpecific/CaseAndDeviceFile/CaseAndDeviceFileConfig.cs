/*
 * Settings bag holding one DWordSetting, exposed as the int DisableXmlValidation and stored under
 * the name RegKeyValueNames.DisableXMLValidation, with 0 passed as its default.
 */
namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseAndDeviceFile
{
    using Const;

    using Abstract;

    using ObroRo.LifeNetSettings.Storage;

    internal class CaseAndDeviceFileConfig : SettingsBag, ICaseAndDeviceFileSettings
    {
        internal CaseAndDeviceFileConfig(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            // The assignment inside the call keeps the setting in the readonly field and registers
            // the same instance with the bag in one step, so the property and the bag share one
            // object.
            this.AddSettingToBag(this._disableXmlValidation = new DWordSetting(this, RegKeyValueNames.DisableXMLValidation, CaseAndDeviceFileConfigDefaults.DisableXMLValidation));
        }

        public int DisableXmlValidation 
        {
            get
            {
                return _disableXmlValidation.DWordValue;
            }
            set
            {
                _disableXmlValidation.Value = value;
            }
        }

        private readonly DWordSetting _disableXmlValidation;

        private static class CaseAndDeviceFileConfigDefaults
        {
            public const int DisableXMLValidation = 0;
        }
    }
}
