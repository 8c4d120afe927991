using Microsoft.Win32;
using ObroRo.LifeNetSettings.ConfigurationBag;
using ObroRo.LifeNetSettings.Storage;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using System;

namespace ObroRo.LifeNetSettings
{
    /// <summary>
    /// 
    /// It knows 
    /// 
    /// 1) How to store itself abstracting it from what, where and how.
    /// 2) What is it given and what is requested
    /// 3) How this setting was changed and needs to sync (e.g. store/re-read) and how to do it.
    /// 4) Performs low level work of syncing.
    /// 
    /// </summary>
    internal abstract class Setting : ISettingsBag
    {
        /// <summary>
        /// Throws ArgumentNullException for an empty key as well as a null one. ownerEntity is not
        /// checked here, but loading and saving read its RootKey and RegistryBranch.
        /// </summary>
        protected Setting(SettingsBag ownerEntity, string key, object defaultValue, bool isEncrypted, RegistryValueKind valueKind)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }
            
            OwnerEntity = ownerEntity;
            Key = key;
            IsEncrypted = isEncrypted;
            DefaultValue = defaultValue;

            // Encrypted values are always stored as strings, and the given valueKind is then
            // ignored.
            ValueKind = isEncrypted ? RegistryValueKind.String : valueKind;

            // A new setting is neither loaded nor changed, so Reload and Save do nothing until a
            // value is loaded or set.
            IsInitialized = false;
            IsDirty = false;
        }

        internal SettingsBag OwnerEntity { get; private set; }

        public RegistryValueKind ValueKind { get; private set; }

        public string Key { get; private set; }

        public bool IsEncrypted { get; private set; }

        public object DefaultValue { get; private set; }

        /// <summary>
        /// Indicator that setting has been initialized.
        /// Means that either it was already taken from registry
        /// or it was forcibly set at least once.
        /// 
        /// Should always be FALSE after Instance creation.
        /// </summary>
        public bool IsInitialized { get; set; }

        /// <summary>
        /// Sets the value and marks the setting as initialized
        /// and not dirty.
        /// BE CAREFUL WITH THIS METHOD!!! 
        /// </summary>
        public virtual void SetNonDirtyValue(object value)
        {
            Value = value;
            // The flags are set after Value, so they override whatever the Value setter does to
            // them.
            IsInitialized = true;
            IsDirty = false;
        }

        /// <summary>
        /// This is used to retrieve setting from registry
        /// without performing check for dirty flag
        /// BE CAREFUL WITH THIS METHOD!!! 
        /// </summary>
        public void ReloadNonDirtyValue()
        {
            // Goes to the registry regardless of IsInitialized and IsDirty.
            RegistryHelper.LoadSetting(OwnerEntity.RootKey, OwnerEntity.RegistryBranch, this);
        }

        /// <summary>
        /// 
        /// Indicator of change.
        /// Setting with dirty flag can be initialized or not. 
        /// </summary>
        public bool IsDirty { get; internal set; }

        /// <summary>
        /// 
        /// Replaces value of setting with fresh from registry.
        /// 
        /// </summary>
        public void Reload()
        {
            // A clean setting is not re-read, and an uninitialized one stays unloaded.
            if (IsInitialized && IsDirty)
            {
                ReloadNonDirtyValue();
            }
        }

        /// <summary>
        /// 
        /// Writes the changed value to the registry.
        /// 
        /// </summary>
        public void Save()
        {
            // Only initialized, changed settings are written. A clean setting never touches the
            // registry.
            if (IsInitialized && IsDirty)
            {
                RegistryHelper.SaveSetting(OwnerEntity.RootKey, OwnerEntity.RegistryBranch, this);
            }
        }

        public abstract object Value { get; internal set; }
    }

}
