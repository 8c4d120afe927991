/*
 * Builds the list of ports currently available on the machine. Each Reload rescans the serial
 * ports and leaves out any serial port that is the COM port associated with a USB device
 * UsbDeviceHelper finds for the given identifiers. It then appends an infrared port when one is
 * detected.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract;
using ObroRo.Device.Communication.Utils;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm
{
    internal class Ports : IPortInfoList
    {
        readonly List<IPortInfo> _portList = new List<IPortInfo>();

        public IPortInfo this[int idx] 
        { 
            get { return _portList[idx]; }
        }

        public int Count
        {
            get { return _portList.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return _portList.GetEnumerator();
        }

        readonly SerialPortList _serialPorts = new SerialPortList();

        public void Reload()
        {
            // The list is rebuilt from scratch, so it stays empty until Reload is first called.
            _portList.Clear();
            _serialPorts.Reload();

            var lpCr2Ports = UsbDeviceHelper.GetUsbDeviceList(2593, 80)
                .Select(UsbDeviceHelper.GetAssociatedComPortName)
                .ToArray();

            // A serial port is kept only if its name differs from every entry in lpCr2Ports.
            _portList.AddRange(_serialPorts.Where(portInfo => lpCr2Ports.All(portName => portName != portInfo.PortName)));

            IPortInfo infraredPort;
            if (InfraredPortDetector.DetectInfraredPort(out infraredPort))
            {
                _portList.Add(infraredPort);
            }
        }

        IEnumerator<IPortInfo> IEnumerable<IPortInfo>.GetEnumerator()
        {
            return _portList.GetEnumerator();
        }
    }
}
