using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry
{
    /// <summary>
    ///  Helper structure associating LNDataField with its UI setting for mandatorynes and visibility
    /// </summary>

    internal struct DataField
    {
        /// <summary>
        /// Mirrors IDataEntryProperty; because this is a struct, each copy changes independently.
        /// </summary>
        public LNDataField Field;
        public bool Mandatory;
        public bool Show;
    }
}
