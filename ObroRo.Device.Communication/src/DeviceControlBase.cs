using System;
using System.Runtime.InteropServices;
using ObroRo.Device.Communication.Abstract;

namespace ObroRo.Device.Communication
{
    /// <summary>
    /// Base of the device controls. A control belongs to the device at <see cref="DevicePath"/> and
    /// disposes itself when its device manager reports that device removed.
    /// </summary>
    [ComVisible(true)]
    [Guid("E561AA9D-BD81-42E1-8C79-2D799DAAE507")]
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class DeviceControlBase : IDeviceControl
    {
        private IDeviceDisconnectionNotifier _disconnectionNotifier;

        protected DeviceControlBase(string devicePath, IDeviceDisconnectionNotifier disconnectionNotifier)
        {
            DevicePath = devicePath;
            _disconnectionNotifier = disconnectionNotifier;
            if (_disconnectionNotifier != null)
            {
                _disconnectionNotifier.DeviceDisconnected += DisconnectionNotifierDeviceDisconnected;
            }
        }

        /// <summary>
        /// The system path of the device.
        /// </summary>
        public string DevicePath { get; private set; }

        public abstract IRecordDescriptorList GetPatientRecords();

        public abstract void AdjustTimeToSystemTime();

        /// <summary>
        /// Stops listening for the removal of the device. Derived controls release the device after
        /// calling this.
        /// </summary>
        public virtual void Dispose()
        {
            IDeviceDisconnectionNotifier notifier = _disconnectionNotifier;
            _disconnectionNotifier = null;
            if (notifier != null)
            {
                notifier.DeviceDisconnected -= DisconnectionNotifierDeviceDisconnected;
            }
        }

        private void DisconnectionNotifierDeviceDisconnected(object sender, RemovedEventArgs e)
        {
            if (string.Equals(e.DevicePath, DevicePath, StringComparison.OrdinalIgnoreCase))
            {
                Dispose();
            }
        }
    }
}
