/*
 * Serves as the per-application entry point to the settings tree, building each group of settings
 * on first request and caching it. The application context fixed at construction picks the
 * registry location for the feature-specific and application-specific settings. Temporary file
 * storage settings are created under the LocalMachine version branch. Component categories and
 * application paths receive the context and resolve their own locations.
 */
using System;
using System.Collections.Generic;
using ObroRo.LifeNetSettings.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.ApplicationSpecific;
using ObroRo.LifeNetSettings.ConfigurationBag.ApplicationSpecific.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.Components;
using ObroRo.LifeNetSettings.ConfigurationBag.Components.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.ComponentsCategories;
using ObroRo.LifeNetSettings.ConfigurationBag.ComponentsCategories.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.TempFileStorageSettings;
using ObroRo.LifeNetSettings.ConfigurationBag.TempFileStorageSettings.Abstract;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag
{
    internal class ProductConfiguration : IProductConfiguration
    {
        /// <summary>
        /// Both caches are keyed by application context, but this instance uses only its own
        /// AppContext as the key, so each cache holds at most one entry.
        /// </summary>
        private readonly Dictionary<ApplicationContext, IFeatureSpecificSettings> _featureSpecificSettings = new Dictionary<ApplicationContext, IFeatureSpecificSettings>();
        private readonly Dictionary<ApplicationContext, IApplicationSpecificSettings> _applicationSpecificSettings = new Dictionary<ApplicationContext, IApplicationSpecificSettings>();

        private ITemporaryFileStorageSettings _temporaryFileStorageSettings;
        private IComponentCategories _componentCategories;
        private IApplicationsInfo _applicationsInfo;

        internal ProductConfiguration(ApplicationContext applicationContext)
        {
            AppContext = applicationContext;
        }

        public ApplicationContext AppContext { get; private set; }

        public IFeatureSpecificSettings FeatureSpecificSettings
        {
            get { return GetFeatureSpecificSettings(AppContext); }
        }

        public IApplicationSpecificSettings GetApplicationSpecificSettings(string featureName)
        {
            // featureName reaches ApplicationSpecificSettings only when the instance is first
            // built. Later calls return the cached object whatever featureName they pass.
            if (!_applicationSpecificSettings.ContainsKey(AppContext))
            {
                SettingLocation location;

                // Several applications share one location. CodeStat, CaseViewApp, ImportingService
                // and DatabaseUtilities use the CodeStatReviewer branch, and DevComm and DTExpress
                // share the DTExpress branch. Any other value, such as an integer cast outside the
                // enum, throws ArgumentException, and nothing is cached.
                switch (AppContext)
                {
                    case ApplicationContext.CodeStat:
                    case ApplicationContext.CaseViewApp:
                    case ApplicationContext.ImportingService:
                    case ApplicationContext.DatabaseUtilities:
                        location = SettingLocation.CodeStatReviewer;
                        break;
                    case ApplicationContext.DevComm:
                    case ApplicationContext.DTExpress:
                        location = SettingLocation.DTExpress;
                        break;
                    case ApplicationContext.Sdk:
                        location = SettingLocation.Sdk;
                        break;
                    case ApplicationContext.Unknown:
                        location = SettingLocation.UnknownApp;
                        break;
                    default:
                        throw new ArgumentException("Invalid SettingsContext");
                }

                _applicationSpecificSettings.Add(AppContext, new ApplicationSpecificSettings(location, featureName));
            }
            return _applicationSpecificSettings[AppContext];
        }

        private IFeatureSpecificSettings GetFeatureSpecificSettings(ApplicationContext applicationContext)
        {
            if (!_featureSpecificSettings.ContainsKey(AppContext))
            {
                SettingLocation location;
                // Feature-specific settings default to the current user's hive. Only DevComm and
                // DTExpress switch to LocalMachine, so their feature settings are shared by
                // everyone on the machine.
                RootKeys rootKey = RootKeys.CurrentUser;
                switch (applicationContext)
                {
                    case ApplicationContext.CodeStat:
                    case ApplicationContext.CaseViewApp:
                    case ApplicationContext.ImportingService:
                    case ApplicationContext.DatabaseUtilities:
                        location = SettingLocation.CodeStatReviewer;
                        break;
                    case ApplicationContext.DevComm:
                    case ApplicationContext.DTExpress:
                        location = SettingLocation.DTExpress;
                        rootKey = RootKeys.LocalMachine;
                        break;
                    case ApplicationContext.Sdk:
                        location = SettingLocation.Sdk;
                        break;
                    case ApplicationContext.Unknown:
                        location = SettingLocation.UnknownApp;
                        break;
                    default:
                        throw new ArgumentException("Invalid SettingsContext");
                }

                _featureSpecificSettings.Add(AppContext, new FeatureSpecificSettings(rootKey, location));
            }
            return _featureSpecificSettings[AppContext];
        }

        public ITemporaryFileStorageSettings TemporaryFileStorageSettings
        {
            get
            {
                // Created with a null owner, so it is not a child of another SettingsBag.
                return
                    _temporaryFileStorageSettings ??
                    (_temporaryFileStorageSettings = new TemporaryFileStorageSettings(null, RootKeys.LocalMachine, RegistryBranchProvider.ProvideRegistryBranch(SettingLocation.Version)));
            }
        }

        public IComponentCategories ComponentsCategories
        {
            // Component categories and application paths are built from the context on first
            // access, and the same object is returned afterwards.
            get { return _componentCategories ?? (_componentCategories = new ComponentCategoriesImpl(AppContext)); }
        }

        public IApplicationsInfo ApplicationPaths
        {
            get
            {
                return _applicationsInfo ?? (_applicationsInfo = new ApplicationsInfoImpl(AppContext));
            }
        }

    }
}
