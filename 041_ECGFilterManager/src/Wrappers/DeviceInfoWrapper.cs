/*
 * Holds three device description strings passed at construction and exposes them read-only through
 * IDeviceInfo, stored exactly as given.
 */
using ObroRo.Interop.ECGFilterLib;

namespace ECGFilterManager.Wrappers
{
    /// <summary>
    /// Basic device info.
    /// </summary>
    internal class DeviceInfoWrapper : IDeviceInfo
    {
        #region CTORs

        internal DeviceInfoWrapper(string modelType, string presName, string softwareRevision)
        {
            ModelType = modelType;
            PresName = presName;
            SoftwareRevision = softwareRevision;
        }

        #endregion

        #region IDeviceInfo Members

        public string ModelType { get; private set; }

        public string PresName { get; private set; }

        public string SoftwareRevision { get; private set; }

        #endregion
    }
}
