/*
 * Keeps the child settings dictionaries of one parent dictionary, found by name. GetStorage
 * returns a child already held or builds a new one that copies the parent's root key, registry
 * branch and encryption flag, then reloads it and keeps it. Count, the indexer and the enumerator
 * see only children that GetStorage has already created.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.ApplicationSpecific.CustomSettings
{
    internal class SettingsDictionariesImpl : ISettingsDictionaries
    {
        private readonly SettingsDictionaryImpl _parentStorage;
        private readonly List<SettingsDictionaryImpl> _storages = new List<SettingsDictionaryImpl>();

        public SettingsDictionariesImpl(SettingsDictionaryImpl parentStorage)
        {
            _parentStorage = parentStorage;
        }

        #region ISettingsDictionaries Members

        public int Count
        {
            get { return _storages.Count; }
        }

        public ISettingsDictionary1 GetStorage(string storageName)
        {
            // The list is private and only GetStorage adds to it, and only when no entry has the
            // name, so SingleOrDefault never finds two matches.
            SettingsDictionaryImpl storage = _storages.SingleOrDefault(it => it.Name == storageName);
            if (storage == null)
            {
                storage = new SettingsDictionaryImpl(null, _parentStorage, storageName, _parentStorage.RootKey, _parentStorage.RegistryBranch, _parentStorage.IsEncrypted);
                // Reload runs before Add, so if it throws, the child is not kept and the next call
                // with that name tries again.
                storage.Reload();
                _storages.Add(storage);
            }
            return storage;
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return _storages.GetEnumerator();
        }

        #endregion

        #region IEnumerable<ISettingsDictionary> Members

        public ISettingsDictionary this[int index]
        {
            get { return _storages[index]; }
        }

        #endregion
    }
}
