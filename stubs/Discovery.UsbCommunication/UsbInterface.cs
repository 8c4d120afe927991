// Stands in for UsbInterface of Discovery.UsbCommunication, the WinUSB device layer (not available here).
using System.Collections.Generic;

namespace Discovery.UsbCommunication
{
    /// <summary>
    /// An interface of a USB device with its pipes.
    /// </summary>
    public class UsbInterface
    {
        public UsbInterface(byte classValue, byte subclass, IEnumerable<UsbPipe> pipes)
        {
            ClassValue = classValue;
            Subclass = subclass;
            Pipes = new Dictionary<int, UsbPipe>();
            foreach (UsbPipe pipe in pipes)
            {
                Pipes.Add(pipe.Address, pipe);
            }
        }

        public byte ClassValue { get; private set; }

        public byte Subclass { get; private set; }

        /// <summary>
        /// The pipes by endpoint address.
        /// </summary>
        public IDictionary<int, UsbPipe> Pipes { get; private set; }
    }
}
