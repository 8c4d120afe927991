using System;
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox;
using ObroRo.Device.Communication.Abstract;

namespace ObroRo.LpCr2.Communication
{
    /// <summary>
    /// Convenient class for summarizing basic process device data such as device ID and device control.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("C6240F4F-59B5-4522-A8F7-0EEB705FD758"), ComVisible(true)]
    public class LpCr2DeviceInfo : IDeviceInfo, IDisposable
    {
        #region fields

        /// <summary>
        /// The device control.
        /// </summary>
        private readonly DeviceControl _deviceControl;

        #endregion

        #region public methods

        /// <summary>
        /// Creates the instance of the <see cref="LpCr2DeviceInfo"/> type.
        /// </summary>
        /// <param name="devicePath">The device's path.</param>
        /// <param name="disconnectionNotifier">The device's disconnection notifier.</param>
        /// <returns>The device with the specified path or <see langword="null"/> in case an issue.</returns>
        internal static LpCr2DeviceInfo CreateDeviceInfo(string devicePath, IDeviceDisconnectionNotifier disconnectionNotifier)
        {
            try
            {
                // Reading DeviceId here makes a device without an identifier count as unusable, so
                // the method returns null instead of an instance.
                var result = new LpCr2DeviceInfo(devicePath, disconnectionNotifier);
                var deviceId = result.DeviceId;
                return deviceId != null ? result : null;
            }
            catch (Exception ex)
            {
                // Exceptions are logged at trace level and not rethrown; callers only see null.
                LogHelper.Logger.LogTrace(ex.ToString());
            }

            return null;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Initializes a new instance of the <see cref="LpCr2DeviceInfo"/>.
        /// </summary>
        /// <param name="devicePath">The device's path.</param>
        /// <param name="disconnectionNotifier">The device's disconnection notifier.</param>
        private LpCr2DeviceInfo(string devicePath, IDeviceDisconnectionNotifier disconnectionNotifier)
        {
            _deviceControl = new DeviceControl(devicePath, disconnectionNotifier);
        }

        /// <summary>
        /// Releases all unmanaged and managed resources.
        /// </summary>
        public void Dispose()
        {
            // Disposing this object disposes the control it owns, which is the same instance
            // handed out by DeviceControl.
            _deviceControl.Dispose();
        }

        /// <summary>
        /// The device's identifier.
        /// </summary>
        public string DeviceId
        {
            get { return _deviceControl.DeviceId; }
        }

        /// <summary>
        /// Gets the device control.
        /// </summary>
        public IDeviceControl DeviceControl
        {
            // Returns the owned control itself, so it shares this object's lifetime.
            get { return _deviceControl; }
        }

        #endregion
    }
}
