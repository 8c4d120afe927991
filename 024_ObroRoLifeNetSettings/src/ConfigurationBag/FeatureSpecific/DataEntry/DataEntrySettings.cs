/*
 * Exposes four child settings groups under one data-entry branch, each created on first access
 * rather than in the constructor. Every getter follows the same pattern: a null check without a
 * lock, then a lock on that child's own lock object and a second null check. This way, concurrent
 * first callers build and register a single instance. The property list gets this bag's own
 * branch, while custom fields, locations and responders each get a subkey composed from this
 * branch and a constant key name.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.Common;
using ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry
{
    internal class DataEntrySettings : SettingsBag, IDataEntrySettings
    {
        /// <summary>
        /// Null until the matching property is first read; after that each field keeps the one
        /// instance passed to AddSettingToBag.
        /// </summary>
        private DataEntryPropertyList _dataEntryPropertyList;
        private CustomFieldList _customFieldList;
        private EnumStringList _locations;
        private EnumStringList _responders;

        internal DataEntrySettings(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
        }

        public IDataEntryPropertyList DataEntryProperties
        {
            get
            {
                if (_dataEntryPropertyList == null)
                {
                    // Each child has its own lock object, so building one list never blocks first
                    // access to another.
                    lock (_dataEntryPropertiesLocker)
                    {
                        // Rechecked inside the lock because another thread may have created the
                        // list between the outer check and taking the lock; without it a second
                        // instance would be built and added to the bag.
                        if (_dataEntryPropertyList == null)
                            AddSettingToBag(_dataEntryPropertyList = new DataEntryPropertyList(this, RootKey, RegistryBranch));
                    }
                }

                return _dataEntryPropertyList;
            }

        }
        private readonly object _dataEntryPropertiesLocker = new object();

        public ICustomFieldsSettings CustomFieldList
        {
            get
            {
                if (_customFieldList == null)
                {
                    lock (_customFieldListLocker)
                    {
                        if (_customFieldList == null)
                            AddSettingToBag(_customFieldList = new CustomFieldList(this, RootKey, RegistryBranchProvider.ComposePath(RegistryBranch, RegKeys.CustomFields)));
                    }
                }

                return _customFieldList;
            }
        }
        private readonly object _customFieldListLocker = new object();


        public IEnumStringList Locations
        {
            get
            {
                if (_locations == null)
                {
                    lock (_locationsLocker)
                    {
                        if (_locations == null)
                            AddSettingToBag(_locations = new EnumStringList(this, RootKey, RegistryBranchProvider.ComposePath(RegistryBranch, RegKeys.Locations)));
                    }
                }

                return _locations;
            }
        }
        private readonly object _locationsLocker = new object();


        public IEnumStringList Responders
        {
            get
            {
                if (_responders == null)
                {
                    lock (_respondersLocker)
                    {
                        if (_responders == null)
                            AddSettingToBag(_responders = new EnumStringList(this, RootKey, RegistryBranchProvider.ComposePath(RegistryBranch, RegKeys.Responders)));
                    }
                }

                return _responders;
            }
        }
        private readonly object _respondersLocker = new object();
    }

}
