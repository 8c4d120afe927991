using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ObroRo.Device.Communication.Utils
{
    /// <summary>
    /// Finds USB devices and their serial ports. A device path is the device's folder in the
    /// system's USB device tree (/sys/bus/usb/devices/&lt;bus&gt;-&lt;port&gt;), which holds its
    /// descriptor values as files.
    /// </summary>
    public static class UsbDeviceHelper
    {
        private const string UsbDevicesFolder = "/sys/bus/usb/devices";

        /// <summary>
        /// Gets the paths of the connected USB devices with the vendor and product identifiers given.
        /// </summary>
        public static IEnumerable<string> GetUsbDeviceList(ushort vendorId, ushort productId)
        {
            if (!Directory.Exists(UsbDevicesFolder))
            {
                return Enumerable.Empty<string>();
            }
            return Directory.GetDirectories(UsbDevicesFolder)
                .Where(devicePath => IsDeviceWithVidAndPid(devicePath, vendorId, productId))
                .ToList();
        }

        /// <summary>
        /// Tells whether the device at <paramref name="devicePath"/> has the vendor and product
        /// identifiers given. A path that is no USB device gives false.
        /// </summary>
        public static bool IsDeviceWithVidAndPid(string devicePath, ushort vendorId, ushort productId)
        {
            ushort deviceVendorId;
            ushort deviceProductId;
            return TryReadHexValue(devicePath, "idVendor", out deviceVendorId) && deviceVendorId == vendorId &&
                   TryReadHexValue(devicePath, "idProduct", out deviceProductId) && deviceProductId == productId;
        }

        /// <summary>
        /// Gets the name of the serial port that the device at <paramref name="devicePath"/> provides,
        /// or null if it provides none. The port is the tty of one of the device's interfaces.
        /// </summary>
        public static string GetAssociatedComPortName(string devicePath)
        {
            if (string.IsNullOrEmpty(devicePath) || !Directory.Exists(devicePath))
            {
                return null;
            }
            // Interface folders are named <device>:<configuration>.<interface>.
            foreach (string interfacePath in Directory.GetDirectories(devicePath, Path.GetFileName(devicePath) + ":*"))
            {
                string ttyPath = Path.Combine(interfacePath, "tty");
                if (Directory.Exists(ttyPath))
                {
                    string tty = Directory.GetDirectories(ttyPath).Select(Path.GetFileName).FirstOrDefault();
                    if (tty != null)
                    {
                        return "/dev/" + tty;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the serial number string of the device at <paramref name="devicePath"/>, or null if
        /// it has none.
        /// </summary>
        public static string GetSerialNumber(string devicePath)
        {
            string value = ReadValue(devicePath, "serial");
            return string.IsNullOrEmpty(value) ? null : value;
        }

        private static bool TryReadHexValue(string devicePath, string name, out ushort value)
        {
            value = 0;
            string text = ReadValue(devicePath, name);
            return text != null && ushort.TryParse(text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value);
        }

        private static string ReadValue(string devicePath, string name)
        {
            if (string.IsNullOrEmpty(devicePath))
            {
                return null;
            }
            try
            {
                string file = Path.Combine(devicePath, name);
                return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }
    }
}
