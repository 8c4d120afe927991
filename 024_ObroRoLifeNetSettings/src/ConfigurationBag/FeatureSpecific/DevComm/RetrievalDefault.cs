/*
 * Wraps one integer setting whose key is a device type name, exposing its stored value and the
 * device type parsed from that key.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm
{
    internal class RetrievalDefault : DWordSetting, IRetrievalDefault
    {
        internal RetrievalDefault(SettingsBag ownerSettings, string deviceType, int? defaultValue)
            : base(ownerSettings, deviceType, defaultValue, false)
        {
        }

        public int Value
        {
            get { return DWordValue; }
            set { base.Value = value; }
        }

        public DeviceType DeviceType
        {
            // Enum.Parse is case-sensitive here and throws if the key names no DeviceType member.
            get { return (DeviceType) System.Enum.Parse(typeof (DeviceType), Key); }
        }
    }
}
