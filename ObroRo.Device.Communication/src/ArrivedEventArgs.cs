using System;

namespace ObroRo.Device.Communication
{
    /// <summary>
    /// A device has been connected to the system.
    /// </summary>
    public class ArrivedEventArgs : EventArgs
    {
        public ArrivedEventArgs(string devicePath)
        {
            DevicePath = devicePath;
        }

        /// <summary>
        /// The system path of the connected device.
        /// </summary>
        public string DevicePath { get; private set; }
    }
}
