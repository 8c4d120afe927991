using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm
{
    /// <summary>
    /// Custom device converters: under the DeviceConverters key, one subkey per short device name
    /// holds the converter name in a value named after the data format.
    /// </summary>
    internal class DeviceConverterProvider : IDeviceConverterProvider
    {
        private readonly RootKeys _rootKey;
        private readonly string _location;

        internal DeviceConverterProvider(RootKeys rootKey, string location)
        {
            _rootKey = rootKey;
            _location = location;
        }

        /// <summary>
        /// Returns null when no converter is configured for the device and format.
        /// </summary>
        public string ProvideConverterName(string shortDeviceName, string shorDataFormat)
        {
            return RegistryHelper.ReadValue(_rootKey, RegistryBranchProvider.ComposePath(_location, shortDeviceName), shorDataFormat) as string;
        }
    }
}
