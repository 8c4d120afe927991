/*
 * Base for settings proxies: holds the product configuration and a private lock, and forwards Save
 * and Reload to each manager registered with Add, in registration order, under that lock. IsDirty
 * is true when the feature-specific settings bag or any registered manager is dirty.
 */
using System.Collections.Generic;
using System.Linq;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.SDK.Configuration.ConfigurationProxy
{
    internal class SettingsStorageManager : ISettingsStorageManager
    {
        private readonly object _syncRoot;
        private readonly List<ISettingsStorageManager> _settingsStorageManagers = new List<ISettingsStorageManager>();

        public SettingsStorageManager(IProductConfiguration productConfiguration)
        {
            ProductConfiguration = productConfiguration;
            _syncRoot = new object();
        }

        public void Add(ISettingsStorageManager settingsStorageManager)
        {
            lock (_syncRoot)
            {
                _settingsStorageManagers.Add(settingsStorageManager);
            }
        }

        public virtual void Save()
        {
            lock (_syncRoot)
            {
                _settingsStorageManagers.ForEach(it => it.Save());
            }
        }

        public virtual void Reload()
        {
            lock (_syncRoot)
            {
                _settingsStorageManagers.ForEach(it => it.Reload());
            }
        }

        public virtual bool IsDirty
        {
            get
            {
                // Checked first and outside the lock; the cast requires FeatureSpecificSettings to
                // implement ISettingsBag, otherwise it throws InvalidCastException.
                if (((ISettingsBag)ProductConfiguration.FeatureSpecificSettings).IsDirty)
                {
                    return true;
                }

                lock (_syncRoot)
                {
                    // Any stops at the first dirty manager, and an empty list yields false.
                    return _settingsStorageManagers.Any(it => it.IsDirty);
                }
            }
        }

        protected IProductConfiguration ProductConfiguration { get; set; }
        protected object SyncRoot { get { return _syncRoot; } }
    }
}
