/*
 * Issues vendor control requests on endpoint 0 to get the version, reset the device, and get or
 * set its operating mode. SendInRequest reads the reply as little-endian 16-bit words and checks
 * the first word as a status through CommunicationException.CheckErrorCode. The mode is cached
 * after the first query or set, so setting the same mode again sends nothing. A reset clears the
 * cache so the next read asks the device.
 */
using Discovery.Communication.Exceptions;
using Discovery.LogParser;
using Discovery.UsbCommunication;

namespace Discovery.Communication.Requests
{
    internal class Endpoint0Communications
    {
        private const byte RequestTypeIn = 0xC0;

        private const byte RequestGetVersion = 100;
        private const byte RequestDeviceReset = 101;
        private const byte RequestSetDeviceMode = 102;
        private const byte RequestGetDeviceMode = 103;

        private readonly DiscoveryDevice _discoveryDevice;
        private readonly UsbDevice _usbDevice;

        private DeviceMode? _deviceMode;

        internal Endpoint0Communications(DiscoveryDevice discoveryDevice)
        {
            _discoveryDevice = discoveryDevice;
            _usbDevice = _discoveryDevice.UsbDevice;
        }

        internal Endpoint0Communications(UsbDevice usbDevice)
        {
            _usbDevice = usbDevice;
        }

        /// <summary>
        /// For example, a 4-byte reply 00 00 2A 00 becomes the words {0, 0x2A}: word 0 is the
        /// success status and word 1 the value. A length of 0 skips the status check.
        /// </summary>
        private ushort[] SendInRequest(byte request, ushort value, int lenght)
        {
            if (_discoveryDevice != null)
            {
                _discoveryDevice.CheckState();
            }
            byte[] buffer = new byte[lenght];
            _usbDevice.ControlIn(RequestTypeIn, request, value, 0, buffer, lenght);
            var retBuffer = new ushort[lenght / 2];
            for (int i = 0; i < buffer.Length; i += 2)
            {
                retBuffer[i / 2] = (ushort)(buffer[i] + (buffer[i + 1] << 8));
            }
            CommunicationException ex;
            if (lenght > 0 && !CommunicationException.CheckErrorCode(retBuffer[0], out ex))
            {
                throw ex;
            }
            return retBuffer;
        }

        internal ushort GetVersion()
        {
            ushort[] ret = SendInRequest(RequestGetVersion, 0, 4);
            return ret[1];
        }

        internal void ResetDevice()
        {
            // The cache is cleared before the request, so even a failed reset makes the next
            // DeviceMode read query the device.
            _deviceMode = null;
            SendInRequest(RequestDeviceReset, 0, 0);
        }

        internal DeviceMode DeviceMode
        {
            get
            {
                if (_deviceMode == null)
                {
                    ushort[] ret = SendInRequest(RequestGetDeviceMode, 0, 4);
                    _deviceMode = (DeviceMode)ret[1];
                }
                return _deviceMode.Value;
            }
            set
            {
                // A set before any read always sends, because a null cache never equals a mode.
                if (_deviceMode == value)
                {
                    return;
                }
                // The mode travels in the request's value field, and the 2-byte reply holds only
                // the status word. The cache is updated only after that status passes.
                SendInRequest(RequestSetDeviceMode, (ushort)value, 2);
                _deviceMode = value;
            }
        }
    }
}
