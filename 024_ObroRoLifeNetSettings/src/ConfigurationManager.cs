using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings
{
    /// <summary>
    /// This class is the ConfigurationManager, can be used to access the program configurations
    /// </summary>
    [
    ProgId("RS10v1Settings.ConfigurationManager"),
    ClassInterface(ClassInterfaceType.None),
    Guid("7575BBF4-1086-4263-BFB7-4B62169F6930"),
    ComVisible(true)
    ]
    public sealed class ConfigurationManager : IConfigurationManager
    {
        /// <summary>
        /// One ProductConfiguration per context, created on first request and kept for the life of
        /// the process.
        /// </summary>
        private readonly Dictionary<ApplicationContext, IProductConfiguration> _configurations = new Dictionary<ApplicationContext, IProductConfiguration>();

        private static ConfigurationManager _configurationManager;

        /// <summary>
        /// Every COM-created instance forwards to this single shared instance. Separate clients
        /// asking for the same context therefore get the same ProductConfiguration and see each
        /// other's unsaved changes.
        /// </summary>
        private static ConfigurationManager ConfigMgr
        {
            get { return _configurationManager ?? (_configurationManager = new ConfigurationManager()); }
        }

        /// <summary>
        /// This method returns the settings instance for a particular product depending on the applicationContext 
        /// </summary>
        /// <param name="applicationContext">value that is used to determine the context of the configurations</param>
        /// <returns>IProductConfiguration instance that serves as entry point to the whole settings component.</returns>
        private IProductConfiguration GetConfigurationInternal(ApplicationContext applicationContext)
        {
            if (!_configurations.ContainsKey(applicationContext))
            {
                _configurations.Add(applicationContext, new ProductConfiguration(applicationContext));
            }
            return _configurations[applicationContext];
        }

        /// <summary>
        /// This method returns the settings instance for a particular product depending on the applicationContext 
        /// </summary>
        /// <param name="applicationContext">value that is used to determine the context of the configurations</param>
        /// <returns>IProductConfiguration instance that serves as entry point to the whole settings component.</returns>
        public IProductConfiguration GetConfiguration(ApplicationContext applicationContext)
        {
            // Goes through the shared instance, not this one, so this instance's own dictionary
            // stays empty.
            return ConfigMgr.GetConfigurationInternal(applicationContext);
        }
    }
}
