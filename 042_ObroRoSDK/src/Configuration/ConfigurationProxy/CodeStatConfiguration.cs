/*
 * Exposes the importing settings of a product configuration as an SDK configuration object. The
 * folder and flag properties read and write ImportingSettings directly with no checks, so a set
 * goes straight into the shared product configuration. The case identification section is created
 * on first use and registered with the base manager through Add.
 */
using ObroRo.SDK.Resources;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.SDK.Configuration.ConfigurationProxy
{
    using ObroRo.SDK.Exceptions;

    using Utils;

    internal class CodeStatConfiguration : SettingsStorageManager, ICodeStatConfiguration
    {
        /// <summary>
        /// Marked volatile so that a thread that sees a non-null value at the unlocked check in the
        /// getter also sees the object fully built.
        /// </summary>
        private volatile CaseIdentificationConfiguration _caseIdentificationConfiguration;

        public CodeStatConfiguration(IProductConfiguration productConfiguration)
            : base(productConfiguration)
        {

        }

        #region ICodeStatConfiguration Members

        public ICaseIdentificationConfiguration CaseIdentificationConfiguration
        {
            get
            {
                // Double-checked lock: the unlocked test keeps later reads cheap, and the second
                // test under SyncRoot stops two threads that both saw null from creating and
                // adding two instances.
                if (_caseIdentificationConfiguration == null) 
                {
                    lock (SyncRoot) 
                    {
                        if (_caseIdentificationConfiguration == null)
                        {
                            Add(_caseIdentificationConfiguration = new CaseIdentificationConfiguration(ProductConfiguration));
                        }
                    }
                }
                return _caseIdentificationConfiguration;
            }
        }
        
        /// <summary>
        /// Reads and writes EnableSDKIntegration with nothing cached, so each get sees the current
        /// setting.
        /// </summary>
        public bool SdkIntegrationEnabled
        {
            get
            {
                return
                    ProductConfiguration.FeatureSpecificSettings.ImportingSettings.EnableSDKIntegration;
            }
            set
            {
                ProductConfiguration.FeatureSpecificSettings.ImportingSettings.EnableSDKIntegration = value;
            }
        }

        /// <summary>
        /// Maps to KeepImportedData in ImportingSettings; the SDK name differs from the setting
        /// name.
        /// </summary>
        public bool SaveCopiesOfImportedData
        {
            get
            {
                return
                    ProductConfiguration.FeatureSpecificSettings.ImportingSettings.KeepImportedData;
            }
            set
            {
                ProductConfiguration.FeatureSpecificSettings.ImportingSettings.KeepImportedData = value;
            }
        }

        /// <summary>
        /// Backed by ImportedDataDir; the value is stored as given, with no check that the path
        /// exists.
        /// </summary>
        public string CopiesOfImportedDataPath
        {
            get
            {
                return
                    ProductConfiguration.FeatureSpecificSettings.ImportingSettings.ImportedDataDir;
            }
            set
            {
                ProductConfiguration.FeatureSpecificSettings.ImportingSettings.ImportedDataDir = value;
            }
        }

        public string DatabaseImportFolder
        {
            get
            {
                return
                    ProductConfiguration.FeatureSpecificSettings.ImportingSettings.DatabaseImportFolder;
            }
            set
            {
                ProductConfiguration.FeatureSpecificSettings.ImportingSettings.DatabaseImportFolder = value;
            }
        }

        public string SdkIntegrationFolder
        {
            get
            {
                return
                    ProductConfiguration.FeatureSpecificSettings.ImportingSettings.SDKIntegrationFolder;
            }
            set
            {
                ProductConfiguration.FeatureSpecificSettings.ImportingSettings.SDKIntegrationFolder = value;
            }
        }
        #endregion
    }
}
