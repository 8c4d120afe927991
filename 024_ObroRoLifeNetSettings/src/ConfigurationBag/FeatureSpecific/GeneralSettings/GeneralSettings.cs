/*
 * Holds three general settings: a site identifier, the population served and an organization name,
 * each backed by a setting registered with this bag. The constructor derives the site identifier's
 * default from the owning feature's product name and major version. The population and
 * organization defaults come from a nested static class. The public properties pass reads and
 * writes straight through to the underlying settings.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.GeneralSettings.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.GeneralSettings
{
    internal class GeneralSettings : SettingsBag, IGeneralSettings
    {
        #region Attributes

        private readonly StringSetting _siteId;
        private readonly DWordSetting _populationServed;

        private readonly StringSetting _organization;

        #endregion Attributes

        #region Defaults

        private static class GeneralSettingsDefaults
        {
            #region Population Served

            /// <summary>
            /// Used when no population value has been stored.
            /// </summary>
            public const int PopulationServedDefault = 10000;

            #endregion Population Served

            #region Organization

            /// <summary>
            /// Read from the localizable resources once, when the nested class is first
            /// initialised, so the default follows the resource culture in effect at that moment.
            /// </summary>
            public readonly static string Organization = Resources.LocalizableStrings.DefaultOrganizationName;

            #endregion Organization
        }

        #endregion Defaults

        #region Ctors

        public GeneralSettings (SettingsBag owner, RootKeys rootKey, string location) : base(owner, rootKey, location)
        {
            // The owner must be a FeatureSpecificSettings, because the feature info supplies the
            // default site identifier. Any other bag type makes this cast throw.
            var m_FeatureSpecificSettings = (FeatureSpecificSettings)owner;
            var m_Feature = m_FeatureSpecificSettings.FeatureInfo;
            var m_ProtocolGenerationNumber = m_Feature.Version.Major;
            // The default is the product name and the major version separated by a space. For
            // example, product name Alpha at version 4.2 gives "Alpha 4".
            var m_DefaultSiteId = string.Format ( "{0} {1}", m_Feature.ProductName, m_ProtocolGenerationNumber); 
            
            // Each setting is registered with the bag so that the bag's load and save cover it.
            // The typed field is kept for the properties below.
            AddSettingToBag(_siteId = new StringSetting(this, RegKeyValueNames.LocationId, m_DefaultSiteId, false));
            AddSettingToBag(_populationServed = new DWordSetting(this, RegKeyValueNames.PopulationServed, GeneralSettingsDefaults.PopulationServedDefault, false));
            AddSettingToBag(_organization = new StringSetting(this, RegKeyValueNames.Organization, GeneralSettingsDefaults.Organization, false));
        }

        #endregion Ctors

        #region IGeneralSettings

        #region Site ID

        public string SiteId
        {
            get
            {
                return _siteId.StringValue;
            }
            set
            {
                _siteId.Value = value;
            }
        }

        #endregion Site ID

        #region Population Served

        public int PopulationServed
        {
            get
            {
                // Reads the stored number, or the 10000 default when nothing has been stored.
                return this._populationServed.DWordValue;
            }
            set
            {
                this._populationServed.Value = value;
            }
        }

        #endregion Population Served

        #region Organization

        public string Organization
        {
            get
            {
                return this._organization.StringValue;
            }
            set
            {
                this._organization.Value = value;
            }
        }

        #endregion Organization

        #endregion IGeneralSettings

    }

}
