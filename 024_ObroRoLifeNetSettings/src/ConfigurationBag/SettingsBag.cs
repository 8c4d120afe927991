/*
 * Models a registry branch as a node in a tree of bags. Each bag keeps its owner bag, root key and
 * branch path, plus a flat list of children that may be settings or nested bags. IsDirty, Reload
 * and Save are forwarded to every child in insertion order, so a call on a top bag reaches every
 * setting beneath it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.LifeNetSettings.Storage;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag
{
    /// 
    /// Can be considered as REGISTRY KEY.
    /// 
    /// It references it's parent and contains childs.
    /// 
    internal abstract class SettingsBag : ISettingsBag
    {
        protected SettingsBag(SettingsBag ownerSettingsBag, RootKeys rootKey, SettingLocation location)
            : this(ownerSettingsBag, rootKey, RegistryBranchProvider.ProvideRegistryBranch(location))
        { }
        
        protected SettingsBag(SettingsBag ownerSettingsBag, RootKeys rootKey, string branch)
        {
            // A null owner marks a top-level bag; IsWellKnownBranch stops climbing there.
            ParentStorage = ownerSettingsBag;
            RegistryBranch = branch;
            RootKey = rootKey;
        }

        internal SettingsBag ParentStorage { get; private set; }

        internal string RegistryBranch { get; private set; }

        internal RootKeys RootKey { get; private set; }

        public virtual bool IsDirty
        {
            // True when at least one child reports dirty; a bag with no children is never dirty.
            get { return _settingsEntities.Any(entity => entity.IsDirty); }
        }

        /// <summary>
        /// Resets isDirty flag
        /// 
        /// Not so good. Encapsulation of inializations and mechanics of reload 
        /// 
        /// </summary>
        public virtual void Reload()
        {
            _settingsEntities.ForEach(settingEntity => settingEntity.Reload());
        }

        public virtual void Save()
        {
            _settingsEntities.ForEach(settingEntity => settingEntity.Save());
        }
        
        protected bool IsWellKnownBranch(SettingLocation settingLocation)
        {
            // The walk starts at this bag itself, so a match on its own branch counts, then climbs
            // owner by owner until it passes the top-level bag.
            var parent = this;
            do
            {
                if (parent.RegistryBranch == RegistryBranchProvider.ProvideRegistryBranch(settingLocation))
                {
                    return true;
                }
                parent = parent.ParentStorage;
            }
            while (parent != null);

            return false;
        }
        
        private readonly List<ISettingsBag> _settingsEntities = new List<ISettingsBag>();

        protected void AddSettingToBag(ISettingsBag setting)
        {
            _settingsEntities.Add(setting);
        }

        protected void ClearSettingBag(SettingsBag settingsBag)
        {
            // Removes only Setting children whose OwnerEntity is exactly the given bag. The
            // matches are copied with ToList first, since removing from the list while enumerating
            // it would throw.
            var bagSett = _settingsEntities.OfType<Setting>().Where(setting => setting.OwnerEntity == settingsBag).ToList();

            foreach (var setting in bagSett)
            {
                _settingsEntities.Remove(setting);
            }
        }

        internal T Find<T>(Func<T, bool> func)
        {
            // Matches the exact runtime type, so subclasses of T are skipped; returns default(T)
            // when nothing matches.
            return _settingsEntities.Where(it => it.GetType() == typeof(T)).Cast<T>().FirstOrDefault(func);
        }
    }
}
