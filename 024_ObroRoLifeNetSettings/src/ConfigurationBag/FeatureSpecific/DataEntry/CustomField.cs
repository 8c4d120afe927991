/*
 * Represents one custom data-entry field as a SettingsBag whose label, default text, type and
 * number are registry values under its own branch. The field's identity comes from the name it was
 * created with.
 */
using System;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry
{
    internal class CustomField : SettingsBag, ICustomFieldSettings
    {
        private readonly StringSetting _label;
        private readonly StringSetting _default;
        private readonly DWordSetting _type;
        private readonly DWordSetting _number;
        private readonly CustomFieldEnum _customField;

        internal CustomField(SettingsBag owner, string customField, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            // The name must match a CustomFieldEnum member exactly, or Enum.Parse throws
            // ArgumentException and construction fails before any setting is registered.
            _customField = (CustomFieldEnum)Enum.Parse(typeof(CustomFieldEnum), customField);

            // Each setting is registered with a null default, so its value comes only from what is
            // stored under this branch or what is later assigned.
            AddSettingToBag(_label = new StringSetting(this, RegKeyValueNames.Label, null));
            AddSettingToBag(_default = new StringSetting(this, RegKeyValueNames.Default, null));
            AddSettingToBag(_type = new DWordSetting(this, RegKeyValueNames.Type, null));
            AddSettingToBag(_number = new DWordSetting(this, RegKeyValueNames.Number, null));
        }

        public string Label
        {
            get { return _label.StringValue; }
            set { _label.Value = value; }
        }

        public string Default
        {
            get { return _default.StringValue; }
            set { _default.Value = value; }
        }

        public int Type
        {
            get { return _type.DWordValue; }
            set { _type.Value = value; }
        }

        public int Number
        {
            get { return _number.DWordValue; }
            set { _number.Value = value; }
        }

        public CustomFieldEnum CustomFieldEnum
        {
            get { return _customField; }
        }
    }
}
