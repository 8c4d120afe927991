/*
 * Holds the stored settings for one incident data item: whether it is mandatory, a numeric filter
 * and a label. The constructor registers each setting with the bag under the given root key and
 * branch and uses the caller's label as the label's default. The enumeration value is kept only in
 * memory.
 */
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard
{
    internal class IncidentData : SettingsBag, IIncidentData
    {
        private readonly BooleanSetting _mandatory;
        private readonly DWordSetting _filter;
        private readonly StringSetting _label;
        private readonly IncidentDataEnum _enumeration;

        internal IncidentData(SettingsBag owner, IncidentDataEnum enumeration, string label, RootKeys rootKey, string branch) : base(owner, rootKey, branch)
        {
            // Each assignment inside the call stores the field and registers the same object with
            // the bag in one step.
            AddSettingToBag(_mandatory = new BooleanSetting(this, RegKeyValueNames.IncidentDataMandatory, IncidentDataDefaults.IncidentDataMandatory));
            AddSettingToBag(_filter = new DWordSetting(this, RegKeyValueNames.IncidentDataFilter, IncidentDataDefaults.IncidentDataFilter));
            AddSettingToBag(_label = new StringSetting(this, RegKeyValueNames.IncidentDataLabel, label));

            _enumeration = enumeration;
        }

        private static class IncidentDataDefaults
        {
            public const bool IncidentDataMandatory = false;
            public const int IncidentDataFilter = 0;
        }

        public bool Mandatory
        {
            get
            {
                return _mandatory.BooleanValue;
            }
            set
            {
                _mandatory.Value = value;
            }
        }

        public int Filter
        {
            get
            {
                return _filter.DWordValue;
            }
            set
            {
                _filter.Value = value;
            }
        }

        public string Label
        {
            get
            {
                return _label.StringValue;
            }
            set
            {
                _label.Value = value;
            }
        }

        /// <summary>
        /// Set at construction and not backed by a setting, so it has no setter and is never read
        /// from storage.
        /// </summary>
        public IncidentDataEnum Enumeration
        {
            get
            {
                return _enumeration;
            }
        }
    }
}
