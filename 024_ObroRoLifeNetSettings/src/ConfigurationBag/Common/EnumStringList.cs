/*
 * Keeps a numbered list of strings in a settings bag. Each entry is an item whose integer id is
 * parsed from a string and whose text is held in ItemValue. The constructor and Reload fill the
 * collection through ReloadNonDirtyData, passing it CreateNew as the factory, and Add reuses that
 * factory for new entries. Text lookups go through Find, number lookups through the indexer, and
 * Save has every item write itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.Common
{
    /// <summary>
    ///     Represents a list of string values particularized by numbers.
    /// </summary>
    internal class EnumStringList : DynamicSettingsBag<IEnumStringItem>, IEnumStringList
    {
        internal EnumStringList(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            ReloadNonDirtyData(CreateNew);
        }

        public int Count { get { return DynamicSettingsCollection.Count; } }

        public IEnumerator GetEnumerator()
        {
            return DynamicSettingsCollection.GetEnumerator();
        }

        /// <summary>
        /// Looks an entry up by its numeric id, not by its position in the collection.
        /// </summary>
        IEnumStringItem IEnumStringList.this[int id] { get { return DynamicSettingsCollection.Find(item => item.Id == id); } }

        private IEnumStringItem CreateNew(string value)
        {
            // Parses with the invariant culture so ids read the same on every locale; a string
            // that is not an integer makes Convert throw.
            return new EnumStringItem(this, Convert.ToInt32(value, CultureInfo.InvariantCulture));
        }

        public void Add(string newValue)
        {
            var oldItem = Find(newValue);
            if (oldItem == null)
            {
                // The new id is the current count, so with three entries the next one gets id 3;
                // text that is already present is skipped, so no duplicate is added.
                var newItem = CreateNew(DynamicSettingsCollection.Count.ToString());
                newItem.ItemValue = newValue;
                DynamicSettingsCollection.Add(newItem);
            }
        }

        public void Remove(string itemToRemove)
        {
            var item = Find(itemToRemove);
            if (item != null)
            {
                // The entry stays in the collection with its id and only its value is cleared, so
                // Count does not drop.
                item.ItemValue = null;
            }
        }

        private IEnumStringItem Find(string value)
        {
            return DynamicSettingsCollection.FirstOrDefault(item => item.ItemValue == value);
        }

        public bool Exist(string value)
        {
            return Find(value) != null;
        }

        public override void Reload()
        {
            ReloadNonDirtyData(CreateNew);
        }

        public override void Save()
        {
            DynamicSettingsCollection.Cast<EnumStringItem>().ToList().ForEach(item => item.Save());
        }
    }
}
