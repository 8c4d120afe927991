/*
 * Device communication settings over the product configuration's download settings. It covers a
 * clock sync flag, a connection timeout, and a port list created once on first access under
 * SyncRoot and passed to Add.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Download.Abstract;
using ObroRo.SDK.Types;
using ObroRo.SDK.Types.Extensions;

namespace ObroRo.SDK.Configuration.ConfigurationProxy
{
    internal sealed class DeviceCommunicationConfiguration : SettingsStorageManager, IDeviceCommunicationConfiguration
    {
        private readonly IDownloadSettings _downloadSettings;
        private volatile PortInfoList _portInfoList;

        public DeviceCommunicationConfiguration(IProductConfiguration productConfiguration)
            : base(productConfiguration)
        {
            _downloadSettings = productConfiguration.FeatureSpecificSettings.DownloadSettings;
        }

        public bool SyncDeviceTime
        {
            // Stored as an integer: only 1 reads as true, so a stored 2 reads as false. The setter
            // writes 1 or 0.
            get { return _downloadSettings.ClockUpdateEnabled == 1; }
            set { _downloadSettings.ClockUpdateEnabled = value ? 1 : 0; }
        }

        public IPortInfoList Ports
        {
            get
            {
                if (_portInfoList == null)
                {
                    lock (SyncRoot)
                    {
                        if (_portInfoList == null)
                        {
                            Add(_portInfoList = new PortInfoList(ProductConfiguration));
                        }
                    }
                }

                return _portInfoList;
            }
        }

        public SdkConnectionTimeout ConnectionTimeout
        {
            get { return EnumTypesConverter.ToImportedType(_downloadSettings.ExtendedTimeoutValue); }
            set
            {
                // The timeout value and IsExtendedTimeoutUsed are updated together under SyncRoot.
                // The flag is true only when Extended is chosen; any other SdkConnectionTimeout
                // writes false.
                lock (SyncRoot)
                {
                    _downloadSettings.ExtendedTimeoutValue = EnumTypesConverter.ToInternalType(value);
                    _downloadSettings.IsExtendedTimeoutUsed = value == SdkConnectionTimeout.Extended;
                }
            }
        }
    }
}
