namespace ObroRo.LifeNetSettings.ConfigurationBag.Common
{
    using Abstract;

    /// <summary>
    /// A common class to represent a settings bag entry that has named integer values
    /// stored based on the key name as the value name.
    /// This class inherits from DWordSetting so as to provide address to the key value as well.
    /// </summary>
    internal class StringToIntMapItem : DWordSetting, IStringToIntMapItem
    {
        #region Constructor

        /// <summary>
        /// Creates an instance of StringToIntMapItem class using specified ownerBag and key.
        /// </summary>
        /// <param name="ownerSettings">the SettingsBag object that owns this instance. This object 
        /// will provide the registry keys required to get or set the value.</param>
        /// <param name="key">The key under which the integer value item is to be stored.
        /// The key will also be used as the value name to store/get values under the specified location.</param>
        internal StringToIntMapItem(SettingsBag ownerSettings, string key) : base(ownerSettings, key)
        {
        }

        #endregion Constructor

        #region Data

        /// <summary>
        /// Gets or sets the integer value stored by the registry value which has the same name
        /// as the value of the key field of this setting.
        /// </summary>
        public int SettingValue
        {
            get
            {
                // The getter reads DWordValue and the setter writes through the inherited Value,
                // so this item uses the same storage as any DWordSetting built on the same key.
                return this.DWordValue;
            }
            set
            {
                this.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the key name associated with the registry value name.
        /// The name in this case will be the same as the key value that this object
        /// inherited from DWordSetting.
        /// </summary>
        public string Name
        {
            get
            {
                // Read-only. The name is fixed at construction by the key passed to the base, so a
                // different name needs a new item.
                return this.Key;
            }
        }

        #endregion Data
    }
}
