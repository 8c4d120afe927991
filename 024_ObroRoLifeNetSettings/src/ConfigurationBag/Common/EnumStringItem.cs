/*
 * Exposes one string setting keyed by an integer id in text form, with the id and the stored
 * string as properties.
 */
using System;
using System.Globalization;
using ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.Common
{
    internal class EnumStringItem : StringSetting, IEnumStringItem
    {
        internal EnumStringItem(SettingsBag ownerSettings, Int32 id)
            : base(ownerSettings, id.ToString(), null, false)
        {
        }

        public Int32 Id
        {
            // Example: id 42 is stored under key "42" and read back as 42.
            get { return Convert.ToInt32(Key, CultureInfo.InvariantCulture); }
        }

        public string ItemValue
        {
            get { return StringValue; }
            set { Value = value; }
        }
    }
}
