using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.ApplicationSpecific.CustomSettings;
using ObroRo.LifeNetSettings.ConfigurationBag.Common;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ExporterPresets.Abstract;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ExporterPresets
{
    class ExporterPresetsSettingsBagImpl : DynamicSettingsBagCollection<IExporterPresetSettingsBag>, IExporterPresetsSettingsBag
    {
       /// <summary>
       /// Presets that have left the collection but whose registry subkeys are still to be deleted
       /// at the next Save. Reload discards this list.
       /// </summary>
       private readonly List<ExporterPresetSettingsImpl> _items2Delete = new List<ExporterPresetSettingsImpl>();

        internal ExporterPresetsSettingsBagImpl(SettingsBag owner, RootKeys rootKey, string registryBranch)
            : base(owner, rootKey, registryBranch)
        {
            // these sub-settings are for enumeration only
            // construction does not require full sub-setting reload => defer reloading to default engine
            ReloadNonDirtyData((id, key, branch) =>new ExporterPresetSettingsImpl(this, key, RegistryBranchProvider.ComposePath(RegistryBranch, id))
            {
                PresetId = id
            });
        }

        #region IExporterPresetsSettingsBag implementation
        public void Add(IExporterPresetSettingsBag exporterPresetSettings)
        {
            if (exporterPresetSettings is ExporterPresetSettingsImpl)
            {
                // Other IExporterPresetSettingsBag implementations are ignored without error. Save
                // casts every item to ExporterPresetSettingsImpl and relies on this.
                SettingsBagCollection.Add(exporterPresetSettings);
            }
        }

        public int Count
        {
            get { return SettingsBagCollection.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return SettingsBagCollection.GetEnumerator();
        }

        public IExporterPresetSettingsBag this[int index]
        {
            get { return SettingsBagCollection[index]; }
        }

        public void Remove(IExporterPresetSettingsBag exporterPreset)
        {
            if (exporterPreset is ExporterPresetSettingsImpl)
            {
                // The item leaves the collection at once, but its registry subkey is deleted only
                // by Save.
                SettingsBagCollection.Remove(exporterPreset);
                // Ensure subnode deleted on save
                _items2Delete.Add(exporterPreset as ExporterPresetSettingsImpl);
            }
        }

        public IExporterPresetSettingsBag CreateNew(string clsid)
        {
            // Autogenerate preset name
            var presetName = Guid.NewGuid().ToString("N");
            // Format "N" gives 32 hex digits with no hyphens or braces. The same string names the
            // subkey and is stored as PresetId, which Save uses to delete the subkey. The new
            // preset is not put in the collection, so the caller must Add it before Save writes
            // it.
            var preset = new ExporterPresetSettingsImpl(this, RootKey, RegistryBranchProvider.ComposePath(RegistryBranch, presetName))
                {
                    Clsid = clsid,
                    PresetId = presetName
                };

            return preset;
        }

        /// <summary> 
        /// Reloads all settings in the collection from the registry. Any unsaved changed are lost.
        /// </summary>
        public override void Reload()
        {
            // Pending deletions are dropped, so removed presets whose subkeys still exist come
            // back after the reload.
            _items2Delete.Clear();
            // PresetId is set from the subkey name so that it matches the branch path.
            ReloadNonDirtyData((id, key, branch) => new ExporterPresetSettingsImpl(this, key, RegistryBranchProvider.ComposePath(RegistryBranch, id))
            {
                PresetId = id
            });
        }

        /// <summary>
        /// Save items.
        /// </summary>
        public override void Save()
        {
            // Remove deleted items
            _items2Delete.ToList().ForEach(it => RemoveSettingsBag(it.PresetId));
            // clear deleted items
            _items2Delete.Clear();
            // save items
            SettingsBagCollection.Cast<ExporterPresetSettingsImpl>().ToList().ForEach(it => it.Save());
        }

        #endregion
    }

    class ExporterPresetSettingsImpl : SettingsBag, IExporterPresetSettingsBag
    {
        /// <summary>
        /// The registry value names are "clsid", "Name" and "PresetId". Renaming them leaves values
        /// already stored under the old names unread.
        /// </summary>
        internal ExporterPresetSettingsImpl(SettingsBag owner, RootKeys rootKey, string branch) : base(owner, rootKey, branch)
        {
            // Register the settings
            AddSettingToBag(_clsid = new StringSetting(this, "clsid"));
            AddSettingToBag(_presetName = new StringSetting(this, "Name"));
            AddSettingToBag(_presetId = new StringSetting(this, "PresetId"));
        }

        #region settings
        private readonly StringSetting _clsid;
        private readonly StringSetting _presetName;
        private readonly StringSetting _presetId;

        #endregion

        #region IExporterPresetSettingsBag Members

        /// <summary>
        /// CLSID of the IGtapExporter component or NULL if not available
        /// </summary>
        public string Clsid
        {
            get { return _clsid.StringValue; }
            set { _clsid.Value = value; }
        }

        /// <summary>
        /// Name of this preset
        /// </summary>
        public string Name
        {
            get { return _presetName.StringValue; }
            set { _presetName.Value = value; }
        }

        #endregion

        private ObroRo.Interop.LifenetInterfaceDefs.ISettingsDictionary1 _storage;
        private ObroRo.Interop.LifenetInterfaceDefs.ISettingsDictionary1 _encryptedStorage;

        /// <summary>
        /// Gets the data set for this preset. See component documentation for keys.
        /// </summary>
        /// <param name="isEncrypted">When true, storage is encrypted</param>
        /// <returns></returns>
        public ObroRo.Interop.LifenetInterfaceDefs.ISettingsDictionary1 GetStorage(bool isEncrypted)
        {
            // Plain and encrypted data are kept in separate subkeys under the preset branch.
            var subNodeName = isEncrypted ? @"Encrypted" : @"Simple";

            var storage = isEncrypted ? _encryptedStorage : _storage;
            if (storage == null)
            {
                storage = new SettingsDictionaryImpl(null, null, subNodeName, RootKey, RegistryBranch, isEncrypted);
                var settingsBag = (storage as ISettingsBag);
                // Each dictionary is loaded from the registry before first use and is registered
                // with this bag once, on the first call for its kind.
                settingsBag.Reload();
                AddSettingToBag(settingsBag);
                if (isEncrypted) _encryptedStorage = storage; else _storage = storage;
            }

            return storage;
        }

        // internal, not visible by service layer object
        internal string PresetId
        {
            // This must equal the preset's subkey name, because Save deletes by this value.
            get { return _presetId.StringValue; }
            set { _presetId.Value = value; }
        }
    }
}
