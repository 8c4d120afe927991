/*
 * Holds two Boolean registry values for one data-entry field, whether it is mandatory and whether
 * it is shown, with defaults taken from the DataField passed in.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry
{
    internal class DataEntryProperty : SettingsBag, IDataEntryProperty
    {
        private readonly BooleanSetting _mandatory;
        private readonly BooleanSetting _show;
        private readonly LNDataField _field;

        internal DataEntryProperty(SettingsBag owner, DataField dataField, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            _field = dataField.Field;
            // Value names use the field's numeric enum value, not its name. A field whose value is
            // 7 is stored as 7_mandatory and 7_show, so renumbering LNDataField would detach the
            // stored settings.
            var fieldInt = (int)dataField.Field;
            AddSettingToBag(_mandatory = new BooleanSetting(this, fieldInt + "_mandatory", dataField.Mandatory));
            AddSettingToBag(_show = new BooleanSetting(this, fieldInt + "_show", dataField.Show));
        }

        public bool Mandatory
        {
            get { return _mandatory.BooleanValue; }
            set { _mandatory.Value = value; }
        }

        public bool Show
        {
            get { return _show.BooleanValue; }
            set { _show.Value = value; }
        }

        public LNDataField Field
        {
            get { return _field; }
        }
    }
}
