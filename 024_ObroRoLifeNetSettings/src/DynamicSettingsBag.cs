/*
 * Serves as the base for bags whose settings are not fixed in code but found in the registry
 * branch. They are kept as a list of T, which derived classes fill through a factory method.
 */
using System;
using System.Collections.Generic;
using ObroRo.LifeNetSettings.ConfigurationBag;
using ObroRo.LifeNetSettings.Helpers;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings
{
    internal class DynamicSettingsBag<T> : SettingsBag
    {
        protected readonly List<T> DynamicSettingsCollection = new List<T>();

        /// <summary>
        /// Initializes a new instance of the DynamicSettingsCollection class.
        /// </summary>
        protected DynamicSettingsBag(SettingsBag owner, RootKeys rootKey, SettingLocation location)
            : base(owner, rootKey, location)
        {
        }

        protected DynamicSettingsBag(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
        }

        /// <summary>
        /// Clears the list and refills it with what DynamicSettingsBuildHelper builds for this root
        /// key and branch, so items added to the list since the last load are dropped.
        /// </summary>
        protected void ReloadNonDirtyData(Func<string, T> factoryMethod)
        {
            DynamicSettingsCollection.Clear();
            DynamicSettingsCollection.AddRange(DynamicSettingsBuildHelper<T>.BuildDynamicSettingsCollection(
               RootKey, RegistryBranch, factoryMethod));
        }

        /// <summary>
        /// Same reload, but the factory takes two strings instead of one.
        /// </summary>
        protected void ReloadNonDirtyData(Func<string, string, T> factoryMethod)
        {
            DynamicSettingsCollection.Clear();
            DynamicSettingsCollection.AddRange(DynamicSettingsBuildHelper<T>.BuildDynamicSettingsCollection(
                RootKey, RegistryBranch, factoryMethod));
        }
    }
}
