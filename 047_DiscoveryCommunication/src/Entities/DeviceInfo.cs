/*
 * Gathers a device's identification during construction and exposes it to COM clients as
 * ITrueCprDeviceInfo. The constructor asks Endpoint0Communications for the protocol version, then
 * reads the device summary through a MultiPacketCommunication built on the same USB device and
 * endpoint object. It then assigns a fresh GUID key and finally creates the DiscoveryDevice
 * returned as DeviceControl. UsbException and CommunicationException from the two queries are
 * swallowed, so construction still succeeds, with a zero version or a placeholder device ID.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Discovery.Communication.Exceptions;
using Discovery.Communication.Requests;
using Discovery.UsbCommunication;
using ObroRo.Device.Communication.Abstract;

namespace Discovery.Communication.Entities
{
    [Guid("B3DB07DB-5155-4BF3-AD51-36A021F73425")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class DeviceInfo : ITrueCprDeviceInfo
    {
        #region Fields
        /// <summary>
        /// Mutable struct held by value, so it must be changed through this field: the
        /// DeviceSummary property returns a copy, and the setters below change only this cached
        /// copy.
        /// </summary>
        private DeviceSummary _deviceSummary;
        /// <summary>
        /// Stays 0 when the version query throws one of the two caught exceptions, because the
        /// readonly field is then never assigned.
        /// </summary>
        private readonly ushort _protocolVersion;
        /// <summary>
        /// Put into DeviceId when the summary cannot be read, so callers see a visible marker; the
        /// other summary strings stay null in that case.
        /// </summary>
        private const string InvalidDeviceId = "### Cannot get device info ###";
        private readonly DiscoveryDevice _discoveryDevice;
        private readonly UsbDevice _usbDevice;
        #endregion

        #region Constructors
        internal DeviceInfo(UsbDevice usbDevice, string devicePath, IDeviceDisconnectionNotifier disconnectionNotifier)
        {
            _usbDevice = usbDevice;
            var endpoint0Communications = new Endpoint0Communications(usbDevice);

            // Sequence 2: Get the protocol version
            try
            {
                _protocolVersion = endpoint0Communications.GetVersion();
            }
            catch (UsbException)
            {
            }
            catch (CommunicationException)
            {
            }

            // Sequence 3: Get device summary info
            var isCommandSuccessful = false;
            try
            {
                // Reuses the endpoint object from the version query. Any exception other than the
                // two caught types propagates out of the constructor.
                var multiPacketCommunication = new MultiPacketCommunication(usbDevice, endpoint0Communications);
                _deviceSummary = multiPacketCommunication.GetDeviceSummary();
                isCommandSuccessful = true;
            }
            catch (UsbException)
            {
            }
            catch (CommunicationException)
            {
            }

            if (!isCommandSuccessful)
            {
                _deviceSummary.DeviceId = InvalidDeviceId;
            }

            // Sequence 4: Create a globally unique identifier for the device information.
            Key = Guid.NewGuid().ToString();

            // Created last, so the version, summary and Key are already set when this instance is
            // handed to the device control.
            _discoveryDevice = new DiscoveryDevice(this, devicePath, disconnectionNotifier);
        }
        #endregion

        #region Properties
        public UsbDevice UsbDevice
        {
            get { return _usbDevice; }
        }

        internal DeviceSummary DeviceSummary
        {
            get { return _deviceSummary; }
        }

        internal void SetDeviceId(string deviceId)
        {
            _deviceSummary.DeviceId = deviceId;
        }

        public string DeviceId
        {
            get { return DeviceSummary.DeviceId; }
        }

        public string DeviceModel
        {
            get { return DeviceSummary.DeviceModel; }
        }

        public string SerialNumber
        {
            get { return DeviceSummary.SerialNumber; }
        }

        public string McuSoftwareVersion
        {
            get { return DeviceSummary.McuSoftwareVersion; }
        }

        public string DspSoftwareVersion
        {
            get { return DeviceSummary.DspSoftwareVersion; }
        }

        public string DeviceHardwareVersion
        {
            get { return DeviceSummary.DeviceHardwareVersion; }
        }

        public string GraphicsVersion
        {
            get { return DeviceSummary.GraphicsVersion; }
        }

        public string AudioVersion
        {
            get { return DeviceSummary.AudioVersion; }
        }

        public ushort ProtocolVersion
        {
            get { return _protocolVersion; }
        }

        public IDeviceControl DeviceControl
        {
            get { return _discoveryDevice; }
        }

        /// <summary>
        /// Random for each instance, so two DeviceInfo objects for the same physical device get
        /// different keys.
        /// </summary>
        public string Key { get; private set; }
        #endregion

        #region External Communication
        internal void SetSerialNumber(string serialNumber)
        {
            _deviceSummary.SerialNumber = serialNumber;
        }

        internal void SetDeviceModel(string modelNumber)
        {
            _deviceSummary.DeviceModel = modelNumber;
        }

        internal void SetHardwareVersion(string hardwareVersion)
        {
            _deviceSummary.DeviceHardwareVersion = hardwareVersion;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the device control, which holds a reference to this object, before the USB
        /// device itself.
        /// </summary>
        public void Dispose()
        {
            _discoveryDevice.Dispose();
            _usbDevice.Dispose();
        }

        #endregion
    }
}
