using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ObroRo.Device.Communication.Abstract;

namespace ObroRo.Device.Communication
{
    /// <summary>
    /// Base of the device managers: lists the connected devices of one kind and tells its clients
    /// and the device controls when such a device is connected or removed.
    /// </summary>
    [ComVisible(true)]
    [Guid("4042E719-C390-4480-A211-67E32E1FDC5D")]
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class DeviceManagerBase : IDeviceDisconnectionNotifier
    {
        /// <param name="deviceGuid">The device interface class of the managed devices.</param>
        protected DeviceManagerBase(string deviceGuid)
        {
            DeviceGuid = new Guid(deviceGuid);
        }

        /// <summary>
        /// The device interface class of the managed devices.
        /// </summary>
        public Guid DeviceGuid { get; private set; }

        /// <summary>
        /// Raised when a managed device has been connected, with its device information.
        /// </summary>
        public event DeviceArrivedEventHandler DeviceArrived;

        /// <summary>
        /// Raised when a managed device has been removed, with its path.
        /// </summary>
        public event DeviceRemovedEventHandler DeviceRemoved;

        /// <summary>
        /// Raised for the device controls when a managed device has been removed.
        /// </summary>
        public event EventHandler<RemovedEventArgs> DeviceDisconnected;

        /// <summary>
        /// Gets the managed devices connected now. The caller owns the returned device information.
        /// </summary>
        public DeviceInfoList GetDeviceInfoList()
        {
            var deviceInfoList = new DeviceInfoList();
            FillDeviceInfoList(deviceInfoList);
            return deviceInfoList;
        }

        /// <summary>
        /// Adds the managed devices connected now to <paramref name="deviceInfoList"/>.
        /// </summary>
        protected abstract void FillDeviceInfoList(DeviceInfoList deviceInfoList);

        /// <summary>
        /// Reports a device connected at <paramref name="devicePath"/>; it is handled on a worker thread.
        /// </summary>
        public void NotifyDeviceArrived(string devicePath)
        {
            RunWorker(DeviceArrivedThread, new ArrivedEventArgs(devicePath));
        }

        /// <summary>
        /// Reports the device at <paramref name="devicePath"/> removed; it is handled on a worker thread.
        /// </summary>
        public void NotifyDeviceRemoved(string devicePath)
        {
            RunWorker(DeviceRemovedThread, new RemovedEventArgs(devicePath));
        }

        private static void RunWorker(DoWorkEventHandler work, EventArgs argument)
        {
            var worker = new BackgroundWorker();
            worker.DoWork += work;
            worker.RunWorkerCompleted += (sender, e) => ((BackgroundWorker)sender).Dispose();
            worker.RunWorkerAsync(argument);
        }

        /// <summary>
        /// Lists the devices and raises <see cref="DeviceArrived"/> for the one at the arrived path;
        /// the information of the other devices is disposed.
        /// </summary>
        protected virtual void DeviceArrivedThread(object sender, DoWorkEventArgs e)
        {
            ArrivedEventArgs arrivedEventArgs = (ArrivedEventArgs)e.Argument;
            foreach (IDeviceInfo deviceInfo in GetDeviceInfoList())
            {
                var deviceControl = deviceInfo.DeviceControl as DeviceControlBase;
                if (deviceControl != null && string.Equals(deviceControl.DevicePath, arrivedEventArgs.DevicePath, StringComparison.OrdinalIgnoreCase))
                {
                    DeviceArrivedEventHandler handler = DeviceArrived;
                    if (handler != null)
                    {
                        handler(deviceInfo);
                    }
                }
                else
                {
                    var disposable = deviceInfo as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Tells the device controls first, so the control of the removed device is released before
        /// the clients hear of the removal.
        /// </summary>
        protected virtual void DeviceRemovedThread(object sender, DoWorkEventArgs e)
        {
            RemovedEventArgs removedEventArgs = (RemovedEventArgs)e.Argument;
            EventHandler<RemovedEventArgs> disconnected = DeviceDisconnected;
            if (disconnected != null)
            {
                disconnected(this, removedEventArgs);
            }
            DeviceRemovedEventHandler removed = DeviceRemoved;
            if (removed != null)
            {
                removed(removedEventArgs.DevicePath);
            }
        }
    }
}
