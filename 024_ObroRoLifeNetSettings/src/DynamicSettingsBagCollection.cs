/*
 * Settings bag base whose children are of type T, built from the subkeys of its registry branch by
 * a factory supplied by the caller. Derived classes reload that list and delete child subkeys, and
 * deleting the last child also deletes the branch itself.
 */
namespace ObroRo.LifeNetSettings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ConfigurationBag;

    using Helpers;

    using Storage;

    internal class DynamicSettingsBagCollection<T> : SettingsBag
    {
        protected List<T> SettingsBagCollection = new List<T>();

        protected DynamicSettingsBagCollection(SettingsBag owner, RootKeys rootKey, SettingLocation location)
            : base(owner, rootKey, location)
        {
        }

        protected DynamicSettingsBagCollection(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
        }

        /// <summary>
        /// Clears the list before adding, so each reload replaces it with the items built from the
        /// subkeys then present, as DynamicSettingsBuildHelper lays out.
        /// </summary>
        protected void ReloadNonDirtyData(Func<string, RootKeys, string, T> factoryMethod)
        {
            this.SettingsBagCollection.Clear();
            this.SettingsBagCollection.AddRange(DynamicSettingsBuildHelper<T>.BuildDynamicSettingsBagCollection(this.RootKey, this.RegistryBranch, factoryMethod));
        }

        protected bool IsSettingsBagEmpty(string registryBranch)
        {
            // A missing branch yields false, and so does a branch that still has subkeys; values
            // stored directly on the branch are not checked.
            return RegistryHelper.IsKeyExist(this.RootKey, registryBranch) && !RegistryHelper.ListSubkeys(this.RootKey, registryBranch).Any();
        }

        protected void RemoveParentSettingsBag(string registryBranch)
        {
            RegistryHelper.DeleteSubKeyTree(this.RootKey, registryBranch);
        }

        protected void RemoveSettingsBag(string subKey)
        {
            // SettingsBagCollection is not changed here, so callers reload to drop the removed
            // item.
            RegistryHelper.DeleteSubKeyTree(this.RootKey, RegistryBranchProvider.ComposePath(this.RegistryBranch, subKey));
            
            if (this.IsSettingsBagEmpty(this.RegistryBranch))
            {
                this.RemoveParentSettingsBag(this.RegistryBranch);
            }
        }
    }
}
