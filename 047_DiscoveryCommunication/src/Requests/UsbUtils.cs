/*
 * Finds the device's bulk pipes and holds the timeouts used on them. GetPipes takes the first
 * interface whose class and subclass match and returns its pipes at addresses 0x81 (in) and 0x01
 * (out), applying default timeouts. IsDeviceDiscovery accepts a device exactly when that lookup
 * finds both pipes.
 */
using Discovery.UsbCommunication;

namespace Discovery.Communication.Requests
{
    internal static class UsbUtils
    {
        private const int PipeAddressOut = 0x01;
        private const int PipeAddressIn = 0x81;

        /// <summary>
        /// These are per-operation in-pipe timeouts. Only InTimeoutCommon is applied here, as the
        /// default for a newly found in pipe.
        /// </summary>
        internal const int InTimeoutCommon = 500;
        internal const int InTimeoutGetData = 10000;
        internal const int InTimeoutGetTime = 2000;
        internal const int InTimeoutSetTime = 2000;
        internal const int InTimeoutAdjustTime = 2000;
        internal const int InTimeoutSetModule = 300000;
        internal const int InTimeoutUpgradeDsp = 60000;
        internal const int InTimeoutUpgradeMcu = 1000;
        private const int OutTimeout = 90000;

        private const byte InterfaceClass = 0xFF;
        private const byte InterfaceSubclass = 0x01;

        internal static void GetPipes(UsbDevice usbDevice, out UsbPipe inPipe, out UsbPipe outPipe)
        {
            // Both outputs start null, so a device without a matching interface yields nulls
            // rather than an exception.
            inPipe = null;
            outPipe = null;

            foreach (UsbInterface usbInterface in usbDevice.Interfaces)
            {
                if (usbInterface.ClassValue == InterfaceClass &&
                    usbInterface.Subclass == InterfaceSubclass)
                {
                    inPipe = usbInterface.Pipes[PipeAddressIn];
                    inPipe.Policy.PipeTransferTimeout = InTimeoutCommon;
                    outPipe = usbInterface.Pipes[PipeAddressOut];
                    outPipe.Policy.PipeTransferTimeout = OutTimeout;
                    break;
                }
            }
        }
        internal static bool IsDeviceDiscovery(UsbDevice device)
        {
            UsbPipe inPipe;
            UsbPipe outPipe;
            GetPipes(device, out inPipe, out outPipe);
            return inPipe != null && outPipe != null;
        }
    }
}
