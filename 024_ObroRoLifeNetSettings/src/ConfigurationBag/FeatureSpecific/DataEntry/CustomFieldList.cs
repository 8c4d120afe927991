/*
 * Holds one settings entry per custom field. The constructor creates an entry for every name in
 * CustomFieldEnum, each stored under its own sub-branch named after that enum name. Find looks an
 * entry up by enum value, CreateCustomField appends another entry under the same naming scheme,
 * and Reload and Save pass straight through to every entry in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry
{
    internal class CustomFieldList : SettingsBag, ICustomFieldsSettings
    {
        private readonly List<ICustomFieldSettings> _customFieldSettings = new List<ICustomFieldSettings>();

        internal CustomFieldList(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            var enumNames = Enum.GetNames(typeof (CustomFieldEnum));
            var names = enumNames.ToList();
            // Each path is this bag's branch joined with the enum name, so the value named X lives
            // in sub-branch X of this bag.
            names.ForEach(it => _customFieldSettings.Add(new CustomField(this, it, rootKey, RegistryBranchProvider.ComposePath(RegistryBranch, it))));
        }

        public ICustomFieldSettings Find(CustomFieldEnum customField)
        {
            return _customFieldSettings.FirstOrDefault(item => item.CustomFieldEnum == customField);
        }

        public ICustomFieldSettings CreateCustomField(CustomFieldEnum customField)
        {
            var name = customField.ToString();
            var location = RegistryBranchProvider.ComposePath(RegistryBranch, name);
            var field = CreateCustomFieldInternal(name, RootKey, location);
            // The entry is appended even when one for the same enum value already exists; Find
            // returns the first entry whose CustomFieldEnum matches, so an earlier entry wins over
            // one appended here.
            _customFieldSettings.Add(field);
            return field;
        }

        private CustomField CreateCustomFieldInternal(string customFieldName, RootKeys rootKey, string location)
        {
            return new CustomField(this, customFieldName, rootKey, location);
        }

        public override void Reload()
        {
            _customFieldSettings.ForEach(it => it.Reload());
        }

        public override void Save()
        {
            _customFieldSettings.ForEach(item => item.Save());
        }
    }
}
