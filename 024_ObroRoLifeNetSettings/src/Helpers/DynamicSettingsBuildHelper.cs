/*
 * Builds collections of T from storage under a location, either from its value names, from names
 * paired with their string values, or from its subkeys, with a factory supplied by the caller
 * producing each item.
 */
namespace ObroRo.LifeNetSettings.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Storage;

    internal static class DynamicSettingsBuildHelper<T>
    {
        public static IEnumerable<T> BuildDynamicSettingsCollection(RootKeys rootKey, string location, Func<string, T> factoryMethod)
        {
            var expiryDatesList = RegistryHelper.ListValues(rootKey, location);
            // Select is deferred, so the factory runs each time the result is enumerated, not when
            // this method returns.
            return expiryDatesList.Select(factoryMethod);
        }

        public static IEnumerable<T> BuildDynamicSettingsCollection(RootKeys rootKey, string location, Func<string, string, T> factoryMethod)
        {
            var expiryDatesList = RegistryHelper.ListValues(rootKey, location);
            // The as cast passes null to the factory for any value that is not a string.
            return expiryDatesList.Select(item => factoryMethod(item, RegistryHelper.ReadValue(rootKey, location, item) as string));
        }

        public static IEnumerable<T> BuildDynamicSettingsBagCollection(RootKeys rootKey, string branch, Func<string, RootKeys, string, T> factoryMethod)
        {
            var prefixList = RegistryHelper.ListSubkeys(rootKey, branch);
            var settingsBagList = new List<T>();

            foreach (var prefix in prefixList)
            {
                var expiryDatesList = RegistryHelper.ListSubkeys(rootKey, RegistryBranchProvider.ComposePath(branch, prefix));
                var prefixValues = RegistryHelper.ListValues(rootKey, RegistryBranchProvider.ComposePath(branch, prefix));
                // A subkey that has nested subkeys and no values of its own is treated as a group.
                // For example, under branch B, subkey P holding K1 and K2 gives two items, for
                // ComposePath(ComposePath(B,P),K1) and the same path ending in K2, both with
                // prefix P; otherwise P itself gives one item.
                if (expiryDatesList.Count() != 0 && prefixValues.Count() == 0)
                {
                    settingsBagList.AddRange(expiryDatesList.Select(key => factoryMethod(prefix, rootKey, RegistryBranchProvider.ComposePath(RegistryBranchProvider.ComposePath(branch, prefix), key))));
                }
                else
                {
                    settingsBagList.Add(factoryMethod(prefix, rootKey, RegistryBranchProvider.ComposePath(branch, prefix)));
                }
            }

            // Unlike the two overloads above, this result is built eagerly into a list.
            return settingsBagList;
        }
    }
}
