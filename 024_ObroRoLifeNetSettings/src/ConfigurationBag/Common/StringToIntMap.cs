/*
 * Maps string keys to integer items kept under one registry branch, on top of the base class's
 * dynamic collection. The constructor, Reload and Save refill that collection through one item
 * factory, and lookups scan it linearly by key.
 */
using System.Collections;
using System.Linq;
using ObroRo.LifeNetSettings.Storage;
using ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.Common 
{
    internal class StringToIntMap : DynamicSettingsBag<StringToIntMapItem>, IStringToIntMap
    {
        internal StringToIntMap(SettingsBag owner, RootKeys rootKey, string location) :
            base(owner, rootKey, location)
        {
            ReloadNonDirtyData(CreateItemInternal);
        }

        /// <summary>
        /// Adds without checking for an existing key, so a repeated key gives two items and key
        /// lookups return the earlier one.
        /// </summary>
        public IStringToIntMapItem CreateNew(
            string newKey)
        {
            StringToIntMapItem item = CreateItemInternal(newKey);
            DynamicSettingsCollection.Add(item);
            return item;
        }

        /// <summary>
        /// A string key is looked up by name and yields null when absent; any other key is unboxed
        /// to int as a position, so null or another type throws.
        /// </summary>
        public IStringToIntMapItem this[object key]
        {
            get
            {
                string stringKey = key as string;
                if (stringKey == null)
                    return DynamicSettingsCollection[(int)key];

                return Find(stringKey);
            }
        }

        public int Count
        {
            get { return DynamicSettingsCollection.Count; }
        }

        /// <summary>
        /// Clears the value but keeps the item, so Count and enumeration still include it; an
        /// unknown key does nothing.
        /// </summary>
        public void Remove(string key)
        {
            StringToIntMapItem item = Find(key);
            if (item != null)
                item.Value = null;
        }

        public IEnumerator GetEnumerator()
        {
            return DynamicSettingsCollection.GetEnumerator();
        }
        
        private StringToIntMapItem Find(string key)
        {
            return DynamicSettingsCollection
                .FirstOrDefault(item => item.Key == key);
        }

        private StringToIntMapItem CreateItemInternal(string key)
        {
            return new StringToIntMapItem(this, key);
        }

        public override void Reload()
        {
            ReloadNonDirtyData(CreateItemInternal);
        }

        public override void Save()
        {
            DynamicSettingsCollection.ForEach(item => item.Save());

            // we need to delete subkey tree if the string-to-int map is empty and the subkey exists
            if (RegistryHelper.ListValues(RootKey, RegistryBranch).Count == 0 &&
                    RegistryHelper.IsKeyExist(RootKey, RegistryBranch))
                RegistryHelper.DeleteSubKeyTree(RootKey, RegistryBranch);

            // Refills the collection last, after every item has saved and any delete has run.
            ReloadNonDirtyData(CreateItemInternal);
        }

        public bool IsItemExist(string key)
        {
            return (Find(key) != null);
        }  
    }
}
