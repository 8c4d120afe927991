using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.Device.Communication.Utils
{
    /// <summary>
    /// USB devices known to the machine, read from the USB enumeration branch of the registry.
    /// A device path has the form \\?\USB#VID_0A21&amp;PID_0050#instance#{interface class guid}.
    /// </summary>
    internal static class UsbDeviceHelper
    {
        private const string UsbEnumBranch = @"SYSTEM\CurrentControlSet\Enum\USB";
        private const string UsbDeviceInterfaceClass = "{A5DCBF10-6530-11D2-901F-00C04FB951ED}";

        /// <summary>
        /// Paths of the USB devices with this vendor and product id; empty when there are none.
        /// </summary>
        public static IEnumerable<string> GetUsbDeviceList(ushort vendorId, ushort productId)
        {
            var deviceId = string.Format(CultureInfo.InvariantCulture, "VID_{0:X4}&PID_{1:X4}", vendorId, productId);
            return RegistryHelper.ListSubkeys(RootKeys.LocalMachine, RegistryBranchProvider.ComposePath(UsbEnumBranch, deviceId))
                .Select(instanceId => string.Format(CultureInfo.InvariantCulture, @"\\?\USB#{0}#{1}#{2}", deviceId, instanceId, UsbDeviceInterfaceClass))
                .ToList();
        }

        /// <summary>
        /// The COM port (e.g. COM3) of the device's serial function, or null when it has none.
        /// </summary>
        public static string GetAssociatedComPortName(string devicePath)
        {
            var parts = devicePath.Split('#');
            if (parts.Length < 3)
            {
                return null;
            }

            var deviceParameters = RegistryBranchProvider.ComposePath(RegistryBranchProvider.ComposePath(RegistryBranchProvider.ComposePath(UsbEnumBranch, parts[1]), parts[2]), "Device Parameters");
            return RegistryHelper.ReadValue(RootKeys.LocalMachine, deviceParameters, "PortName") as string;
        }
    }
}
