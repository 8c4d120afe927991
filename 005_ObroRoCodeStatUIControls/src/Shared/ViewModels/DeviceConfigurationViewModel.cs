/*
 * Reads a case report's device details once, at construction, and exposes them as read-only
 * strings for a blocking popup. The details are the model, serial number, description,
 * configuration string, software revision and record id. When the report yields no device episode
 * reference, every device field becomes an empty string, but DprId is still set. The software
 * revision falls back to parsing the episode's report when the device gives none.
 */
using System;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.CSS.ToolBox;
using ObroRo.Interop.LifenetInterfaceDefs;


namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels {



    public class DeviceConfigurationViewModel : ChildAsyncViewModel, IBlockingPopup {
        
        private readonly string _deviceType;
        private readonly string _deviceSerialNumber;
        private readonly string _deviceId;
        private readonly string _deviceConfigurationString;
        private readonly string _deviceSoftwareVersion;
        private readonly string _dprId;

        #region Constructors
        /// <summary>
        /// caseReport is null-checked, but ParentDevicePatientRecord is dereferenced without a
        /// check.
        /// </summary>
        public DeviceConfigurationViewModel(IRootContext rootContext, IReportEntity caseReport)
        : base(rootContext) {
            if (caseReport == null) throw new ArgumentNullException("caseReport");

            _dprId = caseReport.ParentDevicePatientRecord.DPRId;

            // The reference is disposed when the using block ends, so every value is read into a
            // field inside it.
            using (IDeviceEpisodeReference deviceEpisodeReference = caseReport.CreateDeviceEpisodeReference()) {
                // With no reference, the five device fields are set to empty strings rather than
                // left null; _dprId was assigned before this and keeps its value.
                if (deviceEpisodeReference == null) {
                    _deviceType = string.Empty;
                    _deviceSerialNumber = string.Empty;
                    _deviceId = string.Empty;
                    _deviceConfigurationString = string.Empty;
                    _deviceSoftwareVersion = string.Empty;
                    return;
                }

                IDevice device = deviceEpisodeReference.Value.Device();
                // Each value is null-coalesced, then trimmed: " X10 " becomes "X10" and null
                // becomes "".
                _deviceType = (device.Model ?? string.Empty).Trim();
                _deviceSerialNumber = (device.SerialNumber ?? string.Empty).Trim();
                _deviceId = (device.DeviceDescription ?? string.Empty).Trim(); 
                _deviceConfigurationString = (device.Configuration().ConfigString ?? string.Empty).Trim();
                _deviceSoftwareVersion = GetRevisionString(deviceEpisodeReference.Value);
            }
        }

        /// <summary>
        /// Uses the trimmed SoftwareRevision unless it is empty; only then is the episode's report
        /// parsed by AudioBannerParser, and that result is returned without trimming.
        /// </summary>
        private static string GetRevisionString(IDeviceEpisode deviceEpisode) {
            string deviceSoftwareVersion = (deviceEpisode.Device().SoftwareRevision ?? string.Empty).Trim();
            if (string.IsNullOrEmpty(deviceSoftwareVersion))
                deviceSoftwareVersion = AudioBannerParser.Parse(deviceEpisode.Report()).DeviceSoftwareVersion;
            return deviceSoftwareVersion;
        }

        #endregion

        #region Public Properties
        public string DeviceType {
            get { return _deviceType; }
        }
        public string DeviceSerialNumber {
            get { return _deviceSerialNumber; }
        }
        public string DeviceId {
            get { return _deviceId; }
        }
        public string DeviceConfigurationString {
            get { return _deviceConfigurationString; }
        }
        public string DeviceSoftwareVersion {
            get { return _deviceSoftwareVersion; }
        }
        public string DprId {
            get { return _dprId; }
        }
        #endregion

        /// <summary>
        /// Explicit interface implementation with an empty body, so activation does nothing.
        /// </summary>
        void IBlockingPopup.PopupActivated() {
        }

        /// <summary>
        /// Returns false on every call.
        /// </summary>
        public bool TryClose() {
            return false;
        }
    }
}
