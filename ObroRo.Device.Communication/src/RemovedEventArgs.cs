using System;

namespace ObroRo.Device.Communication
{
    /// <summary>
    /// A device has been removed from the system.
    /// </summary>
    public class RemovedEventArgs : EventArgs
    {
        public RemovedEventArgs(string devicePath)
        {
            DevicePath = devicePath;
        }

        /// <summary>
        /// The system path of the removed device.
        /// </summary>
        public string DevicePath { get; private set; }
    }
}
