/*
 * Root SDK configuration over a product configuration. It creates its nested sections for case
 * identification, the download wizard and device communication on first access. Each is created
 * under SyncRoot with a double null check, passed to Add, and then returned as the same instance.
 * General and feature info strings pass straight through, and feature key state is read from
 * traits of FeatureKeyInfo. Save refuses to persist while the key is not valid.
 */
using System;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.Resources;

namespace ObroRo.SDK.Configuration.ConfigurationProxy
{
    internal class SdkConfiguration : SettingsStorageManager, ISdkConfiguration
    {
        /// <summary>
        /// volatile so the unlocked first null check in each section getter sees only fully
        /// constructed instances.
        /// </summary>
        private volatile DownloadWizardConfiguration _downloadWizardConfiguration;
        private volatile SdkCaseIdentificationConfiguration _caseIdentificationConfiguration;
        private volatile DeviceCommunicationConfiguration _deviceCommunicationConfiguration;

        public SdkConfiguration(IProductConfiguration productConfiguration)
            : base(productConfiguration)
        {
        }

        public ISdkCaseIdentificationConfiguration CaseIdentificationConfiguration
        {
            get
            {
                // The check outside the lock skips locking once the section exists; the check
                // inside keeps two racing threads from both creating it.
                if (_caseIdentificationConfiguration == null)
                {
                    lock (SyncRoot)
                    {
                        if (_caseIdentificationConfiguration == null)
                        {
                            Add(_caseIdentificationConfiguration = new SdkCaseIdentificationConfiguration(ProductConfiguration));
                        }
                    }
                }

                return _caseIdentificationConfiguration;
            }
        }

        public IDownloadWizardConfiguration DownloadWizardConfiguration
        {
            get
            {
                if (_downloadWizardConfiguration == null)
                {
                    lock (SyncRoot)
                    {
                        if (_downloadWizardConfiguration == null)
                        {
                            Add(_downloadWizardConfiguration = new DownloadWizardConfiguration(ProductConfiguration));
                        }
                    }
                }

                return _downloadWizardConfiguration;
            }
        }

        public IDeviceCommunicationConfiguration DeviceCommunicationConfiguration
        {
            get
            {
                if (_deviceCommunicationConfiguration == null)
                {
                    lock (SyncRoot)
                    {
                        if (_deviceCommunicationConfiguration == null)
                        {
                            Add(_deviceCommunicationConfiguration = new DeviceCommunicationConfiguration(ProductConfiguration));
                        }
                    }
                }

                return _deviceCommunicationConfiguration;
            }
        }

        public string OrganizationName
        {
            get { return ProductConfiguration.FeatureSpecificSettings.GeneralSettings.Organization; }
            set { ProductConfiguration.FeatureSpecificSettings.GeneralSettings.Organization = value; }
        }

        public string DataSourceDescription
        {
            // The data source description is stored as GeneralSettings.SiteId, so reading one
            // reads the other.
            get { return ProductConfiguration.FeatureSpecificSettings.GeneralSettings.SiteId; }
            set { ProductConfiguration.FeatureSpecificSettings.GeneralSettings.SiteId = value; }
        }

        public string SerialNumber
        {
            get { return ProductConfiguration.FeatureSpecificSettings.FeatureInfo.SerialNumber; }
            set { ProductConfiguration.FeatureSpecificSettings.FeatureInfo.SerialNumber = value; }
        }

        /// <summary>
        /// This setter itself checks nothing; validity is read later through IsFeatureKeyValid and
        /// enforced by Save.
        /// </summary>
        public string FeatureKey
        {
            get { return ProductConfiguration.FeatureSpecificSettings.FeatureInfo.FeatureKey; }
            set { ProductConfiguration.FeatureSpecificSettings.FeatureInfo.FeatureKey = value; }
        }

        /// <summary>
        /// The key counts as valid exactly when the feature key grants the SpecialIsKeyValid trait.
        /// </summary>
        public bool IsFeatureKeyValid
        {
            get { return ProductConfiguration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo.IsEnabled(global::Common.FeatureKey.Abstract.TraitTypeEnum.SpecialIsKeyValid); }
        }

        /// <summary>
        /// Returns true with the expiry date only when the key grants the SpecialIsExpiringKey trait. Otherwise it
        /// returns false and expirationDate is default(DateTime).
        /// </summary>
        public bool IsFeatureKeyExpirable(out DateTime expirationDate)
        {
            // The trait check and the expiry read happen under SyncRoot, so they are not
            // interleaved with other code holding that lock, such as Save.
            lock (SyncRoot)
            {
                var featureKeyInfo = ProductConfiguration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo;
                expirationDate = default(DateTime);

                if (featureKeyInfo.IsEnabled(global::Common.FeatureKey.Abstract.TraitTypeEnum.SpecialIsExpiringKey))
                {
                    expirationDate = featureKeyInfo.ExpirationDate;
                    return true;
                }
                return false;
            }
        }

        public bool IsExpired
        {
            // Expiry is its own trait, separate from SpecialIsKeyValid and SpecialIsExpiringKey,
            // so it is not derived from the expiration date here.
            get { return ProductConfiguration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo.IsEnabled(global::Common.FeatureKey.Abstract.TraitTypeEnum.SpecialIsKeyExpired); }
        }

        public override void Save()
        {
            lock (SyncRoot)
            {
                // Validity is checked inside the lock right before saving. With an invalid key,
                // InvalidFeatureKeyException is thrown and base.Save is not reached. Monitor locks
                // are reentrant, so base.Save may lock SyncRoot again on this thread.
                if (!IsFeatureKeyValid)
                {
                    throw new InvalidFeatureKeyException(LocalizableStrings.ErrorInvalidFeatureKeyHasBeenEntrered);
                }
                base.Save();
            }
        }
    }
}
