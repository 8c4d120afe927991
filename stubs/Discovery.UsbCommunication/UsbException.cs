// Stands in for UsbException of Discovery.UsbCommunication, the WinUSB device layer (not available here).
using System;

namespace Discovery.UsbCommunication
{
    /// <summary>
    /// A USB transfer or device access failed.
    /// </summary>
    public class UsbException : Exception
    {
        public UsbException(string message)
            : base(message)
        {
        }
    }
}
